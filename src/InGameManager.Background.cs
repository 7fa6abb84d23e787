/*
 * Builds the static background of the board from the loaded level layout, and drives the rocket
 * spawns of the activity mode. ResetBack reads one text line per board row from DataBaseManager,
 * unless the level type is ActivityEarth. It marks playable cells in a grid padded by an empty
 * ring, then instantiates a tile for every playable cell and an edge piece for every empty cell
 * that touches one. Edge pieces get particle effects through CreateBackEff; these start inactive
 * in two lists split by checkerboard parity, which ShowBackEff switches on or off together.
 * DoActivityRocketNext is an event handler that compares movesSoFar against parallel schedule
 * lists and turns random normal gems in row 0 of glavnaMatrica into rockets.
 */
#define DEBUG

using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// In game manager script.
/// 
/// Additionaly there is dependency on gem object here which I could not avoid. Because of gem orientation and game design matrix is very hard to access any gem with
/// number so it's easier to go with references and in that case they are handled in this script.
/// 
/// </summary>
public partial class InGameManager : MonoBehaviour
{
    /// <summary>
    /// Needs brojKolona, brojVrsta, LoadLevel, the mode flags and the prefab and holder references
    /// set before it runs. If the matching level table cannot be loaded, it prints a message and
    /// returns before creating anything, so m_BackEffList1 and m_BackEffList2 are left as they
    /// were. Every object it creates is parented under lopticeHolder.
    /// </summary>
    public void ResetBack()
    {
        // Index [x, y] covers columns 0..brojKolona+1 and rows 0..brojVrsta+1. Real cells occupy
        // 1..brojKolona and 1..brojVrsta, so the outer ring stays false, which lets empty cells
        // just outside the board still receive edge pieces.
        bool[,] BackBool = new bool[brojKolona + 2, brojVrsta + 2];
        for (int x = 0; x < brojKolona + 2; x++)
        {
            for (int y = 0; y < brojVrsta + 2; y++)
            {
                BackBool[x, y] = false;
            }
        }
        string data;
        // F5 and tr together choose which line of levelData is the first board row. In normal
        // levels F5 starts at 6 and tr is 11; in every-day and activity levels F5 becomes 9 and tr
        // 20. Traced through the loop below, board row yc is read from levelData[6 + yc] in normal
        // levels and levelData[12 + yc] otherwise; with brojVrsta = 9, a normal level reads
        // indices 14 down to 6.
        int F5 = 0; F5 += 6;

        // yc counts down from the last board row, matching the order in which F5 advances through
        // levelData.
        int yc = (brojVrsta - 1);

        string[] levelData;
        int tr = 11;
        // Every-day mode is checked before activity mode, so if both flags are set the every-day
        // table is used.
        if (IsEveryDay)
        {
            if (!DataBaseManager.Instance.GetTabelLevelEveryDay(LoadLevel, out levelData))
            {
                print("NoActivityData");
                return;
            }
            F5 += 3;
            tr = 20;
        }
        else if (IsActivity)
        {
            if (!DataBaseManager.Instance.GetActivityTableLevel(LoadLevel, out levelData))
            {
                print("NoActivityData");
                return;
            }
            F5 += 3;
            tr = 20;
        }
        else if (!DataBaseManager.Instance.GetTableLevel(LoadLevel, out levelData))
        {
            print(string.Format("Tables/TableLevel{0}", LoadLevel + "Not exits"));
            return;
        }
        // ActivityEarth boards ignore the layout lines and treat every cell inside the ring as
        // playable, but a level table must still have loaded or the method has already returned.
        if (tipNivoa == GameTypes.ActivityEarth)
        {
            for (int a = 0; a < brojKolona + 2; a++)
            {
                for (int b = 0; b < brojVrsta + 2; b++)
                {
                    if (a == 0 || b == 0 || a == brojKolona + 1 || b == brojVrsta + 1)
                        BackBool[a, b] = false;
                    else
                        BackBool[a, b] = true;
                }
            }
        }
        else
        {
            while (yc >= 0)
            {
                // Reads line (brojVrsta + tr) - F5, then advances F5 so the next pass reads the
                // line before it. The line must hold at least brojKolona characters, or indexing
                // it throws.
                data = levelData[(brojVrsta + tr) - F5];
                F5++;
                for (int i = 0; i < brojKolona; i++)
                {
                    // Only 'M' and 'D' leave a cell without a background tile; every other
                    // character counts as playable.
                    if (data[i] != 'M' && data[i] != 'D')
                    {
                        // Shifted by one on both axes so the layout lands inside the padding ring.
                        BackBool[i + 1, yc + 1] = true;
                    }
                    else
                    {
                        BackBool[i + 1, yc + 1] = false;
                    }
                }
                yc--;
            }
        }
        // New lists are created on every call that gets past the level checks; CreateBackEff fills
        // them during the placement pass below.
        m_BackEffList1 = new List<GameObject>();
        m_BackEffList2 = new List<GameObject>();
        for (int i = 0; i < brojKolona + 2; i++)
        {
            for (int j = 0; j < brojVrsta + 2; j++)
            {
                // Converts padded indices to board coordinates: column i maps to x = i - 1 and row
                // j maps to y = brojVrsta - j. So j = 1 becomes y = brojVrsta - 1 and j =
                // brojVrsta becomes y = 0, while ring cells land at x = -1 or brojKolona and at y
                // = brojVrsta or -1.
                int xpos = i - 1;
                int ypos = (brojVrsta - j);
                if (BackBool[i, j])
                {
                    // Playable tile: a copy of the gem prefab at z = 10, while the edge pieces
                    // below use z = 3.
                    GemScript loptica = (Instantiate(lopticaObjekat, new Vector3(xpos, ypos, 10.0F), Quaternion.identity) as GameObject).GetComponent<GemScript>();
                    loptica.name = "back";
                    // Layer 2 is Unity's built-in Ignore Raycast layer; together with the disabled
                    // collider, it keeps the tile out of physics hit tests.
                    loptica.gameObject.layer = 2;
                    loptica.gameObject.collider.enabled = false;
                    loptica.transform.parent = lopticeHolder;
                    loptica.polozajUmatrici = new Vector2(xpos, ypos);
                    loptica.krecemSe = false;
                    loptica.Path = null;
                    loptica.IsBack = true;
                    // Checkerboard colouring: cells whose x and y share parity use Back1, the
                    // others Back2. For example, (0,0) and (1,1) get Back1 and (1,0) gets Back2.
                    // Playable cells always have non-negative coordinates, so % yields only 0 or
                    // 1.
                    if (ypos % 2 == xpos % 2)
                        loptica.sprtRenderer[0].spriteName = "Back1";
                    else
                        loptica.sprtRenderer[0].spriteName = "Back2";
                    loptica.ReSetPosAndScale(1.03f);
                    UIWidget widget;
                    widget = loptica.sprtRenderer[0].transform.GetComponent<UIWidget>();
                    widget.depth = 0;
                    widget = loptica.sprtRenderer[1].transform.GetComponent<UIWidget>();
                    widget.depth = 0;
                }
                else
                {
                    // Empty cell: record which of its eight neighbours are playable. As written,
                    // mUp and mDown test columns i - 1 and i + 1, mLeft and mRight test rows j - 1
                    // and j + 1, and the four diagonal flags test the corner cells. Each check is
                    // guarded so ring cells never index outside BackBool.
                    bool mLeft = false;
                    bool mRight = false;
                    bool mUp = false;
                    bool mDown = false;
                    bool mUpLeft = false;
                    bool mDownLeft = false;
                    bool mUpRight = false;
                    bool mDownRight = false;
                    if (i > 0)
                    {
                        if (BackBool[i - 1, j])
                            mUp = true;
                        if (j > 0 && BackBool[i - 1, j - 1])
                            mUpLeft = true;
                        if (j < brojVrsta + 1 && BackBool[i - 1, j + 1])
                            mDownLeft = true;
                    }
                    if (i < brojKolona + 1)
                    {
                        if (BackBool[i + 1, j])
                            mDown = true;
                        if (j > 0 && BackBool[i + 1, j - 1])
                            mUpRight = true;
                        if (j < brojVrsta + 1 && BackBool[i + 1, j + 1])
                            mDownRight = true;
                    }
                    if (j > 0 && BackBool[i, j - 1])
                        mLeft = true;
                    if (j < brojVrsta + 1 && BackBool[i, j + 1])
                        mRight = true;
                    // An empty cell with no playable neighbour gets no object, so edge pieces form
                    // only the outline around playable cells.
                    if (!mLeft && !mRight && !mUp && !mDown && !mUpLeft && !mDownLeft && !mUpRight && !mDownRight)
                        continue;
                    // Edge piece: placed at z = 3 on layer 3, with its collider off.
                    GemScript loptica = (Instantiate(lopticaObjekat, new Vector3(xpos, ypos, 3.0F), Quaternion.identity) as GameObject).GetComponent<GemScript>();
                    loptica.name = "back";
                    loptica.gameObject.layer = 3;
                    loptica.transform.parent = lopticeHolder;
                    loptica.gameObject.collider.enabled = false;
                    loptica.polozajUmatrici = new Vector2(xpos, ypos);
                    loptica.krecemSe = false;
                    loptica.Path = null;
                    loptica.IsBack = true;
                    // A checkerboard split on the padded indices i and j; its only use is to
                    // choose m_BackEffList1 or m_BackEffList2 in CreateBackEff.
                    bool one = i % 2 == j % 2;
                    #region animate
                    // The straight-neighbour flags choose the effect. One open side gets type 1,
                    // two opposite sides get two type-1 effects, two adjacent sides get type 2,
                    // three sides get type 3 and all four get type 4. The angle passed turns the
                    // particles in degrees, and Rotate turns the piece itself. Example: mLeft and
                    // mRight alone give type-1 effects at 0 and 180 degrees. Cells touched only on
                    // diagonals get no effect, just a corner sprite and rotation.
                    if (mLeft)
                    {
                        if (!mRight && !mUp && !mDown)
                        {
                            CreateBackEff(1, 0f, loptica.transform, one);
                            loptica.sprtRenderer[0].spriteName = "BackI1";
                            if (mDownLeft)
                            {
                                if (mDownRight)
                                    loptica.sprtRenderer[1].spriteName = "BackP2";
                                else loptica.sprtRenderer[1].spriteName = "BackP12";
                            }
                            else if (mDownRight)
                                loptica.sprtRenderer[1].spriteName = "BackP1";
                        }
                        else if (mRight)
                        {
                            if (!mUp && !mDown)
                            {
                                CreateBackEff(1, 0f, loptica.transform, one);
                                CreateBackEff(1, 180f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI2";
                            }
                            else if (mUp && !mDown)
                            {
                                CreateBackEff(3, 0f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI4";
                            }
                            else if (!mUp && mDown)
                            {
                                CreateBackEff(3, 180f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI4";
                                // The same three-sided effect as the mUp case, with mDown in its
                                // place, so the piece is turned by 180 degrees.
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 180));
                            }
                            else
                            {
                                CreateBackEff(4, 0f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI5";
                            }
                        }
                        else if (mUp)
                        {
                            if (!mRight && !mDown)
                            {
                                CreateBackEff(2, 0f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI3";
                                if (mDownRight)
                                    loptica.sprtRenderer[1].spriteName = "BackP1";
                            }
                            else if (mDown && !mRight)
                            {
                                CreateBackEff(3, 90f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI4";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 270));
                            }
                        }
                        else if (mDown && !mRight && !mUp)
                        {
                            CreateBackEff(2, 90f, loptica.transform, one);
                            loptica.sprtRenderer[0].spriteName = "BackI3";
                            if (mDownLeft)
                                loptica.sprtRenderer[1].spriteName = "BackP1";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 270));
                        }
                    }
                    else if (mRight)
                    {
                        if (!mLeft && !mUp && !mDown)
                        {
                            CreateBackEff(1, 180f, loptica.transform, one);
                            loptica.sprtRenderer[0].spriteName = "BackI1";
                            if (mUpRight)
                            {
                                if (mUpLeft)
                                    loptica.sprtRenderer[1].spriteName = "BackP2";
                                else loptica.sprtRenderer[1].spriteName = "BackP12";
                            }
                            else if (mUpLeft)
                                loptica.sprtRenderer[1].spriteName = "BackP1";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 180));
                        }
                        else if (mUp)
                        {
                            if (!mLeft && !mDown)
                            {
                                CreateBackEff(2, 270f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI3";
                                if (mUpRight)
                                    loptica.sprtRenderer[1].spriteName = "BackP1";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                            }
                            else if (!mLeft && mDown)
                            {
                                CreateBackEff(3, 270f, loptica.transform, one);
                                loptica.sprtRenderer[0].spriteName = "BackI4";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                            }
                        }
                        else if (mDown)
                        {
                            CreateBackEff(2, 180f, loptica.transform, one);
                            loptica.sprtRenderer[0].spriteName = "BackI3";
                            if (mUpLeft)
                                loptica.sprtRenderer[1].spriteName = "BackP1";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 180));
                        }
                    }
                    else if (mUp)
                    {
                        if (!mLeft && !mRight && !mDown)
                        {
                            CreateBackEff(1, 270f, loptica.transform, one);
                            loptica.sprtRenderer[0].spriteName = "BackI1";
                            if (mUpRight)
                            {
                                if (mDownRight)
                                    loptica.sprtRenderer[1].spriteName = "BackP2";
                                else
                                    loptica.sprtRenderer[1].spriteName = "BackP1";
                            }
                            else if (mDownRight)
                                loptica.sprtRenderer[1].spriteName = "BackP12";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                        }
                        else if (mDown && !mLeft && !mRight)
                        {
                            CreateBackEff(1, 90f, loptica.transform, one);
                            CreateBackEff(1, 270f, loptica.transform, one);
                            loptica.sprtRenderer[0].spriteName = "BackI2";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 270));
                        }
                    }
                    else if (mDown)
                    {
                        if (!mLeft && !mRight && !mUp)
                        {
                            CreateBackEff(1, 90f, loptica.transform, one);
                            loptica.sprtRenderer[0].spriteName = "BackI1";
                            if (mUpLeft)
                            {
                                if (mDownLeft)
                                    loptica.sprtRenderer[1].spriteName = "BackP2";
                                else
                                    loptica.sprtRenderer[1].spriteName = "BackP12";
                            }
                            else if (mDownLeft)
                                loptica.sprtRenderer[1].spriteName = "BackP1";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 270));
                        }
                    }
                    else if (mUpLeft)
                    {
                        // Diagonal-only cells: the sprite and rotation depend on which corners are
                        // playable, and no CreateBackEff call is made.
                        if (!mUpRight && !mDownLeft && !mDownRight)
                        {
                            loptica.sprtRenderer[0].spriteName = "BackP1";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 180));
                        }
                        else if (mUpRight)
                        {
                            if (!mDownLeft && !mDownRight)
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP2";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 180));
                            }
                            else if (mDownLeft && !mDownRight)
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP3";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                            }
                            else if (mDownRight && !mDownLeft)
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP3";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 180));
                            }
                            else
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP4";
                            }
                        }
                        else if (mDownLeft)
                        {
                            if (!mUpRight && !mDownRight)
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP2";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 270));
                            }
                            else if (mDownRight)
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP3";
                            }
                        }
                        else if (mDownRight)
                        {
                            loptica.sprtRenderer[0].spriteName = "BackP22";
                        }
                    }
                    else if (mUpRight)
                    {
                        if (!mUpLeft && !mDownLeft && !mDownRight)
                        {
                            loptica.sprtRenderer[0].spriteName = "BackP1";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                        }
                        else if (mDownLeft)
                        {
                            if (mDownRight)
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP3";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                            }
                            else
                            {
                                loptica.sprtRenderer[0].spriteName = "BackP22";
                                loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                            }
                        }
                        else if (mDownRight)
                        {
                            loptica.sprtRenderer[0].spriteName = "BackP2";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 90));
                        }
                    }
                    else if (mDownLeft)
                    {
                        if (!mUpLeft && !mUpRight && !mDownRight)
                        {
                            loptica.sprtRenderer[0].spriteName = "BackP1";
                            loptica.gameObject.transform.Rotate(new Vector3(0, 0, 270));
                        }
                        else if (mDownRight)
                        {
                            loptica.sprtRenderer[0].spriteName = "BackP2";
                        }
                    }
                    else if (mDownRight && !mUpLeft && !mUpRight && !mDownLeft)
                    {
                        loptica.sprtRenderer[0].spriteName = "BackP1";
                    }
                    #endregion
                    loptica.sprtRenderer[0].spriteName = string.Empty;
                    loptica.sprtRenderer[1].spriteName = string.Empty;
                    loptica.ReSetPosAndScale(0f);
                    // Depth 1 on the second renderer makes it draw over the first within NGUI;
                    // playable tiles keep both renderers at depth 0.
                    UIWidget widget;
                    widget = loptica.sprtRenderer[0].transform.GetComponent<UIWidget>();
                    widget.depth = 0;
                    widget = loptica.sprtRenderer[1].transform.GetComponent<UIWidget>();
                    widget.depth = 1;
                }
            }
        }
    }

    /// <summary>
    /// Spawns one particle effect under Parent, turned by rotate degrees, and stores it inactive in
    /// one of the two effect lists. Type 2, 3 and 4 select m_BackEff2, m_BackEff3 and m_BackEff4;
    /// any other value, including 1, falls back to m_BackEff.
    /// </summary>
    private void CreateBackEff(int Type, float rotate, Transform Parent, bool One)
    {
        GameObject other = m_BackEff;
        if (Type == 2)
            other = m_BackEff2;
        else if (Type == 3)
            other = m_BackEff3;
        else if (Type == 4)
            other = m_BackEff4;

        GameObject createEff = Instantiate(other) as GameObject;
        createEff.transform.parent = Parent;
        // Reset after parenting, so the effect sits at the piece's origin at its scale, whatever
        // Instantiate produced.
        createEff.transform.localScale = Vector3.one;
        createEff.transform.localPosition = Vector3.zero;

        ParticleSystem ps;
        ps = createEff.GetComponent<ParticleSystem>();
        // startRotation is in radians, and 0.0174532924 is pi / 180, so rotate = 90 becomes about
        // 1.5708.
        ps.startRotation = 0.0174532924F * rotate;

        // The prefab must have a child named exactly like the prefab itself; otherwise
        // Transform.Find returns null and the .gameObject access throws. Searching by the prefab's
        // name works because only the clone root gets the (Clone) suffix.
        GameObject next = createEff.transform.Find(other.name).gameObject;
        ps = next.GetComponent<ParticleSystem>();
        ps.startRotation = 0.0174532924F * rotate;
        // Stays inactive until ShowBackEff(true) switches it on.
        createEff.SetActive(false);
        if (One)
            m_BackEffList1.Add(createEff);
        else m_BackEffList2.Add(createEff);
    }

    /// <summary>
    /// Switches every effect collected by ResetBack on or off. Showing also activates itemTipsBG;
    /// hiding leaves itemTipsBG as it is. The two parity lists are always toggled together here.
    /// </summary>
    public void ShowBackEff(bool show)
    {
        if (show)
        {
            itemTipsBG.SetActive(true);
            for (int bc = 0; bc < m_BackEffList1.Count; bc++)
                m_BackEffList1[bc].SetActive(true);
            for (int bc = 0; bc < m_BackEffList2.Count; bc++)
                m_BackEffList2[bc].SetActive(true);
        }
        else
        {
            for (int bc = 0; bc < m_BackEffList1.Count; bc++)
                m_BackEffList1[bc].SetActive(false);
            for (int bc = 0; bc < m_BackEffList2.Count; bc++)
                m_BackEffList2[bc].SetActive(false);
        }
    }

    /// <summary>
    /// ActivityRocketNext, ActivityRocketChange, ActivityRocketRange and ActivityRocketCount must
    /// each hold at least one entry, because their first element is read on every call;
    /// ActivityRocketReset may be empty.
    /// </summary>
    void DoActivityRocketNext(object sender, EventArgs d)
    {
        // ActivityRocketReset is consumed from the front. Reaching its first threshold counts a
        // reset stage, plays a slogan and drops that threshold. Only one threshold is consumed per
        // call, even if movesSoFar has already passed several.
        if (ActivityRocketReset.Count > 0)
            if (movesSoFar >= ActivityRocketReset[0])
            {
                ActivityRocketRNum++;
                // The first stage shows combo sprite 10, the second sprite 11, and the third and
                // every later stage sprite 12.
                if (ActivityRocketRNum == 1)
                {
                    comboSpriteRenderer.sprite = comboSprites[10];
                    comboAnimator.Play("animaSlogan");
                }
                else if (ActivityRocketRNum == 2)
                {
                    comboSpriteRenderer.sprite = comboSprites[11];
                    comboAnimator.Play("animaSlogan");
                }
                else
                {
                    comboSpriteRenderer.sprite = comboSprites[12];
                    comboAnimator.Play("animaSlogan");
                }
                ActivityRocketReset.RemoveAt(0);
                if (ActivityRocketReset.Count > 0)
                {
                    // Shows the moves left until the next threshold; for example, threshold 15 at
                    // movesSoFar 12 shows 3. A zero or negative gap leaves the label unchanged.
                    // After the last threshold the label shows ~~ instead.
                    int ch = ActivityRocketReset[0] - movesSoFar;
                    if (turnSoFar && ch > 0)
                        turnSoFar.text = ch.ToString();
                }
                else turnSoFar.text = "~~";
            }
        // Reaching the next stage threshold advances the four parallel lists, but each list keeps
        // its last entry, so the final stage's settings stay in force afterwards. The lists
        // advance independently, so a shorter list stops on its last value while the longer ones
        // continue.
        if (movesSoFar >= ActivityRocketNext[0])
        {
            if (ActivityRocketNext.Count > 1)
                ActivityRocketNext.RemoveAt(0);
            if (ActivityRocketChange.Count > 1)
                ActivityRocketChange.RemoveAt(0);
            if (ActivityRocketRange.Count > 1)
                ActivityRocketRange.RemoveAt(0);
            if (ActivityRocketCount.Count > 1)
                ActivityRocketCount.RemoveAt(0);
        }
        // The stage's base count. When ActivityRocketChange[0] is 0, a random bonus from
        // ActivityRocketRange[0] is added on every call; otherwise it is added only on even
        // movesSoFar. Example: count 2 with range {0, 1, 2} and a random index of 2 gives 4
        // rockets; on an odd move with a nonzero change value it stays 2.
        int ActivityRocketNum = ActivityRocketCount[0];
        if (ActivityRocketChange[0] == 0 || movesSoFar % 2 == 0)
        {
            if (ActivityRocketRange[0].Length > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so wc is always a
                // valid index.
                int wc = UnityEngine.Random.Range(0, ActivityRocketRange[0].Length);
                ActivityRocketNum += ActivityRocketRange[0][wc];
            }
        }
        // Each column index appears once and is removed after being tried, so no column gets more
        // than one rocket per call.
        List<int> ActivityRocketRandomPos = new List<int>();
        for (int i = 0; i < brojKolona; i++)
        {
            ActivityRocketRandomPos.Add(i);
        }
        // A column whose row-0 gem is missing, already marked for destroy or not Normal does not
        // use up a rocket, because i-- repeats that count. The column is still removed, so the
        // loop ends when columns run out and converts at most min(ActivityRocketNum, eligible
        // columns) gems; a count of zero or less converts none.
        for (int i = 0; i < ActivityRocketNum; i++)
        {
            if (ActivityRocketRandomPos.Count <= 0) break;
            int cc = UnityEngine.Random.Range(0, ActivityRocketRandomPos.Count);
            if (glavnaMatrica[ActivityRocketRandomPos[cc], 0] != null && !glavnaMatrica[ActivityRocketRandomPos[cc], 0].markedForDestroy
                && glavnaMatrica[ActivityRocketRandomPos[cc], 0].tipLoptice.GemType == GemTypeEnum.Normal)
                glavnaMatrica[ActivityRocketRandomPos[cc], 0].SwitchToRocket();
            else i--;
            ActivityRocketRandomPos.RemoveAt(cc);
        }
    }
}
