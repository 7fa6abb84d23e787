/*
 * Runs a level's scripted tutorial as one Unity coroutine, moving through fixed stages chosen by
 * LoadLevel. Each stage can open a dialog panel (its tutText child gets a LanguageManager string
 * in TeachText and plays an opening clip), spotlight gems in glavnaMatrica or a tool button, and
 * then wait. A stage ends only when other code clears HaveTeachGem, and most stages also wait
 * until brojLopticaKojeSeKrecu is empty and potezDozvoljen is true. Three stages read board
 * coordinates from m_TeachOne, m_TeachTwo and m_TeachThree. The rest are coded per level, and a
 * level with nothing for a stage passes through it at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft;

public partial class InGameManager : MonoBehaviour
{

    /// <summary>
    /// Must run as a coroutine, since it yields; other scripts run between its yields and are the
    /// only way HaveTeachGem can become false while a stage is waiting. Stage order is: three
    /// level-24 item steps, the m_TeachOne, m_TeachTwo and m_TeachThree coordinate stages, two
    /// per-level steps, then the finish panel. Because each wait only ends on shared state, the
    /// method can stay suspended for as long as that state is never cleared.
    /// </summary>
    IEnumerator TutorialTeach()
    {
        // tutorijalOnThisLevel is set here and never reset by this method. tutorijalActive stays
        // true across every yield and is cleared only on the last line. If the coroutine is
        // stopped early, tutorijalActive stays true.
        tutorijalOnThisLevel = true;
        tutorijalActive = true;
        HaveTeachGem = true;
        // BackEmpty is switched on at the start of most stages and switched off only near the end,
        // so it stays active for the whole tutorial.
        BackEmpty.SetActive(true);
        // Level 24 gets three extra opening steps about the item in tool slot 4. Every other level
        // clears HaveTeachGem in the else branch, so the wait after each of these steps passes on
        // the first check.
        if (LoadLevel == 24)
        {
            Teachdaoju5.SetActive(true);
            // Hides the real slot-4 tool button while the tutorial panel Teachdaoju5 shows its own
            // copy. The next step shows the button again.
            m_ItemTools[4].m_UITool.SetActive(false);
            m_YindaoBack.SetActive(true);
            // Each dialog in this method waits 0.2 s after its panel is activated, before the
            // dialog animation is played.
            yield return new WaitForSeconds(0.2f);
            // Transform.Find with a plain name searches only direct children, so tutText must sit
            // directly under the panel, and TeachText directly under tutText.
            GameObject tutText = Teachdaoju5.transform.Find("tutText").gameObject;
            if (tutText)
            {
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    // The level-24 texts are read from LanguageManager.guideText36 to 38, one per
                    // step. Some later steps assign the field without ToString.
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText36.ToString();
                }
                // Every dialog in this method opens with this same clip. The finish panel is
                // closed with a different clip at the end.
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
            }
            // The panel's Sprite child is used only as the parent for the click-hint effect
            // created below.
            UISprite m_itemicon1 = Teachdaoju5.transform.Find("Sprite").GetComponent<UISprite>();
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            // Moves Obj_girl and its direct children (not deeper descendants) from layer 5,
            // Unity's built-in UI layer, to layer 1. The second step moves them back to 5, so any
            // camera or raycast that filters by layer treats the object differently during this
            // step only.
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 1;
            }
            Obj_girl.layer = 1;
            // yindao_effect is replaced by a new one-element array for each item step, so it only
            // refers to the most recent hint.
            yindao_effect = new GameObject[1];
            // Resources.Load paths are relative to a Resources folder. If the prefab is missing,
            // Load returns null and Instantiate throws, which ends the coroutine.
            yindao_effect[0] = Instantiate((GameObject)Resources.Load("GamePrefab/yindao_dianji")) as GameObject;
            yindao_effect[0].name = "yindao_dianji";
            // Assigning transform.parent keeps the world position, so the next two lines reset
            // local position and scale to centre the hint on the icon at the icon's scale.
            yindao_effect[0].transform.parent = m_itemicon1.transform;
            yindao_effect[0].transform.localPosition = Vector3.zero;
            yindao_effect[0].transform.localScale = Vector3.one;
        }
        else
        {
            // With no level-24 content, clearing the flag lets all three level-24 waits pass at
            // once.
            HaveTeachGem = false;
        }
        // The gate between stages: it keeps waiting while a taught gem is pending, any ball is
        // still moving, or moves are not allowed. The 0.0001 s wait resumes on the next frame once
        // that time has passed, so the check runs about once per frame. WaitForSeconds uses scaled
        // time, so it does not resume while Time.timeScale is 0.
        while (HaveTeachGem || brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.0001f);
        }

        // Second level-24 step. The flag is set before the branch, so for level 24 this wait holds
        // until other code clears it, even if the highlighted cell turns out to be empty.
        HaveTeachGem = true;
        BackEmpty.SetActive(true);
        if (LoadLevel == 24)
        {
            // Called with the same slot index 4 whose button was hidden in the first step, before
            // that button is shown again.
            DoButtonUseItem(4);
            TeachJiaohuan1.SetActive(true);
            m_YindaoBack.SetActive(true);
            m_ItemTools[4].m_UITool.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = TeachJiaohuan1.transform.Find("tutText").gameObject;
            if (tutText)
            {
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText37.ToString();
                }
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
            }

            // Restores Obj_girl and its direct children to layer 5, undoing the first step.
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 5;
            }
            Obj_girl.layer = 5;

            // glavnaMatrica is indexed [column, row], as the reset loops show (i runs to
            // brojKolona, j to brojVrsta). This picks column 4, row 5 as it is stored, with no
            // 8-minus flip. Unity's null check on the GemScript skips an empty or destroyed cell.
            GemScript gem = glavnaMatrica[4, 5];
            if (gem)
            {
                // Spotlight recipe used by every stage: a spinning ring child named
                // baiquan_xuanzhuan_xunhuan, m_IsTeach set on the gem, the gem moved to local z
                // -10, a border child named tubiao_biankuang, and both sprite depths raised to 31.
                // The reset loops find these children by exact name, so the names assigned here
                // must stay in step with them.
                GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
                GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                Obj.name = "baiquan_xuanzhuan_xunhuan";
                Obj.transform.parent = gem.transform;
                Obj.transform.localPosition = new Vector3(0, 0, 0);

                HaveTeachGem = true;
                gem.m_IsTeach = true;
                // Only z changes; x and y are kept. No later step in this method restores z.
                gem.transform.localPosition = new Vector3(gem.transform.localPosition.x, gem.transform.localPosition.y, -10f);

                // The border is created once per gem. The reset loops only deactivate it, so later
                // stages reactivate the existing child instead of stacking duplicates.
                if (!gem.transform.Find("tubiao_biankuang"))
                {
                    GameObject go = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
                    GameObject Obj1 = (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
                    Obj1.name = "tubiao_biankuang";
                    Obj1.transform.parent = gem.transform;
                    Obj1.transform.localPosition = new Vector3(0, 0, 0);
                    Obj1.transform.localScale = Vector3.one;
                }
                else
                {
                    gem.transform.Find("tubiao_biankuang").gameObject.SetActive(true);
                }
                // Depth 31 lifts both sprites above widgets of lower depth. The reset loops lower
                // them back to 4.
                gem.sprtRenderer[0].depth = 31;
                gem.sprtRenderer[1].depth = 31;
            }
        }
        else
        {
            HaveTeachGem = false;
        }
        while (HaveTeachGem || brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.0001f);
        }
        // Third level-24 step. It repeats the spotlight for another cell and uses the last of the
        // three level-24 texts.
        HaveTeachGem = true;
        BackEmpty.SetActive(true);
        if (LoadLevel == 24)
        {
            TeachJiaohuan2.SetActive(true);
            m_YindaoBack.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = TeachJiaohuan2.transform.Find("tutText").gameObject;
            if (tutText)
            {
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText38.ToString();
                }
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
            }
            // Column 6, row 5: same row as the previous step, two columns further along.
            GemScript gem = glavnaMatrica[6, 5];
            if (gem)
            {
                GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
                GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                Obj.name = "baiquan_xuanzhuan_xunhuan";
                Obj.transform.parent = gem.transform;
                Obj.transform.localPosition = new Vector3(0, 0, 0);

                HaveTeachGem = true;
                gem.m_IsTeach = true;
                gem.transform.localPosition = new Vector3(gem.transform.localPosition.x, gem.transform.localPosition.y, -10f);

                if (!gem.transform.Find("tubiao_biankuang"))
                {
                    GameObject go = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
                    GameObject Obj1 = (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
                    Obj1.name = "tubiao_biankuang";
                    Obj1.transform.parent = gem.transform;
                    Obj1.transform.localPosition = new Vector3(0, 0, 0);
                    Obj1.transform.localScale = Vector3.one;
                }
                else
                {
                    gem.transform.Find("tubiao_biankuang").gameObject.SetActive(true);
                }
                gem.sprtRenderer[0].depth = 31;
                gem.sprtRenderer[1].depth = 31;
            }

        }
        else
        {
            HaveTeachGem = false;
        }

        // This wait can only exit once HaveTeachGem is false, whichever branch ran above. The
        // m_TeachOne stage relies on that: it never sets the flag itself before placing rings.
        while (HaveTeachGem || brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.0001f);
        }


        #region 
        // First coordinate stage. It runs only when m_TeachOne holds text: it opens a
        // level-specific dialog for levels 1–6 or 11, then spotlights the listed cells.
        if (m_TeachOne != null && m_TeachOne != string.Empty)
        {
            if (LoadLevel == 1)
            {
                // In this stage the label text is set before the 0.2 s wait and the clip plays
                // after it. Later per-level steps play the clip first and then set the text.
                Sprite3xiaoheng.SetActive(true);
                GameObject tutText = Sprite3xiaoheng.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.swipeLRText.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 2)
            {
                // Level 2 uses the TeachForeXiao panel with swipe4Text. Its matching second dialog
                // is TeachForeXiao2 in the m_TeachTwo stage.
                TeachForeXiao.SetActive(true);
                GameObject tutText = TeachForeXiao.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.swipe4Text.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 3)
            {
                // Level 3 uses TeachTXiao with swipeLText. Its follow-up in the next stage is
                // TeachTXiao2 with swipeLText2.
                TeachTXiao.SetActive(true);
                GameObject tutText = TeachTXiao.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.swipeLText.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 4)
            {
                // Level 4 uses TeachFiveXiao with swipe5Text. Its follow-up in the next stage is
                // TeachFiveXiao2.
                TeachFiveXiao.SetActive(true);
                GameObject tutText = TeachFiveXiao.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.swipe5Text.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 5)
            {
                // Level 5 has a dialog only in this coordinate stage. The m_TeachTwo stage has no
                // level-5 branch.
                TeachTeshu.SetActive(true);
                GameObject tutText = TeachTeshu.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.combine2Text.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 6)
            {
                // Level 6 likewise has only this dialog. In the later per-level steps it reaches
                // only the finish panel.
                TeachJelly.SetActive(true);
                GameObject tutText = TeachJelly.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.destroyJText.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 11)
            {
                // Level 11 has dialogs in all three coordinate stages (Teachdiaoluo01, 02 and 03)
                // with guideText16 to 18.
                Teachdiaoluo01.SetActive(true);
                GameObject tutText = Teachdiaoluo01.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.guideText16.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);
                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else
            {
                // The flag is already false here, so this only documents the no-dialog case. Any
                // occupied cell listed below still sets it true. For example, level 7 with
                // m_TeachOne "2,3" and a gem at [2,5] waits with no dialog shown.
                HaveTeachGem = false;
            }

            // m_TeachOne is a comma-separated list of integers read as x,y pairs. The count must
            // be even because entry i+1 is read for each i, and a non-numeric entry makes
            // int.Parse throw. The row is flipped by 8 minus the value, so "3,2,4,2" marks cells
            // [3,6] and [4,6], and row values 0..8 map to 8..0.
            char[] charArry2 = { ',' };
            string[] strAry2 = m_TeachOne.Split(charArry2);

            // TransId counts only occupied listed cells. The first two get the ring, m_IsTeach,
            // the z shift and set HaveTeachGem; every occupied listed cell gets the border and
            // depth 31. With three occupied cells, the third is framed but has no ring.
            int TransId = 0;
            BackEmpty.SetActive(true);
            for (int i = 0; i < strAry2.Length; i += 2)
            {
                int x = int.Parse(strAry2[i]);
                int y = 8 - int.Parse(strAry2[i + 1]);

                // UnityEngine.Object's bool conversion is false for both null and destroyed
                // objects, so empty or cleared cells are skipped and not counted.
                if (glavnaMatrica[x, y])
                {
                    TransId++;
                    if (TransId <= 2)
                    {
                        GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
                        GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                        Obj.name = "baiquan_xuanzhuan_xunhuan";
                        Obj.transform.parent = glavnaMatrica[x, y].transform;
                        Obj.transform.localPosition = new Vector3(0, 0, 0);

                        HaveTeachGem = true;
                        glavnaMatrica[x, y].m_IsTeach = true;
                        glavnaMatrica[x, y].transform.localPosition = new Vector3(glavnaMatrica[x, y].transform.localPosition.x, glavnaMatrica[x, y].transform.localPosition.y, -10f);
                    }
                    if (!glavnaMatrica[x, y].transform.Find("tubiao_biankuang"))
                    {
                        GameObject go = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
                        GameObject Obj = (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
                        Obj.name = "tubiao_biankuang";
                        Obj.transform.parent = glavnaMatrica[x, y].transform;
                        Obj.transform.localPosition = new Vector3(0, 0, 0);
                        Obj.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        glavnaMatrica[x, y].transform.Find("tubiao_biankuang").gameObject.SetActive(true);
                    }

                    glavnaMatrica[x, y].sprtRenderer[0].depth = 31;
                    glavnaMatrica[x, y].sprtRenderer[1].depth = 31;
                }
            }
            // This wait checks only the flag, not board movement. Board settling is awaited
            // separately after the reset.
            while (HaveTeachGem)
            {
                yield return new WaitForSeconds(0.001f);
            }
            // After the dialog is closed, the whole board is reset, not just the listed cells.
            // Every gem loses m_IsTeach and returns to depth 4, and any ring or border is
            // deactivated so later stages can reuse it.
            CloseTeach(null);
            for (int i = 0; i < brojKolona; i++)
            {
                for (int j = 0; j < brojVrsta; j++)
                {
                    if (glavnaMatrica[i, j])
                    {
                        glavnaMatrica[i, j].m_IsTeach = false;
                        glavnaMatrica[i, j].sprtRenderer[0].depth = 4;
                        glavnaMatrica[i, j].sprtRenderer[1].depth = 4;
                        Transform tempTrs = glavnaMatrica[i, j].transform.Find("baiquan_xuanzhuan_xunhuan");
                        if (tempTrs) { tempTrs.gameObject.SetActive(false); }
                        tempTrs = glavnaMatrica[i, j].transform.Find("tubiao_biankuang");
                        if (tempTrs) { tempTrs.gameObject.SetActive(false); }

                    }

                }
            }
        }
        #endregion
        // Lets any cascade started by the taught move finish before the next stage reads the
        // board. HaveTeachGem is false at this point on every path.
        while (brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.01f);
        }

        #region 
        // Second coordinate stage. Unlike the first, it sets the flag true before choosing a
        // dialog, so levels 1–4 and 11 wait even if no listed cell holds a gem.
        if (m_TeachTwo != null && m_TeachTwo != string.Empty)
        {
            HaveTeachGem = true;

            if (LoadLevel == 1)
            {
                // Level 1's second dialog, TeachThreeXiao with guideText05, follows
                // Sprite3xiaoheng from the first stage.
                TeachThreeXiao.SetActive(true);
                GameObject tutText = TeachThreeXiao.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.guideText05.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);
                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }

            else if (LoadLevel == 2)
            {
                TeachForeXiao2.SetActive(true);
                GameObject tutText = TeachForeXiao2.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.swipe4Text2.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 3)
            {
                TeachTXiao2.SetActive(true);
                GameObject tutText = TeachTXiao2.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.swipeLText2.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);

                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 4)
            {
                TeachFiveXiao2.SetActive(true);
                GameObject tutText = TeachFiveXiao2.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.swipe5Text2.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);
                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else if (LoadLevel == 11)
            {
                Teachdiaoluo02.SetActive(true);
                GameObject tutText = Teachdiaoluo02.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.guideText17.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);
                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else
            {
                // Other levels clear the flag. Below, it becomes true again only when a new ring
                // has to be created.
                HaveTeachGem = false;
            }
            BackEmpty.SetActive(true);
            char[] charArry2 = { ',' };
            string[] strAry2 = m_TeachTwo.Split(charArry2);

            int TransId = 0;
            // Same pair parsing and row flip as the first stage. TransId is checked before it is
            // incremented, so again at most two occupied cells get rings.
            for (int i = 0; i < strAry2.Length; i += 2)
            {
                int x = int.Parse(strAry2[i]);
                int y = 8 - int.Parse(strAry2[i + 1]);

                if (glavnaMatrica[x, y])
                {
                    if (TransId < 2)
                    {
                        TransId++;
                        // A ring left inactive by the earlier reset is reactivated instead of
                        // duplicated. In that case HaveTeachGem is not set here. For example,
                        // level 7 naming a cell already ringed in the first stage reactivates it
                        // and moves on at once.
                        if (!glavnaMatrica[x, y].transform.Find("baiquan_xuanzhuan_xunhuan"))
                        {
                            GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
                            GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                            Obj.name = "baiquan_xuanzhuan_xunhuan";
                            Obj.transform.parent = glavnaMatrica[x, y].transform;
                            Obj.transform.localPosition = new Vector3(0, 0, 0);

                            HaveTeachGem = true;
                        }
                        else
                        {
                            glavnaMatrica[x, y].transform.Find("baiquan_xuanzhuan_xunhuan").gameObject.SetActive(true);
                        }
                        // The z shift and m_IsTeach are applied to the first two cells whether the
                        // ring was new or reused.
                        glavnaMatrica[x, y].transform.localPosition = new Vector3(glavnaMatrica[x, y].transform.localPosition.x, glavnaMatrica[x, y].transform.localPosition.y, -10f);
                        glavnaMatrica[x, y].m_IsTeach = true;
                    }
                    if (!glavnaMatrica[x, y].transform.Find("tubiao_biankuang"))
                    {
                        GameObject prefab = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
                        GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                        Obj.name = "tubiao_biankuang";
                        Obj.transform.parent = glavnaMatrica[x, y].transform;
                        Obj.transform.localPosition = new Vector3(0, 0, 0);
                        Obj.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        glavnaMatrica[x, y].transform.Find("tubiao_biankuang").gameObject.SetActive(true);
                    }
                    glavnaMatrica[x, y].sprtRenderer[0].depth = 31;
                    glavnaMatrica[x, y].sprtRenderer[1].depth = 31;
                }
            }
        }
        #endregion
        // Waits only on the flag. When m_TeachTwo is empty the flag is still false from the
        // earlier waits, so this passes at once.
        while (HaveTeachGem)
        {
            yield return new WaitForSeconds(0.001f);
        }
        // Restores depth 4 and hides rings and borders on every gem. Unlike the reset after the
        // first stage, m_IsTeach is not changed here.
        for (int i = 0; i < brojKolona; i++)
        {
            for (int j = 0; j < brojVrsta; j++)
            {
                if (glavnaMatrica[i, j])
                {
                    glavnaMatrica[i, j].sprtRenderer[0].depth = 4;
                    glavnaMatrica[i, j].sprtRenderer[1].depth = 4;
                    Transform tempTrs = glavnaMatrica[i, j].transform.Find("baiquan_xuanzhuan_xunhuan");
                    if (tempTrs) { tempTrs.gameObject.SetActive(false); }
                    tempTrs=glavnaMatrica[i, j].transform.Find("tubiao_biankuang");
                    if (tempTrs) { tempTrs.gameObject.SetActive(false); }
                }
            }
        }

        // Here CloseTeach runs after the board reset, the reverse of the first stage's order.
        CloseTeach(null);
        while (brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.01f);
        }
        #region 
        // Third coordinate stage; only level 11 has a dialog for it.
        if (m_TeachThree != null && m_TeachThree != string.Empty)
        {
            HaveTeachGem = true;
            if (LoadLevel == 11)
            {
                Teachdiaoluo03.SetActive(true);
                GameObject tutText = Teachdiaoluo03.transform.Find("tutText").gameObject;
                if (tutText)
                {
                    GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                    if (teachTex)
                    {
                        teachTex.GetComponent<UILabel>().text = LanguageManager.guideText18.ToString();
                    }
                    yield return new WaitForSeconds(0.2f);
                    tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                }
            }
            else { HaveTeachGem = false; }
            BackEmpty.SetActive(true);
            // Unlike the other two stages, this one waits for the board to settle after the dialog
            // is shown but before any cell is marked. The coordinates are therefore applied to the
            // settled board.
            while (brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
            {
                yield return new WaitForSeconds(0.01f);
            }
            char[] charArry2 = { ',' };
            string[] strAry2 = m_TeachThree.Split(charArry2);

            int TransId = 0;
            // Same two-ring limit and ring reuse as the second stage; the border and depth 31 go
            // on every occupied listed cell.
            for (int i = 0; i < strAry2.Length; i += 2)
            {
                int x = int.Parse(strAry2[i]);
                int y = 8 - int.Parse(strAry2[i + 1]);

                if (glavnaMatrica[x, y])
                {
                    if (TransId < 2)
                    {
                        TransId++;
                        if (!glavnaMatrica[x, y].transform.Find("baiquan_xuanzhuan_xunhuan"))
                        {
                            GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
                            GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                            Obj.name = "baiquan_xuanzhuan_xunhuan";
                            Obj.transform.parent = glavnaMatrica[x, y].transform;
                            Obj.transform.localPosition = new Vector3(0, 0, 0);

                            HaveTeachGem = true;
                        }
                        else
                        {
                            glavnaMatrica[x, y].transform.Find("baiquan_xuanzhuan_xunhuan").gameObject.SetActive(true);
                        }
                        glavnaMatrica[x, y].transform.localPosition = new Vector3(glavnaMatrica[x, y].transform.localPosition.x, glavnaMatrica[x, y].transform.localPosition.y, -10f);
                        glavnaMatrica[x, y].m_IsTeach = true;
                    }
                    if (!glavnaMatrica[x, y].transform.Find("tubiao_biankuang"))
                    {
                        GameObject prefab = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
                        GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                        Obj.name = "tubiao_biankuang";
                        Obj.transform.parent = glavnaMatrica[x, y].transform;
                        Obj.transform.localPosition = new Vector3(0, 0, 0);
                        Obj.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        glavnaMatrica[x, y].transform.Find("tubiao_biankuang").gameObject.SetActive(true);
                    }

                    glavnaMatrica[x, y].sprtRenderer[0].depth = 31;
                    glavnaMatrica[x, y].sprtRenderer[1].depth = 31;
                }
            }
        }
        #endregion
        // Passes at once when m_TeachThree is empty or no level-11 dialog or new ring set the
        // flag.
        while (HaveTeachGem)
        {
            yield return new WaitForSeconds(0.001f);
        }
        // Same reset as after the second stage: depth 4, rings and borders hidden, m_IsTeach left
        // unchanged.
        for (int i = 0; i < brojKolona; i++)
        {
            for (int j = 0; j < brojVrsta; j++)
            {
                if (glavnaMatrica[i, j])
                {
                    glavnaMatrica[i, j].sprtRenderer[0].depth = 4;
                    glavnaMatrica[i, j].sprtRenderer[1].depth = 4;
                    Transform tempTrs = glavnaMatrica[i, j].transform.Find("baiquan_xuanzhuan_xunhuan");
                    if (tempTrs) { tempTrs.gameObject.SetActive(false); }
                    tempTrs = glavnaMatrica[i, j].transform.Find("tubiao_biankuang");
                    if (tempTrs) { tempTrs.gameObject.SetActive(false); }
                }
            }
        }
        CloseTeach(null);
        // Board must be idle before the first per-level step begins.
        while (brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.01f);
        }
        // First per-level step after the coordinate stages. From here on each dialog plays its
        // clip before its text is set.
        HaveTeachGem = true;
        BackEmpty.SetActive(true);
        if (LoadLevel == 1)
        {
            // Level 1 shows Teachyindaomubiao with guideText02 after its two coordinate dialogs.
            Teachyindaomubiao.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachyindaomubiao.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText02.ToString();
                }
            }
        }
        else if (LoadLevel == 2)
        {
            // Levels 2 and 3 wait 2 s before their summary panels, level 4 also waits 2 s, and
            // level 5 waits 3 s. These are plain delays with no board check.
            yield return new WaitForSeconds(2f);
            Teach4xiaolist.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teach4xiaolist.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText06.ToString();
                }
            }
        }
        else if (LoadLevel == 3)
        {
            yield return new WaitForSeconds(2f);
            TeachTxiaolist.SetActive(true);
            yield return new WaitForSeconds(0.2f);

            GameObject tutText = TeachTxiaolist.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText07.ToString();
                }
            }
        }
        else if (LoadLevel == 4)
        {
            yield return new WaitForSeconds(2f);
            Teach5xiaolist.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teach5xiaolist.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    // Level 4 shows TeachFinish4 here, and the same text appears again on the
                    // finish panel.
                    teachTex.GetComponent<UILabel>().text = LanguageManager.TeachFinish4.ToString();
                }
            }
        }
        else if (LoadLevel == 5)
        {
            yield return new WaitForSeconds(3f);
            Teach22list.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teach22list.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText08.ToString();
                }
            }
        }
        else if (LoadLevel == 8)
        {

            // Levels 8, 11, 12 and 16 reuse the shared Teachbox panel, changing only the text; the
            // next step reuses it the same way.
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText12.ToString();
                }
            }
        }
        else if (LoadLevel == 9)
        {
            // Level 9 teaches the item in slot 0, following the same pattern as the level-24 item
            // step: the real button is hidden, Obj_girl goes to layer 1, and a click hint sits on
            // the panel's Sprite.
            Teachdaoju1.SetActive(true);
            m_YindaoBack.SetActive(true);
            m_ItemTools[0].m_UITool.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachdaoju1.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText14.ToString();
                }
            }
            UISprite m_itemicon1 = Teachdaoju1.transform.Find("Sprite").GetComponent<UISprite>();
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 1;
            }
            Obj_girl.layer = 1;
            yindao_effect = new GameObject[1];
            yindao_effect[0] = Instantiate((GameObject)Resources.Load("GamePrefab/yindao_dianji")) as GameObject;
            yindao_effect[0].name = "yindao_dianji";
            yindao_effect[0].transform.parent = m_itemicon1.transform;
            yindao_effect[0].transform.localPosition = Vector3.zero;
            yindao_effect[0].transform.localScale = Vector3.one;
        }
        else if (LoadLevel == 10)
        {
            // Level 10 teaches the skill button. BtSkill is hidden while the Teachjineng panel is
            // up, and the hint is parented to that panel's xingzuo child.
            m_YindaoBack.SetActive(true);
            Teachjineng.SetActive(true);
            BtSkill.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachjineng.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText15.ToString();
                }
            }
            yindao_effect = new GameObject[1];
            yindao_effect[0] = Instantiate((GameObject)Resources.Load("GamePrefab/yindao_dianji")) as GameObject;
            yindao_effect[0].name = "yindao_dianji";
            yindao_effect[0].transform.parent = Teachjineng.transform.Find("xingzuo");
            yindao_effect[0].transform.localPosition = Vector3.zero;
            yindao_effect[0].transform.localScale = Vector3.one;

        }
        else if (LoadLevel == 11)
        {
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText19;
                }
            }

        }
        else if (LoadLevel == 12)
        {
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText20.ToString();
                }
            }
            // Level 12 puts a jiabushu_tishi hint on every live gem that is not marked for destroy
            // or already checked and is a SpecialVertical or SpecialHorizontal type. The reset
            // loops in this method look only for the ring and border names, so these hints are not
            // removed by them.
            for (int i = 0; i < brojKolona; i++)
            {
                for (int j = 0; j < brojVrsta; j++)
                {
                    if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && !glavnaMatrica[i, j].vecProverena)
                    {
                        if ((glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.SpecialVertical) ||
                            (glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.SpecialHorizontal))
                        {
                            GameObject m_effect = (GameObject)Instantiate(Resources.Load("GamePrefab/jiabushu_tishi") as GameObject);
                            m_effect.transform.parent = glavnaMatrica[i, j].transform;
                            m_effect.transform.localScale = Vector3.one;
                            m_effect.transform.localPosition = Vector3.zero;
                        }
                    }
                }
            }
        }
        else if (LoadLevel == 14)
        {
            // Level 14 teaches the item in slot 1, using the same hide-button and click-hint
            // pattern.
            Teachdaoju2.SetActive(true);
            m_YindaoBack.SetActive(true);
            m_ItemTools[1].m_UITool.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachdaoju2.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText21.ToString();
                }
            }

            UISprite m_itemicon1 = Teachdaoju2.transform.Find("Sprite").GetComponent<UISprite>();
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 1;
            }
            Obj_girl.layer = 1;
            yindao_effect = new GameObject[1];
            yindao_effect[0] = Instantiate((GameObject)Resources.Load("GamePrefab/yindao_dianji")) as GameObject;
            yindao_effect[0].name = "yindao_dianji";
            yindao_effect[0].transform.parent = m_itemicon1.transform;
            yindao_effect[0].transform.localPosition = Vector3.zero;
            yindao_effect[0].transform.localScale = Vector3.one;
        }
        else if (LoadLevel == 16)
        {
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText22.ToString();
                }
            }
            for (int i = 0; i < brojKolona; i++)
            {
                for (int j = 0; j < brojVrsta; j++)
                {
                    // Level 16 does the same hint marking as level 12, but only for Bomb gems.
                    if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && !glavnaMatrica[i, j].vecProverena && (glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Bomb))
                    {
                        GameObject m_effect = (GameObject)Instantiate(Resources.Load("GamePrefab/jiabushu_tishi") as GameObject);
                        m_effect.transform.parent = glavnaMatrica[i, j].transform;
                        m_effect.transform.localScale = Vector3.one;
                        m_effect.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }
        else if (LoadLevel == 18)
        {
            // Level 18 teaches the item in slot 2, with the same pattern.
            Teachdaoju3.SetActive(true);
            m_YindaoBack.SetActive(true);
            m_ItemTools[2].m_UITool.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachdaoju3.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText23.ToString();
                }
            }
            UISprite m_itemicon1 = Teachdaoju3.transform.Find("Sprite").GetComponent<UISprite>();
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 1;
            }
            Obj_girl.layer = 1;
            yindao_effect = new GameObject[1];
            yindao_effect[0] = Instantiate((GameObject)Resources.Load("GamePrefab/yindao_dianji")) as GameObject;
            yindao_effect[0].name = "yindao_dianji";
            yindao_effect[0].transform.parent = m_itemicon1.transform;
            yindao_effect[0].transform.localPosition = Vector3.zero;
            yindao_effect[0].transform.localScale = Vector3.one;
        }
        else if (LoadLevel == 22)
        {
            // Level 22 teaches the item in slot 3, with the same pattern.
            Teachdaoju4.SetActive(true);
            m_YindaoBack.SetActive(true);
            m_ItemTools[3].m_UITool.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachdaoju4.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText24.ToString();
                }
            }

            UISprite m_itemicon1 = Teachdaoju4.transform.Find("Sprite").GetComponent<UISprite>();
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 1;
            }
            Obj_girl.layer = 1;
            yindao_effect = new GameObject[1];
            yindao_effect[0] = Instantiate((GameObject)Resources.Load("GamePrefab/yindao_dianji")) as GameObject;
            yindao_effect[0].name = "yindao_dianji";
            yindao_effect[0].transform.parent = m_itemicon1.transform;
            yindao_effect[0].transform.localPosition = Vector3.zero;
            yindao_effect[0].transform.localScale = Vector3.one;

        }
        else
        {
            // Levels without a step here clear the flag, so the next wait only holds for board
            // movement.
            HaveTeachGem = false;
        }
        // The gate again: taught action done, no moving balls, and moves allowed.
        while (HaveTeachGem || brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.0001f);
        }

        // Second per-level step. The flag is set before the branch, so every listed level waits
        // for other code to clear it, even levels that place no spotlight.
        HaveTeachGem = true;
        BackEmpty.SetActive(true);
        if (LoadLevel == 1)
        {
            // Level 1's last hint before its finish panel, Teachyindaobushu with guideText03.
            Teachyindaobushu.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachyindaobushu.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText03.ToString();
                }
            }
        }
        else if (LoadLevel == 8)
        {

            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText13.ToString();
                }
            }
        }
        else if (LoadLevel == 9)
        {
            // Level 9 shows the slot-0 button again, then waits 3.5 s of scaled time before
            // opening Teachbox, with no board check during the delay.
            m_ItemTools[0].m_UITool.SetActive(true);
            yield return new WaitForSeconds(3.5f);
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText32.ToString();
                }
            }
            // Returns Obj_girl and its direct children to layer 5, undoing the level-9 item step.
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 5;
            }
            Obj_girl.layer = 5;

        }
        else if (LoadLevel == 10)
        {
            // Level 10 shows the skill button, waits 5 s, then polls once a second until the board
            // is idle before showing its text.
            BtSkill.SetActive(true);
            yield return new WaitForSeconds(5f);
            while (brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
            {
                yield return new WaitForSeconds(1f);
            }
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText28;
                }
            }
        }
        else if (LoadLevel == 12)
        {
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText31.ToString();
                }
            }
        }
        else if (LoadLevel == 14)
        {
            // Level 14 calls DoButtonUseItem for slot 1, shows the button again, and after 0.2 s
            // triggers ClickEff on that button's PropEvent component, which must be present on it.
            DoButtonUseItem(1);
            TeachJizhong.SetActive(true);
            m_ItemTools[1].m_UITool.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            m_ItemTools[1].m_UITool.GetComponent<PropEvent>().ClickEff();
            GameObject tutText = TeachJizhong.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText33.ToString();
                }
            }

            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 5;
            }
            Obj_girl.layer = 5;

            // Level 14 spotlights cell [4,4] with the same ring, border and depth recipe used
            // elsewhere.
            GemScript gem = glavnaMatrica[4, 4];
            if (gem)
            {
                GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
                GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                Obj.name = "baiquan_xuanzhuan_xunhuan";
                Obj.transform.parent = gem.transform;
                Obj.transform.localPosition = new Vector3(0, 0, 0);

                HaveTeachGem = true;
                gem.m_IsTeach = true;
                gem.transform.localPosition = new Vector3(gem.transform.localPosition.x, gem.transform.localPosition.y, -10f);

                if (!gem.transform.Find("tubiao_biankuang"))
                {
                    GameObject go = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
                    GameObject Obj1 = (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
                    Obj1.name = "tubiao_biankuang";
                    Obj1.transform.parent = gem.transform;
                    Obj1.transform.localPosition = new Vector3(0, 0, 0);
                    Obj1.transform.localScale = Vector3.one;
                }
                else
                {
                    gem.transform.Find("tubiao_biankuang").gameObject.SetActive(true);
                }
                gem.sprtRenderer[0].depth = 31;
                gem.sprtRenderer[1].depth = 31;
            }
        }
        else if (LoadLevel == 16)
        {
            Teachbox.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    // Level 16 reuses guideText31, the same text as level 12 at this step.
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText31.ToString();
                }
            }
        }
        else if (LoadLevel == 18)
        {
            // Level 18 shows the slot-2 button again. GameObject.Find returns only an active
            // object with that name, so this destroys the first active yindao_dianji found,
            // normally the hint from the previous step.
            Teachbox.SetActive(true);
            m_YindaoBack.SetActive(true);
            m_ItemTools[2].m_UITool.SetActive(true);
            GameObject m_effect = GameObject.Find("yindao_dianji");
            Destroy(m_effect);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = Teachbox.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText26;
                }
            }

            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 5;
            }
            Obj_girl.layer = 5;

            // Level 18 then adds hints to live, unmarked, unchecked SpecialSuper gems, using the
            // same filter as levels 12 and 16.
            for (int i = 0; i < brojKolona; i++)
            {
                for (int j = 0; j < brojVrsta; j++)
                {
                    if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && !glavnaMatrica[i, j].vecProverena && (glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.SpecialSuper))
                    {
                        GameObject m_effect1 = (GameObject)Instantiate(Resources.Load("GamePrefab/jiabushu_tishi") as GameObject);
                        m_effect1.transform.parent = glavnaMatrica[i, j].transform;
                        m_effect1.transform.localScale = Vector3.one;
                        m_effect1.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }
        else if (LoadLevel == 22)
        {
            // Level 22 mirrors level 14 for slot 3: DoButtonUseItem(3), the button shown again,
            // and a spotlight on [4,4].
            DoButtonUseItem(3);
            TeachBian4xiao.SetActive(true);
            m_YindaoBack.SetActive(true);
            m_ItemTools[3].m_UITool.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            GameObject tutText = TeachBian4xiao.transform.Find("tutText").gameObject;
            if (tutText)
            {
                tutText.GetComponent<Animation>().Play("duihuatanchuang_kai");
                GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
                if (teachTex)
                {
                    teachTex.GetComponent<UILabel>().text = LanguageManager.guideText25;
                }
            }
            GameObject Obj_girl = GameObject.Find("Obj_girl");
            for (int i = 0; i < Obj_girl.transform.childCount; i++)
            {
                Obj_girl.transform.GetChild(i).gameObject.layer = 5;
            }
            Obj_girl.layer = 5;

            GemScript gem = glavnaMatrica[4, 4];
            if (gem)
            {
                GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
                GameObject Obj = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                Obj.name = "baiquan_xuanzhuan_xunhuan";
                Obj.transform.parent = gem.transform;
                Obj.transform.localPosition = new Vector3(0, 0, 0);

                HaveTeachGem = true;
                gem.m_IsTeach = true;
                gem.transform.localPosition = new Vector3(gem.transform.localPosition.x, gem.transform.localPosition.y, -10f);

                if (!gem.transform.Find("tubiao_biankuang"))
                {
                    GameObject go = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
                    GameObject Obj1 = (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
                    Obj1.name = "tubiao_biankuang";
                    Obj1.transform.parent = gem.transform;
                    Obj1.transform.localPosition = new Vector3(0, 0, 0);
                    Obj1.transform.localScale = Vector3.one;
                }
                else
                {
                    gem.transform.Find("tubiao_biankuang").gameObject.SetActive(true);
                }
                gem.sprtRenderer[0].depth = 31;
                gem.sprtRenderer[1].depth = 31;
            }
        }
        else
        {
            HaveTeachGem = false;
        }
        // Last gate before the tutorial ends.
        while (HaveTeachGem || brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
        {
            yield return new WaitForSeconds(0.0001f);
        }
        // No board reset runs after this step, so spotlights from levels 14 and 22 remain unless
        // removed below.
        CloseTeach(null);
        // Levels 1–5 use separate ifs, and level 6 starts an else-if chain with 14, 22 and 24.
        // Since LoadLevel holds one value, at most one of these branches runs. Other levels show
        // no finish panel.
        if (LoadLevel == 1)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            // m_finishtext is a label outside the panel lookups above. Its text is set after the
            // opening clip starts.
            m_finishtext.text = LanguageManager.TeachFinish1;
        }
        if (LoadLevel == 2)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.TeachFinish2;
        }
        if (LoadLevel == 3)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.TeachFinish3;
        }
        if (LoadLevel == 4)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.TeachFinish4;
        }
        if (LoadLevel == 5)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.TeachFinish5;
        }
        if (LoadLevel == 6)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.TeachFinish6;
        }
        else if (LoadLevel == 14)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.guideText34;
        }
        else if (LoadLevel == 22)
        {
            TeachFinish.SetActive(true);
            // Destroys the first active ring and border found by name, which on level 22 are the
            // ones left on [4,4] by the previous step.
            GameObject m_effect = GameObject.Find("baiquan_xuanzhuan_xunhuan");
            Destroy(m_effect);
            m_effect = GameObject.Find("tubiao_biankuang");
            Destroy(m_effect);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.guideText35;
        }
        else if (LoadLevel == 24)
        {
            TeachFinish.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_kai");
            m_finishtext.text = LanguageManager.guideText39;
        }
        // BackEmpty is switched off before the 5 s hold, so the finish panel stays visible without
        // it for those 5 s.
        BackEmpty.SetActive(false);
        yield return new WaitForSeconds(5f);
        // After the 5 s of scaled time, plays the closing clip and deactivates the panel, then
        // clears tutorijalActive as the method's final step.
        TeachFinish.GetComponent<Animation>().Play("duihuatanchuang_guan");
        TeachFinish.SetActive(false);
        BackEmpty.SetActive(false);
        tutorijalActive = false;
    }
}
