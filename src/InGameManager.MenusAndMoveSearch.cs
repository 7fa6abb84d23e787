/*
 * Handles the in-game menus and the search for playable moves on the gem board. The menu handlers
 * show and hide dialogs and fill them from the level tables, the player's items and the network
 * state. DoButtonRestartMenu sets the goal sprite and text in the scene, and DoButtonGuanqiaMenu
 * later copies them into the help panel. checkForAvaiableMoves and CheckForRandomMove scan
 * glavnaMatrica for adjacent pairs that checkLanac accepts. They share the toRememberShuffle,
 * shuffling, animirana1 and animirana2 state, so a failed search leads to a shuffle or to a lost
 * game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public partial class InGameManager : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the whole board as a two-colour picture and works only in activity mode, with no
    /// gems in brojLopticaKojeSeKrecu. Each cell holding a dead gem is kept, and every other cell,
    /// empty or filled, gets a freshly instantiated gem.
    /// </summary>
    public void EndFace(bool yes)
    {
        if ((brojLopticaKojeSeKrecu != null && brojLopticaKojeSeKrecu.Count > 0) || !IsActivity)
        {
            return;
        }
        // Cells are (column, row) pairs matched against columnNr and row below. The yes set has 7
        // cells and the no set has 13.
        List<Vector2> faceCells = new List<Vector2>();
        if (yes)
        {
            faceCells.AddRange(new Vector2[] {
                new Vector2(1, 4), new Vector2(2, 3), new Vector2(3, 2), new Vector2(4, 3),
                new Vector2(5, 4), new Vector2(6, 5), new Vector2(7, 6)
            });
        }
        else
        {
            faceCells.AddRange(new Vector2[] {
                new Vector2(1, 7), new Vector2(2, 6), new Vector2(3, 5), new Vector2(4, 4),
                new Vector2(5, 3), new Vector2(6, 2), new Vector2(7, 1),
                new Vector2(1, 1), new Vector2(2, 2), new Vector2(3, 3),
                new Vector2(5, 5), new Vector2(6, 6), new Vector2(7, 7)
            });
        }
        for (int columnNr = 0; columnNr < brojKolona; columnNr++)
        {
            for (int row = 0; row < brojVrsta; row++)
            {
                GemScript current = glavnaMatrica[columnNr, row];
                if (current != null && current.tipLoptice.IsDead())
                {
                    continue;
                }
                if (current != null)
                {
                    Destroy(current.gameObject);
                }
                // The new gem starts at rest in its own cell, with its target equal to its
                // position, so nothing treats it as falling until gravity moves it.
                GemScript novi = (Instantiate(lopticaObjekat) as GameObject).GetComponent<GemScript>();
                novi.transform.parent = lopticeHolder;
                novi.polozajUmatrici = new Vector2(columnNr, row);
                novi.targetPolozajUmatrici = new Vector2(columnNr, row);
                novi.krecemSe = false;
                novi.brzinaKretanja = brzinaPada;
                novi.smerKretanja = new Vector2(0, -1);
                novi.Path = null;
                novi.transform.name = "Loptica(Clone)";
                novi.ReSetPosAndScale(0);
                // Every new gem first gets this base paint. Gems whose cell is in faceCells are
                // painted again with a second OfarbajSe call, which overrides the base.
                novi.OfarbajSe(12, 9);
                foreach (Vector2 cell in faceCells)
                {
                    if (cell.x == columnNr && cell.y == row)
                    {
                        novi.OfarbajSe(yes ? 3 : 0, 0);
                    }
                }
                glavnaMatrica[columnNr, row] = novi;
            }
        }
    }

    public void CloseShop()
    {
        dlgShop.Show(false);
    }

    public void CloseTili()
    {
        // dlgTili may not be assigned in some scenes, so the Unity null check makes both close and
        // show do nothing instead of throwing.
        if (!dlgTili)
        {
            return;
        }
        dlgTili.Show(false);
    }

    public void ShowMoney()
    {
        // With no network, only the generic dialog box appears. Otherwise the purchase list
        // request is sent, and nothing is opened here directly.
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            dlgBox.Show(true, string.Empty, null, null, true, true, 0);
            return;
        }
        elSingleton<elNetManager>.Instance.m_PacketHandler_Purchase.Packet_PurchaseListSend();
    }

    public void ShowShop()
    {
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            dlgBox.Show(true, string.Empty, null, null, true, true, 0);
            return;
        }
        // The store request carries the player's guid. The shop dialog itself is not opened in
        // this method.
        FenvoBex.Packet_Item_Store_CS packet = new FenvoBex.Packet_Item_Store_CS { m_guid = elSingleton<Player>.Instance.GetGuid() };
        elSingleton<elNetManager>.Instance.Send(packet.PacketToByte(), false, true, false, false);
    }

    public void ShowTili()
    {
        if (!dlgTili)
        {
            return;
        }
        dlgTili.Show(true);
    }

    public void DoButtonGuanqiaMenu()
    {
        // Shows the help panel in level-goal mode. The sprite and text are copied from the
        // on-screen goal objects, so they reflect whatever DoButtonRestartMenu last set on
        // "sprite_mubiao".
        dlgHelptips.GetComponent<DlgHelptips>().Show(true);
        GameObject itemGrid = dlgHelptips.transform.Find("Panel/Grid-item").gameObject;
        GameObject levelGrid = dlgHelptips.transform.Find("Panel/Grid-fuben").gameObject;
        UISprite typeSprite = levelGrid.transform.FindChild("Sprite-type").GetComponent<UISprite>();
        UILabel typeLabel = levelGrid.transform.FindChild("Labeltype").GetComponent<UILabel>();
        levelGrid.SetActive(true);
        itemGrid.SetActive(false);
        typeSprite.spriteName = GameObject.Find("sprite_mubiao").GetComponent<UISprite>().spriteName;
        typeLabel.text = GameObject.Find("Goal").GetComponent<TextMesh>().text.ToString();
    }

    public void DoButtonitemMenu(GameObject Buttonobj)
    {
        dlgHelptips.GetComponent<DlgHelptips>().Show(true);
        GameObject itemGrid = dlgHelptips.transform.Find("Panel/Grid-item").gameObject;
        GameObject levelGrid = dlgHelptips.transform.Find("Panel/Grid-fuben").gameObject;
        levelGrid.SetActive(false);
        itemGrid.SetActive(true);
        // Child paths are built from i + 1, so i = 0 addresses "itemshuoming01/tips01" and
        // "itemshuoming01/item01". The "0" prefix gives the expected two-digit names only for the
        // first nine slots.
        for (int i = 0; i < TempItemToolsCount; i++)
        {
            PropToolsEnum prop = m_ItemTempTools[i].GetProp();
            GameObject tipsObj = itemGrid.transform.FindChild("itemshuoming0" + (i + 1) + "/tips0" + (i + 1)).gameObject;
            GameObject iconObj = itemGrid.transform.FindChild("itemshuoming0" + (i + 1) + "/item0" + (i + 1)).gameObject;
            UILabel tipsLabel = tipsObj.GetComponent<UILabel>();
            // The label is cleared first, so a prop with no matching case below is shown with its
            // icon and an empty description.
            tipsLabel.text = string.Empty;
            iconObj.GetComponent<UISprite>().spriteName = elSingleton<Player>.Instance.GetItemIcon((int)prop);
            switch (prop)
            {
                case PropToolsEnum.AddMoves: tipsLabel.text = LanguageManager.tmpAddMovesText.ToString(); break;
                case PropToolsEnum.AddTimes: tipsLabel.text = LanguageManager.tmpAddTimesText.ToString(); break;
                case PropToolsEnum.KillOne: tipsLabel.text = LanguageManager.tmpKillOneText.ToString(); break;
                case PropToolsEnum.SetSuper: tipsLabel.text = LanguageManager.tmpSetSuperText.ToString(); break;
                case PropToolsEnum.Switch: tipsLabel.text = LanguageManager.tmpSwitchText.ToString(); break;
                case PropToolsEnum.SwapBorder: tipsLabel.text = LanguageManager.tmpSwapBorderText.ToString(); break;
                case PropToolsEnum.SwapSoFar: tipsLabel.text = LanguageManager.tmpSwapSoFarText.ToString(); break;
                case PropToolsEnum.GemSuper: tipsLabel.text = LanguageManager.tmpGemSuperText.ToString(); break;
                case PropToolsEnum.GemBomb: tipsLabel.text = LanguageManager.tmpGemBombText.ToString(); break;
                case PropToolsEnum.GemHorizontal: tipsLabel.text = LanguageManager.tmpGemHorizontalText.ToString(); break;
                case PropToolsEnum.GemVertical: tipsLabel.text = LanguageManager.tmpGemVerticalText.ToString(); break;
                case PropToolsEnum.GemVH: tipsLabel.text = LanguageManager.tmpGemVHText.ToString(); break;
            }
        }
    }

    private void SetStarsPosition()
    {
        // Star markers are placed only for normal levels. Activity levels hide the enter-menu
        // stars elsewhere.
        if (IsActivity)
        {
            return;
        }
        // Each star threshold is turned into a tenth of the top threshold StarsLimit[2]. For
        // example, 3000 / 10000 * 10 = 3 picks obj_starsPosition[2], and a threshold equal to the
        // top one gives 10 and picks index 9. A ratio under one tenth truncates to 0 and is raised
        // to 1, so index 0 is used rather than -1.
        int firstIndex = (int)((float)StarsLimit[0] / (float)StarsLimit[2] * 10f);
        if (firstIndex <= 0)
        {
            firstIndex = 1;
        }
        // Markers 0 and 2 share the first threshold's position, and markers 1 and 3 share the
        // second's.
        obj_stars[0].transform.localPosition = obj_starsPosition[firstIndex - 1];
        obj_stars[2].transform.localPosition = obj_starsPosition[firstIndex - 1];
        int secondIndex = (int)((float)StarsLimit[1] / (float)StarsLimit[2] * 10f);
        if (secondIndex <= 0)
        {
            secondIndex = 1;
        }
        obj_stars[1].transform.localPosition = obj_starsPosition[secondIndex - 1];
        obj_stars[3].transform.localPosition = obj_starsPosition[secondIndex - 1];
    }

    public void DoButtonCloseMenu(GameObject obj)
    {
        // After the game has ended, closing goes through DoButtonMenu. Otherwise the pause is
        // lifted and moves are allowed again.
        if (endOfGame)
        {
            DoButtonMenu();
        }
        else
        {
            LevelSelectionScript.onPauseExit = false;
            potezDozvoljen = true;
            paused = false;
        }
        // onFinished is cleared before CloseEnterMenu is added, so repeated closes do not stack
        // callbacks. The dialog is deactivated only after the reverse tween ends, so the exit
        // animation stays visible.
        enterTweener.onFinished.Clear();
        enterTweener.onFinished.Add(new EventDelegate(this, "CloseEnterMenu"));
        enterTweener.PlayReverse();
    }

    public void CloseEnterMenu()
    {
        m_DlgEnter.SetActive(false);
    }

    public void DoButtonRestartMenu(GameObject obj)
    {
        // When a restart is refused, the game is simply unpaused. Only everyday levels explain why
        // with an error box.
        if (!CanRestart())
        {
            LevelSelectionScript.onPauseExit = false;
            potezDozvoljen = true;
            paused = false;
            if (IsEveryDay)
            {
                dlgBox.Show(true, LanguageManager.ErrorCantRestart, null, null, true, false, 0);
            }
            return;
        }
        dlgWin.Show(false);
        dlgLose.Show(false);
        // The old callback is removed so the forward Play below does not immediately deactivate
        // the dialog through CloseEnterMenu.
        enterTweener.onFinished.Clear();
        m_DlgEnter.SetActive(true);
        if (soundFight.isPlaying)
        {
            soundFight.audio.Stop();
        }
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundEnter").audio.Play();
        }
        enter_star01.SetActive(!IsActivity);
        enter_star02.SetActive(!IsActivity);
        enter_star03.SetActive(!IsActivity);
        enterTweener.Play();

        string[] levelData;
        // The level type is read from a different column of the level row depending on the table:
        // 19 for normal levels and 8 for activity levels.
        int typeIndex = 19;
        if (IsActivity)
        {
            typeIndex = 8;
            elSingleton<DataBaseManager>.Instance.GetActivityTableLevel(LoadLevel, out levelData);
        }
        else
        {
            elSingleton<DataBaseManager>.Instance.GetTableLevel(LoadLevel, out levelData);
        }

        bool noTools = true;
        m_TempMoney = 0;
        // Each slot is loaded from levelData[i], so the first TempItemToolsCount entries of the
        // level row name the offered tools. The lock texts are set for slots 0 to 2 only when
        // their prop is 0.
        for (int i = 0; i < TempItemToolsCount; i++)
        {
            if (IsActivity)
            {
                m_ItemTempTools[i].m_Tempshuoming.gameObject.SetActive(false);
            }
            if (m_ItemTempTools[0].GetProp() == 0)
            {
                m_ItemTempTools[0].m_Tempshuoming.text = LanguageManager.Tempitemlock1;
            }
            if (m_ItemTempTools[1].GetProp() == 0)
            {
                m_ItemTempTools[1].m_Tempshuoming.text = LanguageManager.Tempitemlock2;
            }
            if (m_ItemTempTools[2].GetProp() == 0)
            {
                m_ItemTempTools[2].m_Tempshuoming.text = LanguageManager.Tempitemlock3;
            }
            m_ItemTempTools[i].SetProp(levelData[i]);
            // The explanation panel is shown as soon as any slot holds a non-zero prop.
            if (noTools && m_ItemTempTools[i].GetProp() != 0)
            {
                noTools = false;
            }
        }
        m_shuoming.SetActive(!noTools);
        // Items chosen on an earlier attempt are cleared before the player picks again.
        // DoButtonRestartPlay refills them from the selections.
        elSingleton<Player>.Instance.ClearTempItem();
        elSingleton<Player>.Instance.ClearBuffItem();
        for (int star = 0; star < 3; star++)
        {
            // Star n is lit when the saved star count for LoadLevel is at least n + 1, so a level
            // saved with 2 stars lights stars 0 and 1.
            EnterMenuStars[star].enabled = elSingleton<DataBaseManager>.Instance.GetLevelStars(LoadLevel) >= star + 1;
        }
        Enter_event.SetActive(IsActivity);
        Obj_huli.SetActive(!IsActivity);
        Enter_level.SetActive(!IsActivity);
        Enter_Normal.SetActive(!IsActivity);
        Enter_level.GetComponent<UILabel>().text = LoadLevel.ToString();
        if (Obj_huli.activeSelf)
        {
            // The high score label is filled only when Obj_huli is active, which happens just for
            // non-activity levels.
            GameObject.Find("HighScoreST").GetComponent<UILabel>().text = elSingleton<DataBaseManager>.Instance.GetLevelScore(LoadLevel).ToString();
        }

        string levelType = levelData[typeIndex];
        string goalPrefix;
        // The prefix is only used by the score, rocket and bring-down texts below. The jelly and
        // collect branches set their own full text, and unknown types fall back to "Score ".
        switch (levelType)
        {
            case "ScoreInTurns":
            case "ScoreInTime":
                goalPrefix = LanguageManager.scoreText;
                break;
            case "BringDownInTurns":
            case "BringDownInTime":
                goalPrefix = LanguageManager.saveText;
                break;
            case "CollectInTurns":
            case "CollectInTime":
                goalPrefix = LanguageManager.collectText;
                break;
            case "JellyInTurns":
            case "JellyInTime":
                goalPrefix = LanguageManager.clearText;
                break;
            case "RocketInTurns":
            case "RocketInTime":
                goalPrefix = string.Empty;
                break;
            default:
                goalPrefix = "Score ";
                break;
        }

        UILabel goalLabel = GameObject.Find("guanqiamubiao").GetComponent<UILabel>();
        goalLabel.text = string.Empty;
        UISprite goalSprite = GameObject.Find("sprite_mubiao").GetComponent<UISprite>();
        // These are independent ifs tested by substring, so a later match overwrites the sprite
        // and text set by an earlier one. Any type containing none of the tested substrings leaves
        // the label empty.
        if (levelType.Contains("Jelly"))
        {
            if (levelType.Contains("Time"))
            {
                SetTypeOfGameVisible(true);
                goalSprite.spriteName = "jelly";
                goalLabel.text = LanguageManager.JellyinSecondsText;
            }
            if (levelType.Contains("Turns"))
            {
                SetTypeOfGameVisible(true);
                goalSprite.spriteName = "jelly";
                goalLabel.text = LanguageManager.JellyinMovesText;
            }
        }
        if (levelType.Contains("Scor"))
        {
            if (levelType.Contains("Time"))
            {
                SetTypeOfGameVisible(false);
                goalSprite.spriteName = "point";
                goalLabel.text = goalPrefix + " " + LanguageManager.pointsInSecondsText;
            }
            if (levelType.Contains("Turns"))
            {
                SetTypeOfGameVisible(false);
                goalSprite.spriteName = "point";
                goalLabel.text = goalPrefix + " " + LanguageManager.pointsInMovesText;
            }
        }
        if (levelType.Contains("Rocket"))
        {
            SetTypeOfGameVisible(false);
            goalSprite.spriteName = "enter_emo";
            // For "RocketInTurns" and "RocketInTime" the prefix is empty, so the label is a single
            // space followed by rocketTurnsText.
            goalLabel.text = goalPrefix + " " + LanguageManager.rocketTurnsText;
            Enter_event.GetComponent<UISprite>().spriteName = "enter_emobao";
        }
        if (levelType.Contains("Bring"))
        {
            if (levelType.Contains("Time"))
            {
                SetTypeOfGameVisible(false);
                goalSprite.spriteName = "tianshi";
                goalLabel.text = goalPrefix + " " + LanguageManager.aliensSecondsText;
            }
            if (levelType.Contains("Turns"))
            {
                SetTypeOfGameVisible(false);
                goalSprite.spriteName = "tianshi";
                goalLabel.text = goalPrefix + " " + LanguageManager.aliensMovesText;
            }
        }
        if (levelType.Contains("Colle"))
        {
            if (levelType.Contains("Time"))
            {
                SetTypeOfGameVisible(false);
                goalSprite.spriteName = "collect";
                goalLabel.text = LanguageManager.CollectinSecondsText;
            }
            if (levelType.Contains("Turns"))
            {
                SetTypeOfGameVisible(false);
                goalSprite.spriteName = "collect";
                goalLabel.text = LanguageManager.CollectinMovesText;
            }
        }
        if (levelType.Contains("StepSnowSlide"))
        {
            SetTypeOfGameVisible(false);
            goalSprite.spriteName = "enter_bingkuai";
            goalLabel.text = LanguageManager.huodongmubiao2;
            Enter_event.GetComponent<UISprite>().spriteName = "enter_dataowang";
        }
        if (levelType.Contains("StepByStep"))
        {
            SetTypeOfGameVisible(false);
            goalSprite.spriteName = "collect";
            goalLabel.text = LanguageManager.sbsTarget01;
        }
    }

    private void SetTypeOfGameVisible(bool visible)
    {
        // Both "TypeOfGame" objects are looked up by name on each call, so they must exist in the
        // scene. Only jelly levels turn them on.
        GameObject.Find("TypeOfGame").renderer.enabled = visible;
        GameObject.Find("TypeOfGame2").renderer.enabled = visible;
    }

    public void DoButtonRestartPlay(GameObject obj)
    {
        // Leftover temp and buff items are cleared again before the chosen tools are applied. A
        // lack of stamina is checked only for non-activity levels, and the dialog then calls
        // NoTili.
        elSingleton<Player>.Instance.ClearTempItem();
        elSingleton<Player>.Instance.ClearBuffItem();
        if (SoundManager.soundOn)
        {
            soundEnter.audio.Play();
        }
        if (elSingleton<Player>.Instance.GetTili() <= 0 && !IsActivity)
        {
            dlgBox.Show(true, LanguageManager.lacktiliText, new EventHandler(NoTili), null, true, false, 0);
            return;
        }
        for (int i = 0; i < TempItemToolsCount; i++)
        {
            ItemTempTools tool = m_ItemTempTools[i];
            // SpendGold runs only for selected tools, because of the short-circuit. A tool the
            // player cannot pay for is skipped and the rest are still processed.
            if (!tool.IsSelect() || !elSingleton<Player>.Instance.SpendGold(tool.GetMoney()))
            {
                continue;
            }
            // Buff tools and temp tools are stored in separate item counts on Player, keyed by the
            // prop's integer value.
            if (tool.IsBuff())
            {
                elSingleton<Player>.Instance.SetBuffItemCount((int)tool.GetProp(), tool.GetCount());
            }
            else
            {
                elSingleton<Player>.Instance.SetTempItemCount((int)tool.GetProp(), tool.GetCount());
            }
        }
        m_DlgEnter.SetActive(false);
        DoButtonRestart();
    }

    public void BreakJelly(Vector2 pozition)
    {
        // The coroutine is started by name, so it could be stopped with
        // StopCoroutine("BreakStuff").
        StartCoroutine("BreakStuff", pozition);
    }

    /// <summary>
    /// Handles a bring-down gem reaching its exit. Both counters drop by one, and 10000 points are
    /// added both on the board and to bringdownpoints.
    /// </summary>
    public void BringDownStuff(GemScript gem)
    {
        bringDownNumber--;
        bringDownOnScreen--;
        AddPoints(gem.polozajUmatrici, 10000f, gem.tipLoptice.VratiBoju(), false, false, true);
        bringdownpoints += 10000;
        Vector3 target = poz_collect[0];
        // The gem's first child becomes a carrier for both sprite renderers, so the visuals can
        // fly to the collect slot after the gem object is gone.
        Transform carrier = gem.transform.GetChild(0);
        gem.sprtRenderer[0].transform.parent = carrier;
        gem.sprtRenderer[1].transform.parent = carrier;
        for (int i = 0; i < carrier.childCount; i++)
        {
            Transform child = carrier.GetChild(i);
            if (child != null)
            {
                UISprite sprite = child.gameObject.GetComponent<UISprite>();
                // Each UISprite under the carrier is raised by 50 in depth so the flying icon
                // draws above the board. Every child must have a UISprite, or GetComponent returns
                // null here.
                sprite.depth = sprite.depth + 50;
            }
        }
        // Unity carries out Destroy at the end of the frame. The carrier is moved to the gem's
        // parent before then, so it survives while the gem is removed.
        Destroy(gem.gameObject);
        carrier.localScale = Vector3.one;
        carrier.parent = gem.transform.parent;
        StartCoroutine(BEZI(carrier, target, 0, 1));
        if (IsTimeMission())
        {
            // The clock text is rebuilt from secondsSoFar in mm:ss form. For example, 75 seconds
            // gives 1 and 15, which become "01:15".
            int minutes = secondsSoFar / 60;
            int seconds = secondsSoFar % 60;
            StringBuilder time = new StringBuilder();
            time.Append(minutes < 10 ? "0" : "").Append(minutes);
            time.Append(":").Append(seconds < 10 ? "0" : "").Append(seconds);
            if (timeSoFar)
            {
                timeSoFar.text = time.ToString();
            }
        }
        // The first bring-down only sets proveriLance. While that flag is still set, the next one
        // sets proveriRupe instead.
        if (!proveriLance)
        {
            proveriLance = true;
        }
        else
        {
            proveriRupe = true;
        }
        // When the last bring-down gem is out, turn-based missions start WaitForEndBringDown. Both
        // kinds of mission mark the first collect indicator as finished.
        if (bringDownNumber <= 0 && !endOfGame)
        {
            if (!IsTimeMission())
            {
                StartCoroutine("WaitForEndBringDown");
            }
            collectCandy[0].SetFinish(true);
        }
    }

    /// <summary>
    /// Returns true only when some adjacent pair passes checkLanac, and then it also resets
    /// toRememberShuffle. Every other path returns false, often after starting a shuffle or an
    /// end-of-game animation.
    /// </summary>
    private bool checkForAvaiableMoves()
    {
        if (shuffling)
        {
            return false;
        }
        // A null list of moving gems is treated like a busy board, so no search runs.
        if (brojLopticaKojeSeKrecu == null || brojLopticaKojeSeKrecu.Count > 0)
        {
            return false;
        }
        if (endOfGame)
        {
            return false;
        }
        // The array is indexed by GemColorEnum and counts every non-white, non-black gem seen
        // during the vertical pass. It later decides whether any colour still has three gems on
        // the board.
        int[] colorCounts = new int[12];
        checkForMoves = false;
        for (int columnNr = 0; columnNr < brojKolona; columnNr++)
        {
            // The vertical pass pairs each cell with the cell above it, so the top row is only
            // counted.
            for (int row = 0; row < brojVrsta; row++)
            {
                GemScript gem = glavnaMatrica[columnNr, row];
                if (gem == null)
                {
                    continue;
                }
                if (gem.tipLoptice.GemColor != GemColorEnum.White && gem.tipLoptice.GemColor != GemColorEnum.Black)
                {
                    colorCounts[(int)gem.tipLoptice.GemColor]++;
                }
                if (row + 1 < brojVrsta && checkLanac(new Vector2(columnNr, row), new Vector2(columnNr, row + 1)))
                {
                    toRememberShuffle = 0;
                    return true;
                }
            }
        }
        // The horizontal pass stops one column early, so columnNr + 1 always stays inside the
        // board.
        for (int columnNr = 0; columnNr < brojKolona - 1; columnNr++)
        {
            for (int row = 0; row < brojVrsta; row++)
            {
                if (checkLanac(new Vector2(columnNr, row), new Vector2(columnNr + 1, row)))
                {
                    toRememberShuffle = 0;
                    return true;
                }
            }
        }
        bool noColorTriple = true;
        for (int i = 0; i < colorCounts.Length; i++)
        {
            if (colorCounts[i] >= 3)
            {
                noColorTriple = false;
            }
        }
        // When no move is found in activity mode, the earth type and any active bombs simply
        // report no move. Snow slide ends the level after more than 3 failed checks, and
        // step-by-step decides win or loss on the spot.
        if (IsActivity && !endOfGame)
        {
            if (tipNivoa == GameTypes.ActivityEarth)
            {
                return false;
            }
            if (aktivneBombe != 0)
            {
                return false;
            }
            if (tipNivoa == GameTypes.ActivitySnowSlide && toRememberShuffle > 3)
            {
                StartCoroutine(DeltaShuff2());
                return false;
            }
            if (tipNivoa == GameTypes.ActivityStepByStep)
            {
                int tutorialSeen = 0;
                // A step-by-step level is won when it is a teaching level whose tutorial flag is
                // not yet stored, or when GetUseGemCount finds no live gems left. Otherwise it is
                // lost.
                if ((IsActivity && IsTeachLevel() && !elGameConfig.Get("tutorijalActivity" + LoadLevel, ref tutorialSeen)) || GetUseGemCount(GemTypeEnum.None) == 0)
                {
                    AnimiranjeKrajaPobeda();
                }
                else
                {
                    AnimiranjeKrajaFail();
                }
            }
        }
        // In normal levels, if no colour has at least three gems, no shuffle can create a match,
        // so the game is failed at once and any running ShuffleBoard is stopped.
        if (!IsActivity && !endOfGame && noColorTriple)
        {
            toRememberShuffle = 0;
            AnimiranjeKrajaFail();
            StopCoroutine("ShuffleBoard");
            shuffling = false;
            return false;
        }
        if (tipNivoa == GameTypes.ActivityStepByStep)
        {
            return false;
        }
        // toRememberShuffle counts consecutive fruitless checks and is reset by any found move.
        // Starting from 0, the call that finds it at 9 ends the game. Earlier calls start a
        // shuffle unless one is already running or a restart is in progress.
        if (toRememberShuffle > 8)
        {
            toRememberShuffle = 0;
            AnimiranjeKrajaFail();
            shuffling = false;
            StopCoroutine("ShuffleBoard");
        }
        else if (!shuffling && !restarting)
        {
            StartCoroutine(DeltaShuffl());
        }
        toRememberShuffle++;
        return false;
    }

    private IEnumerator DeltaShuff2()
    {
        // Shows the no-moves message for its display time and then ends the activity as a win.
        dlgBox.Show(true, LanguageManager.Nohavexiaochu, null, null, false, false, 2);
        yield return new WaitForSeconds(2.5f);
        AnimiranjeKrajaPobeda();
    }

    private IEnumerator DeltaShuffl()
    {
        // shuffling stays true during the 2-second message, so calls to checkForAvaiableMoves in
        // that window return at the first guard. ShuffleBoard is started by name, so the
        // StopCoroutine("ShuffleBoard") calls above can cancel it.
        shuffling = true;
        dlgBox.Show(true, LanguageManager.Nohavexiaochu, null, null, false, false, 2);
        yield return new WaitForSeconds(2f);
        shuffling = false;
        StartCoroutine("ShuffleBoard");
    }

    /// <summary>
    /// Counts live gems. GemTypeEnum.None counts every live gem, and any other value counts only
    /// gems of that type.
    /// </summary>
    private int GetUseGemCount(GemTypeEnum type = GemTypeEnum.None)
    {
        int count = 0;
        for (int columnNr = 0; columnNr < brojKolona; columnNr++)
        {
            for (int row = 0; row < brojVrsta; row++)
            {
                GemScript gem = glavnaMatrica[columnNr, row];
                if (gem != null && !gem.tipLoptice.IsDead())
                {
                    if (type == GemTypeEnum.None || type == gem.tipLoptice.GemType)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    private void CheckForRandomMove()
    {
        int tutorialSeen = 1;
        // Hints are suppressed on tutorial levels and activity levels, and while a teaching gem is
        // present.
        if (IsTeachLevel() && !elGameConfig.Get("tutorijalNivo" + LoadLevel, ref tutorialSeen) && elGameConfig.Get("tutorijalNivo" + LoadLevel, ref tutorialSeen))
        {
            return;
        }
        if (HaveTeachGem || IsActivity)
        {
            return;
        }
        // (-1, -1) marks "no hinted gem". Any hint still playing is stopped before a new one is
        // chosen, and gems marked for destruction are not touched.
        Vector2 none = Vector2.one * -1f;
        if (animirana1 != none)
        {
            GemScript gem = glavnaMatrica[(int)animirana1.x, (int)animirana1.y];
            if (gem != null && !gem.markedForDestroy)
            {
                gem.StopAnimTip();
            }
            animirana1 = none;
        }
        if (animirana2 != none)
        {
            GemScript gem = glavnaMatrica[(int)animirana2.x, (int)animirana2.y];
            if (gem != null && !gem.markedForDestroy)
            {
                gem.StopAnimTip();
            }
            animirana2 = none;
        }
        if (endOfGame)
        {
            return;
        }
        // The search starts at a random cell, so repeated hints do not always favour the same
        // corner.
        int columnNr = UnityEngine.Random.Range(0, brojKolona - 1);
        int row = UnityEngine.Random.Range(0, brojVrsta - 1);
        // The search walks brojKolona columns and brojVrsta rows from the start cell, wrapping
        // with modulo. For each cell it tries the pair with the cell above, then the pair with the
        // cell to the right. The first pair accepted by checkLanac is remembered in animirana1 and
        // animirana2, and both gems start their hint animation.
        for (int colStep = 0; colStep < brojKolona; colStep++)
        {
            for (int rowStep = 0; rowStep < brojVrsta; rowStep++)
            {
                if (row + 1 < brojVrsta && checkLanac(new Vector2(columnNr, row), new Vector2(columnNr, row + 1)))
                {
                    animirana1 = new Vector2(columnNr, row);
                    animirana2 = new Vector2(columnNr, row + 1);
                    glavnaMatrica[columnNr, row].AnimateTip();
                    glavnaMatrica[columnNr, row + 1].AnimateTip();
                    return;
                }
                if (columnNr + 1 < brojKolona && checkLanac(new Vector2(columnNr, row), new Vector2(columnNr + 1, row)))
                {
                    animirana1 = new Vector2(columnNr, row);
                    animirana2 = new Vector2(columnNr + 1, row);
                    glavnaMatrica[columnNr, row].AnimateTip();
                    glavnaMatrica[columnNr + 1, row].AnimateTip();
                    return;
                }
                row = (row + 1) % brojVrsta;
            }
            columnNr = (columnNr + 1) % brojKolona;
        }
        // If no pair was found, the full check runs so that the shuffle or fail logic can react to
        // the stuck board.
        checkForAvaiableMoves();
    }
}
