/*
 * Handles the in-game buttons and the flows they start: toolbar item use, the pause menu, the
 * out-of-moves continue offer and the return to the menu. Most item buttons only put the board
 * into a prop mode through m_PropToolsState, and the board input is then expected to act on it,
 * for example by calling DoPropSwitchTo or by running DoButtonKillOneing. Nearly every button
 * checks the same shared flags first: endOfGame, potezDozvoljen, shuffling and paused. When a prop
 * has no stock, the handler sets inAppOut. The end of a level runs LoseClearSuper, which either
 * declares the win or calls ShowContinue; the continue dialog then either adds moves or time, or
 * leads to the fail animation.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

public partial class InGameManager : MonoBehaviour {

    /// <summary>
    /// Polls every 0.1 seconds until AquarTime drops to zero or below; nothing in this coroutine
    /// lowers it, so it ends only when other code does, and then obj is swapped for a two-second
    /// effect at poz_collect[3].
    /// </summary>
    public IEnumerator DoAquarTime(GameObject obj) {
        AquarTime = 10;
        while (AquarTime > 0) {
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(obj);
        GameObject go4 = Instantiate(skill_aquarius_jiedong) as GameObject;
        go4.transform.parent = lopticeHolder;
        go4.transform.localPosition = poz_collect[3];
        go4.transform.localScale = new Vector3(1, 1, 1);
        Destroy(go4, 2);
    }

    /// <summary>
    /// Only state 1 is handled. It sweeps the board column by column over rows 4 and 5, pausing 0.2
    /// seconds after each column, so a board with 9 columns takes about 1.8 seconds. Stones are
    /// broken. Other destroyable gems are queued in brojLopticaKojeSeKrecu and score points.
    /// Frozen, Mystical and frozen-bomb gems are only unlocked.
    /// </summary>
    public IEnumerator ProperSkillSubjoin() {
        switch (CurProperState) {
            case 1:
                for (int i = 0; i < brojKolona; i++) {
                    for (int j = 4; j <= 5; j++) {
                        // Gems already marked for destroy or already checked are skipped, so a gem
                        // that is queued once is never queued or scored twice.
                        if (glavnaMatrica[i, j] != null && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && !glavnaMatrica[i, j].vecProverena) {
                            GemScript proba = glavnaMatrica[i, j];
                            if (proba.tipLoptice.Destroyable()) {
                                if (glavnaMatrica[i, j].tipLoptice.IsStone()) {
                                    proba.BreakStone();
                                }
                                else if (!glavnaMatrica[i, j].vecProverena) {
                                    glavnaMatrica[i, j].krecemSe = true;
                                    glavnaMatrica[i, j].lanacUspesan = true;
                                    glavnaMatrica[i, j].vecProverena = true;
                                    brojLopticaKojeSeKrecu.Add(glavnaMatrica[i, j]);
                                    AddPoints(glavnaMatrica[i, j].polozajUmatrici, glavnaMatrica[i, j].pointValue, glavnaMatrica[i, j].tipLoptice.VratiBoju(), true);
                                }
                            }
                            else if (proba.tipLoptice.GemType == GemTypeEnum.Frozen || proba.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || proba.tipLoptice.GemType == GemTypeEnum.FrozenVertical) {
                                proba.UnFreeze();
                            }
                            else if (proba.tipLoptice.GemType == GemTypeEnum.Mystical) {
                                proba.UnMystical();
                            }
                            else if (proba.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb) {
                                proba.UnFreezeBomb();
                            }
                        }
                    }
                    yield return new WaitForSeconds(0.2f);
                }
                break;
        }
    }

    public void NoMoneyBox() {
        dlgBox.Show(true, LanguageManager.lackgoldText, new EventHandler(NoMoney), null, true, true);
    }

    /// <summary>
    /// Confirm handler for the no-gold box; the same handler is shared with the no-item box through
    /// NoItem.
    /// </summary>
    void NoMoney(System.Object sender, System.EventArgs d) {
        ShowShop();
    }

    public void NoGemBox() {
        dlgBox.Show(true, LanguageManager.lackgemText, new EventHandler(NoGem), null, true, true);
    }

    void NoGem(System.Object sender, System.EventArgs d) {
        // Type 1 is set before DoButtonGem so the shop opens on its gem page; if no shop exists,
        // confirming does nothing.
        if (dlgShop) {
            dlgShop.m_type = 1;
            dlgShop.DoButtonGem(null);
        }
    }

    void NoItem(System.Object sender, System.EventArgs d) {
        ShowShop();
    }

    bool CanUseItem() {
        // Items are blocked in the two activity modes; DoButtonUseItem then shows the lockhuodong
        // message.
        if (tipNivoa == GameTypes.ActivityStepByStep || tipNivoa == GameTypes.ActivityRocket) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Guards run in order and return silently, except the last four, which explain the refusal in
    /// a dialog. Only after every guard passes is the press sent to the handler for that slot's
    /// prop type. A type with no branch below does nothing.
    /// </summary>
    public void DoButtonUseItem(int idx) {
        if (idx < 0 || idx >= Player.Instance.SelectItemMaxCount) {
            return;
        }
        if (target && target.gameObject.activeSelf) {
            return;
        }
        if (HaveTeachGem && m_PropToolsState != PropToolsEnum.None) {
            return;
        }
        if (endOfGame) {
            return;
        }
        if (CurProperState != -1) {
            return;
        }
        if (!CanUseItem()) {
            dlgBox.Show(true, LanguageManager.lockhuodong, null, null, true, true, DlgBox.AlertType.Info);
            return;
        }
        // The per-level usage limit is indexed by prop type, not by slot. It is only enforced when
        // the array exists and is long enough for that type.
        if (UseItemCount != null && (int)m_ItemTools[idx].GetPropType() < UseItemCount.Length) {
            if (UseItemCount[(int)m_ItemTools[idx].GetPropType()] <= 0) {
                dlgBox.Show(true, LanguageManager.lackcishu.Replace("#", Player.Instance.m_UseItemCount[idx + 1].ToString()), null, null, true, true, DlgBox.AlertType.Info);
                return;
            }
        }

        PropToolsEnum type = m_ItemTools[idx].GetPropType();

        // A visible Onlock overlay means the slot is locked by level; the message shows the unlock
        // level from ItemUseLock at idx + 1.
        if (m_ItemTools[idx].Onlock.activeSelf == true) {
            dlgBox.Show(true, LanguageManager.locklevel.Replace("#", DataBaseManager.Instance.ItemUseLock[idx + 1].ToString()), null, null, true, true, DlgBox.AlertType.Info);
            return;
        }
        if (!m_ItemTools[idx].CanUseItem()) {
            dlgBox.Show(true, LanguageManager.Noitem, new EventHandler(NoItem), null, true, true);
            return;
        }
        if (type == PropToolsEnum.Shuffle) {
            DoButtonShuffle(idx);
        } else {
            if (type == PropToolsEnum.KillOne) {
                DoButtonKillOne(idx);
            } else {
                if (type == PropToolsEnum.Switch) {
                    DoButtonSetSwitch(idx);
                } else {
                    if (type == PropToolsEnum.SwapBorder) {
                        DoButtonSwapBorder(idx);
                    } else {
                        if (type == PropToolsEnum.SwapSoFar) {
                            DoButtonSwapSofar(idx);
                        } else {
                            if (type == PropToolsEnum.SetSuper) {
                                DoButtonMake(idx);
                            }
                        }
                    }
                }
            }
        }
    }

    public void DoPropSwitchTo(string buttonName) {
        // Acts only in Switch mode with a gem already picked; (-1, -1) is the "nothing picked"
        // value that DoButtonSetSwitch sets.
        if ((m_PropToolsState == PropToolsEnum.Switch) && ((PropSelectGem.x != -1) && (PropSelectGem.y != -1))) {
            if (glavnaMatrica[(int)PropSelectGem.x, (int)PropSelectGem.y] != null) {
                // Random.Range(0, 100) returns 0 to 99, so values 51 to 99 (49 of 100) give a
                // vertical special and 0 to 50 (51 of 100) give a horizontal one.
                if (UnityEngine.Random.Range(0, 100) > 50) {
                    glavnaMatrica[(int)PropSelectGem.x, (int)PropSelectGem.y].switchToSpecialVertical();
                } else {
                    glavnaMatrica[(int)PropSelectGem.x, (int)PropSelectGem.y].switchToSpecialHorizontal();
                }
                // Every toolbar slot holding the Switch prop gets UseItem, so two such slots would
                // both be consumed.
                for (int i = 0; i < Player.Instance.SelectItemMaxCount; i++) {
                    if (m_ItemTools[i].GetPropType() == m_PropToolsState) {
                        m_ItemTools[i].UseItem();
                    }
                }
            }
            // If the selected cell is empty, no item is used, but the mode and the UI below are
            // still reset.
            if (this.HaveTeachGem) {
                this.CloseTeach(null);
                this.HaveTeachGem = false;
            }
            m_PropToolsState = PropToolsEnum.None;
            tubiao_xuanzhong.gameObject.SetActive(false);
            ShowBackEff(false);
            toolBar.animation.Play("itemChange02");
            sprite_ditu.color = new Color(1, 1, 1, 1);
            BackEmpty.SetActive(false);
            PropSwitch.SetActive(false);
            // Raising proveriRupe hands the board back to the settling pass; LoseClearSuper waits
            // for this flag to be cleared.
            proveriRupe = true;
        }
    }

    public void DoButtonSwapSofar(int ToolsIdx) {
        // While this mode is active, m_PropToolsState is not None, so a second press lands here
        // and cancels the mode, which makes the button a toggle.
        if (shuffling || !potezDozvoljen || m_PropToolsState != PropToolsEnum.None || endOfGame) {
            if (m_PropToolsState == PropToolsEnum.SwapSoFar) {
                m_PropToolsState = PropToolsEnum.None;
            }
            return;
        }
        if (m_ItemTools[ToolsIdx].GetPropType() != PropToolsEnum.SwapSoFar || !m_ItemTools[ToolsIdx].CanUseItem()) {
            inAppOut = true;
            return;
        }
        AnalyticsManager.KupioMoc(LoadWorld, LoadLevel, "Sniper");
        this.GirlChangeAct("huizhang");
        m_PropToolsState = PropToolsEnum.SwapSoFar;
        // Only the mode is set here; the item is not consumed at this point.
        m_PropPlan = 0;
    }

    public void DoButtonSwapBorder(int ToolsIdx) {
        // Same toggle pattern as DoButtonSwapSofar: a second press while SwapBorder is active
        // turns it off.
        if (shuffling || !potezDozvoljen || m_PropToolsState != PropToolsEnum.None || endOfGame) {
            if (m_PropToolsState == PropToolsEnum.SwapBorder) {
                m_PropToolsState = PropToolsEnum.None;
            }
            return;
        }
        if (m_ItemTools[ToolsIdx].GetPropType() != PropToolsEnum.SwapBorder || !m_ItemTools[ToolsIdx].CanUseItem()) {
            inAppOut = true;
            return;
        }
        AnalyticsManager.KupioMoc(LoadWorld, LoadLevel,"Sniper");
        this.GirlChangeAct("huizhang");
        m_PropToolsState = PropToolsEnum.SwapBorder;
        m_PropPlan = 0;
    }

    public void DoButtonSetSwitch(int ToolsIdx) {
        // A second press while Switch is active cancels the mode.
        if (shuffling || !potezDozvoljen || m_PropToolsState != PropToolsEnum.None || endOfGame) {
            if (m_PropToolsState == PropToolsEnum.Switch) {
                m_PropToolsState = PropToolsEnum.None;
            }
            return;
        }
        if (m_ItemTools[ToolsIdx].GetPropType() != PropToolsEnum.Switch || !m_ItemTools[ToolsIdx].CanUseItem()) {
            inAppOut = true;
            return;
        }
        AnalyticsManager.KupioMoc(LoadWorld, LoadLevel, "Sniper");
        this.GirlChangeAct("huizhang");
        m_PropToolsState = PropToolsEnum.Switch;
        // Clears any earlier pick so DoPropSwitchTo waits for a new gem.
        PropSelectGem = new Vector2(-1, -1);
    }

    /// <summary>
    /// Fires the KillOne shot at a board cell. Dead, DeadMoveThrough, DropDown and FrozenContagious
    /// cells are ignored, and the mode stays active for another pick.
    /// </summary>
    public IEnumerator DoButtonKillOneing(Vector2 KillPos) {
        GemScript gem = glavnaMatrica[(int)KillPos.x, (int)KillPos.y];
        if (!gem)
            yield break;
        if (gem.tipLoptice.GemType != GemTypeEnum.Dead &&
        gem.tipLoptice.GemType != GemTypeEnum.DeadMoveThrough &&
        gem.tipLoptice.GemType != GemTypeEnum.DropDown &&
        gem.tipLoptice.GemType != GemTypeEnum.FrozenContagious) {
            // As with DoButtonMake, a shot whose coins can't be paid does not go ahead.
            if (CoinManager.coins < 200) {
                inAppOut = true;
                yield break;
            }
            // The mode is cleared and moves are blocked for the whole animation; potezDozvoljen is
            // only restored at the end.
            m_PropToolsState = PropToolsEnum.None;
            potezDozvoljen = false;
            if (m_KillOneEff)
                Destroy(m_KillOneEff);
            m_KillOneEff = (GameObject)Instantiate(Resources.Load("GamePrefab/miaozhunjing02") as GameObject);
            m_KillOneEff.transform.parent = this.lopticeHolder.transform;
            m_KillOneEff.transform.localPosition = new Vector3(280, 280, 0);
            m_KillOneEff.transform.localScale = Vector3.one;
            // Cells are 70 units apart and offset by brojLRSym and brojUDSym. With zero offsets,
            // cell (2,3) maps to (140,210), about 156 units from the start (280,280), which takes
            // roughly 0.16 seconds at 1000 units per second.
            Vector3 TargetPos = new Vector3((KillPos.x) * 70 + brojLRSym, (KillPos.y) * 70 + brojUDSym, 0);
            // MoveTowards lands exactly on the target, so this equality test ends the loop; the
            // tiny wait simply resumes the loop each frame.
            while (m_KillOneEff.transform.localPosition != TargetPos) {
                m_KillOneEff.transform.localPosition = Vector3.MoveTowards(m_KillOneEff.transform.localPosition, TargetPos, 1000 * Time.deltaTime);
                yield return new WaitForSeconds(0.001f);
            }
            yield return new WaitForSeconds(0.7f);
            Destroy(m_KillOneEff);
            m_KillOneEff = (GameObject)Instantiate(Resources.Load("GamePrefab/miaozhunjing_hit") as GameObject);
            m_KillOneEff.transform.parent = this.lopticeHolder.transform;
            m_KillOneEff.transform.localPosition = TargetPos;
            m_KillOneEff.transform.localScale = Vector3.one;
            Destroy(m_KillOneEff, 2);
            m_KillOneEff = (GameObject)Instantiate(Resources.Load("GamePrefab/miaozhunjing_single") as GameObject);
            m_KillOneEff.transform.parent = this.lopticeHolder.transform;
            m_KillOneEff.transform.localPosition = TargetPos;
            m_KillOneEff.transform.localScale = Vector3.one;
            Destroy(m_KillOneEff, 2);
            // Multi-hit stones are lowered to a plain Stone so that one shot breaks them outright
            // in the branch below.
            if (gem.tipLoptice.GemType == GemTypeEnum.Stone2 || gem.tipLoptice.GemType == GemTypeEnum.Stone3) {
                gem.tipLoptice.GemType = GemTypeEnum.Stone;
            }
            // Frozen and frozen-bomb gems become Regular here and so fall into the final else
            // branch, which queues them for removal.
            if (gem.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb ||
            gem.tipLoptice.GemType == GemTypeEnum.Frozen) {
                gem.tipLoptice.GemType = GemTypeEnum.Regular;
            }
            if (gem.tipLoptice.GemType == GemTypeEnum.Contagious ||
            gem.tipLoptice.GemType == GemTypeEnum.FrozenContagious) {
                gem.krecemSe = true;
                brojLopticaKojeSeKrecu.Add(gem);
                gem.lanacUspesan = true;
                gem.vecProverena = true;
                gem.redniBrojUlancu = 1;
            } else if (gem.tipLoptice.GemType == GemTypeEnum.Stone) {
                gem.BreakStone();
            } else if (gem.tipLoptice.GemType == GemTypeEnum.Mystical) {
                gem.UnMystical();
            } else if (gem.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal ||
            gem.tipLoptice.GemType == GemTypeEnum.FrozenVertical) {
                gem.UnFreeze();
            } else {
                gem.krecemSe = true;
                brojLopticaKojeSeKrecu.Add(gem);
                gem.lanacUspesan = true;
                gem.vecProverena = true;
                gem.redniBrojUlancu = 1;
            }
            // BreakJelly is called twice on the same cell, so the shot takes off two jelly layers
            // where a cell has more than one.
            if (tipNivoa == GameTypes.JellyTurns || tipNivoa == GameTypes.JellyTime) {
                BreakJelly(gem.polozajUmatrici);
                BreakJelly(gem.polozajUmatrici);
            }
            potezDozvoljen = false;
            // 200 coins are taken on every completed shot, on top of the item use below; the
            // check at the top makes sure they are there.
            CoinManager.ReduceCoins(200);
            // Every slot holding the KillOne prop gets UseItem.
            for (int i = 0; i < Player.Instance.SelectItemMaxCount; i++) {
                if (m_ItemTools[i].GetPropType() == PropToolsEnum.KillOne) {
                    m_ItemTools[i].UseItem();
                }
            }
            ShowBackEff(false);
            toolBar.animation.Play("itemChange02");
            sprite_ditu.color = new Color(1, 1, 1, 1);
            tubiao_xuanzhong.gameObject.SetActive(false);
            if (SoundManager.soundOn) {
                GameObject.Find("soundPowerTargerFire").audio.Play();
            }
            if (SoundManager.soundOn) {
                GameObject.Find("soundPowerTargerChoose").audio.Stop();
            }
            proveriRupe = true;
            potezDozvoljen = true;
        }
    }

    public void DoButtonKillOne(int ToolsIdx) {
        // While KillOne is active, a second press cancels it and removes the reticle.
        if (shuffling || !potezDozvoljen || m_PropToolsState != PropToolsEnum.None || endOfGame) {
            if (m_PropToolsState == PropToolsEnum.KillOne) {
                if (m_KillOneEff) {
                    Destroy(m_KillOneEff);
                }
                m_PropToolsState = PropToolsEnum.None;
            }
            return;
        }
        // When the prop is missing or out of stock, any reticle left over is removed and the mode
        // is cleared before the shop flag is raised.
        if (m_ItemTools[ToolsIdx].GetPropType() != PropToolsEnum.KillOne || !m_ItemTools[ToolsIdx].CanUseItem()) {
            if (m_KillOneEff) {
                Destroy(m_KillOneEff);
            }
            m_PropToolsState = PropToolsEnum.None;
            inAppOut = true;
            return;
        }
        AnalyticsManager.KupioMoc(LoadWorld, LoadLevel,"Sniper");
        this.GirlChangeAct("huizhang");
        m_PropToolsState = PropToolsEnum.KillOne;
        // The reticle starts at (280,280), the same point DoButtonKillOneing starts its firing
        // reticle from.
        m_KillOneEff = (GameObject)Instantiate(Resources.Load("GamePrefab/miaozhunjing") as GameObject);
        m_KillOneEff.transform.parent = this.lopticeHolder.transform;
        m_KillOneEff.transform.localPosition = new Vector3(280, 280, 0);
        m_KillOneEff.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Dispatches on the pressed object's name: ButtonRestart, ButtonQuit, and ButtonStop or
    /// ButtonBack, which toggles pause. Any other name does nothing.
    /// </summary>
    public void DoButtonStop(GameObject obj) {
        if (obj.name == "ButtonRestart") {
            if (SoundManager.soundOn) {
                GameObject.Find("soundClick").audio.Play();
            }
            m_DlgStop.Show(false);
            DoButtonRestartMenu(null);
        } else {
            if (obj.name == "ButtonQuit") {
                if (soundFight.isPlaying) {
                    soundFight.audio.Stop();
                }
                if (SoundManager.soundOn) {
                    GameObject.Find("soundClick").audio.Play();
                }
                
				m_DlgStop.Show(false);
				LevelSelectionScript.onPauseExit = false;
                potezDozvoljen = true;
                paused = false;
                // Quitting clears the pause state before the loading animation and reports the
                // level as failed under the key "world,level".
                StartCoroutine("LoadingAnimacijaPojavljivanje", 1);
                DCLevels.fail(LoadWorld + "," + LoadLevel, "1");
            } else {
                if (obj.name == "ButtonStop" || obj.name == "ButtonBack") {
                    this.DoButtonPause();
                }
            }
        }
    }

    /// <summary>
    /// Toggles the pause dialog. While it is open, onPauseExit and paused are set and moves are
    /// blocked. The toggle is ignored after the game ends, during a teaching gem, while restarting,
    /// or when no dialog exists.
    /// </summary>
    public void DoButtonPause() {
        if (endOfGame) {
            return;
        }
        if (HaveTeachGem) {
            return;
        }

        if (!m_DlgStop) {
            return;
        }

        if (restarting) {
            return;
        }
        if (!m_DlgStop.IsShow()) {
            m_DlgStop.Show(true);
			LevelSelectionScript.onPauseExit = true;
            paused = true;
            potezDozvoljen = false;
        } else {
            m_DlgStop.Show(false);
			LevelSelectionScript.onPauseExit = false;
          potezDozvoljen = true;
          paused = false;
        }
    }

    public void DoButtonCancel() {
        if (SoundManager.soundOn) {
            GameObject.Find("soundClick").audio.Play();
        }
        paused = false;
		LevelSelectionScript.onPauseExit = false;

        // Starting at normalizedTime 1 with speed -1 plays the exit clip backwards.
        pauzaHolder.animation["Izlazi Pauza gameplay"].normalizedTime = 1f;
        pauzaHolder.animation["Izlazi Pauza gameplay"].speed = -1;
        pauzaHolder.animation.Play("Izlazi Pauza gameplay");
    }

    public void DoButtonEnd() {
        paused = false;
        // Hides the end screen after a one-second delay through Invoke.
        base.Invoke("HideEndContinue", 1f);
    }

    /// <summary>
    /// Sets endOfGame at once, so a second call does nothing. It waits until no gems are moving and
    /// proveriRupe is clear, then queues every remaining special gem with chain numbers 0, 1, 2 and
    /// so on. It repeats these rounds, since firing specials can make new ones, until a scan finds
    /// none. After that it picks the win animation for the level type or offers a continue.
    /// </summary>
    public IEnumerator LoseClearSuper() {
        if (!endOfGame && !tutorijalActive) {
            endOfGame = true;
            while (true) {
                if (brojLopticaKojeSeKrecu.Count == 0 && !proveriRupe) {
                    int counter = 0;
                    for (int i = 0; i < brojKolona; i++) {
                        for (int j = 0; j < brojVrsta; j++) {
                            if (glavnaMatrica[i, j] != null && !glavnaMatrica[i, j].markedForDestroy && !glavnaMatrica[i, j].vecProverena) {
                                if ((glavnaMatrica[i, j].tipLoptice.IsSpecial() || glavnaMatrica[i, j].tipLoptice.IsSpecialMinor())) {
                                    GemScript gem = glavnaMatrica[i, j];
                                    gem.krecemSe = true;
                                    gem.lanacUspesan = true;
                                    gem.vecProverena = true;
                                    gem.redniBrojUlancu = counter++;
                                    gem.bombCounter = 0;
                                    brojLopticaKojeSeKrecu.Add(gem);
                                }
                            }
                        }
                    }
                    this.proveriRupe = true;
                    if (brojLopticaKojeSeKrecu.Count == 0) {
                        break;
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }

            // The win checks run one after another, and the first match wins. Points levels
            // compare the score with levelScoreCap; the other types need their remaining target
            // count at zero or below.
            if ((tipNivoa == GameTypes.PointsTurns ||
            tipNivoa == GameTypes.PointsTime) && score >= levelScoreCap) {
                AnimiranjeKrajaPobeda();
            }
            else if (totalSoFar <= 0 &&
            (tipNivoa == GameTypes.CollectTurns ||
            tipNivoa == GameTypes.CollectTime ||
            tipNivoa == GameTypes.RocketTurns ||
            tipNivoa == GameTypes.RocketTime)) {
                AnimiranjeKrajaPobeda();
            }
            else if (totalJelly <= 0 &&
            (tipNivoa == GameTypes.JellyTurns ||
            tipNivoa == GameTypes.JellyTime)) {
                AnimiranjeKrajaPobeda();
            }
            else if (bringDownNumber <= 0
            &&
            (tipNivoa == GameTypes.BringDownTurns ||
            tipNivoa == GameTypes.BringDownTime)) {
                AnimiranjeKrajaPobeda();
            }
            else {
                ShowContinue();
            }
            base.StopCoroutine("gameCountDown");
        }
    }

    /// <summary>
    /// Does nothing while moves or seconds remain. Otherwise it ends play, shows the continue offer
    /// for item 18 with the player's count, and starts the 10-second countdown. The +15 seconds and
    /// +5 moves shown in the text match the amounts DoButtonContinue adds.
    /// </summary>
    public void ShowContinue() {
        if (IsTurnMission() && movesSoFar > 0 || IsTimeMission() && secondsSoFar > 0) {
            return;
        }
        endOfGame = true;
        paused = true;
        dlgContinue.SetActive(true);
        dlgContinueGem.text = LanguageManager.ItemDesc[18];
        dlgContinueItemCount.text = Player.Instance.GetItemCount(18).ToString();
        eff_grilChange.Play();

        ShowGirl(1);
        girl_act.loop = true;
        girl_act.AnimationName = "weiqu";
        girl_act.Reset();
        timeSoFar.animation.Stop();

        if (IsTimeMission()) {
            dlgContinueLabelContinue.text = LanguageManager.AddTimesText.Replace("#", 15.ToString());
            base.StopCoroutine("gameCountDown");
        }
        if (IsTurnMission()) {
            dlgContinueLabelContinue.text = LanguageManager.AddMovesText.Replace("#", 5.ToString());
        }

        base.StartCoroutine(CountinueTime());
    }

    /// <summary>
    /// Counts 10 down to 0 once a second, and only while both dlgBox and dlgShop exist and neither
    /// is shown; an open dialog freezes the clock. After 0 is shown the counter reaches -1 and the
    /// loop ends, about 11 seconds in all. The dialog then closes by itself unless it was already
    /// hidden.
    /// </summary>
    private IEnumerator CountinueTime() {
        int CounTime = 10;
        bool showshop = false;
        while (CounTime >= 0 && dlgContinue.activeSelf) {
            if (dlgBox && (!dlgBox.IsShow()) && dlgShop && !dlgShop.IsShow()) {
                dlgContinueDaojishi.text = CounTime.ToString();
                CounTime--;
            } else {
                if (dlgShop && dlgShop.IsShow()) {
                    showshop = true;
                }
            }
            // Once the shop closes after being open, the item count is read again so a purchase
            // there shows up in the dialog.
            if (showshop && dlgShop && !dlgShop.IsShow()) {
                showshop = false;
                dlgContinueItemCount.text = Player.Instance.GetItemCount(18).ToString();
            }
            yield return new WaitForSeconds(1f);
        }

        if (CounTime <= 0 && dlgContinue.activeSelf) {
            DoButtonContinueClose(null);
        }

    }

    /// <summary>
    /// Declining is ignored while a message box or the shop is open. endOfGame is cleared before
    /// AnimiranjeKrajaFail runs.
    /// </summary>
    public void DoButtonContinueClose(GameObject obj) {
        if (!endOfGame) {
            return;
        }
        if ((dlgBox && dlgBox.IsShow()) || (dlgShop && dlgShop.IsShow())) {
            return;
        }
        base.StopCoroutine("CountinueTime");
        paused = false;
        dlgContinue.SetActive(false);

        endOfGame = false;
        AnimiranjeKrajaFail();
    }

    /// <summary>
    /// Hiding dlgContinue also ends the CountinueTime loop, since it checks activeSelf, and stops
    /// its auto-close. Moves are added only when they are at exactly zero, and seconds likewise.
    /// The time path also restarts gameCountDown, which ShowContinue had stopped.
    /// </summary>
    public void DoButtonContinue(GameObject obj) {
        if (Player.Instance.UseItem(18)) {
            eff_grilChange.Play();
            girl_act.AnimationName = "zhanli";
            girl_act.Reset();
            base.StopCoroutine(CountinueTime());
            dlgContinue.SetActive(false);
            paused = false;
            endOfGame = false;
            EndOfSeccess = false;

            if (IsTurnMission() && movesSoFar == 0) {
                int num = 5;
                movesSoFar += num;
                effect_addmoves.gameObject.SetActive(true);
                effect_addmoves.Play();
                if (turnSoFar) {
                    turnSoFar.text = movesSoFar.ToString();
                }
            } else {
                if (IsTimeMission() && secondsSoFar == 0) {
                    int num = 15;
                    secondsSoFar += num;
                    effect_addtimes.gameObject.SetActive(true);
                    effect_addtimes.Play();
                    base.StartCoroutine("gameCountDown");
                }
            }
        } else {
            dlgBox.Show(true, LanguageManager.Noitem, new EventHandler(NoItem), null, true, true);
        }
    }

    public void DoButtonNextStar() {
        if (SoundManager.soundOn) {
            GameObject.Find("soundClick").audio.Play();
        }
        paused = false;
		LevelSelectionScript.onPauseExit = true;
        startStars = -1;
        potezDozvoljen = false;
        if (SoundManager.soundOn) {
            GameObject.Find("soundIntroOdlazi").audio.Play();
        }
        StartCoroutine("LoadingAnimacijaPojavljivanje", 1);
    }

    public void DoButtonShuffle(int ToolIdx) {
        // A shuffle is allowed once per move: shuffleInThisMove is set even when UseItem fails.
        if (!shuffleInThisMove && !endOfGame && m_PropToolsState == PropToolsEnum.None && !shuffling && potezDozvoljen) {
            if (m_ItemTools[ToolIdx].GetPropType() == PropToolsEnum.Shuffle && m_ItemTools[ToolIdx].CanUseItem()) {
                AnalyticsManager.KupioMoc(LoadWorld, LoadLevel, "Shuffle");
                if (!shuffling && potezDozvoljen) {
                    if (m_ItemTools[ToolIdx].UseItem()) {
                        this.GirlChangeAct("huizhang");
                        StartCoroutine("ShuffleBoard");
                    }
                }
                shuffleInThisMove = true;
            } else {
                inAppOut = true;
            }
        }
    }

    /// <summary>
    /// Works only while no special gem is on the board; otherwise the press just plays the girl
    /// animation. Otherwise it charges 110 coins, and raises inAppOut if they can't be paid. The
    /// item is used before the random search starts, so the charge stands even if no cell
    /// qualifies.
    /// </summary>
    public void DoButtonMake(int ToolsIdx) {
        if (shuffling || !potezDozvoljen || endOfGame || m_PropToolsState != PropToolsEnum.None || m_ItemTools[ToolsIdx].GetPropType() != PropToolsEnum.SetSuper || !m_ItemTools[ToolsIdx].CanUseItem()) {
            return;
        }
        this.GirlChangeAct("huizhang");
        bool specExists = false;
        for (int j = 0; j < brojKolona; j++) {
            for (int k = 0; k < brojVrsta; k++) {
                if (glavnaMatrica[j, k] != null && !glavnaMatrica[j, k].markedForDestroy &&
                    glavnaMatrica[j, k].tipLoptice.IsSpecial()) {
                    specExists = true;
                    break;
                }
            }
            if (specExists) {
                break;
            }
        }
        if (!specExists) {
            if (!CoinManager.ReduceCoins(110)) {
                inAppOut = true;
            } else {
                m_ItemTools[ToolsIdx].UseItem();
                AnalyticsManager.KupioMoc(LoadWorld, LoadLevel, "MakeSpecial");
                bool success = false;
                // The search starts at a random cell and steps row by row, wrapping, then moves
                // one column on. With 3 columns, 4 rows and a start at (1,2), it checks (1,2),
                // (1,3), (1,0), (1,1) and then (2,2). Every cell is visited once before it gives
                // up.
                int col = UnityEngine.Random.Range(0, brojKolona);
                int row = UnityEngine.Random.Range(0, brojVrsta);
                int i = 0;
                while (i < brojKolona) {
                    for (int j = 0; j < brojVrsta; j++) {
                        if (this.glavnaMatrica[col, row] != null &&
                            !glavnaMatrica[col, row].markedForDestroy &&
                            glavnaMatrica[col, row].tipLoptice.CanBeTurnedIntoSpecial()) {
                            glavnaMatrica[col, row].switchToSpecial2();
                            success = true;
                            break;
                        }
                        row = (row + 1) % brojVrsta;
                    }
                    if (success) {
                        break;
                    }

                    i++;
                    col = (col + 1) % brojKolona;
                }
            }
        }
    }

    /// <summary>
    /// Both branches start the loading animation for LoadWorld. Only a non-winning exit from a
    /// running game also sets onPauseExit.
    /// </summary>
    public void DoButtonMenu() {
        startStars = -1;
        NextLevel = false;
        if (win) {
            paused = false;
            LevelSelectionScript.loadSvetUcitavanje = LoadWorld;
            StartCoroutine("LoadingAnimacijaPojavljivanje", 1);
        }
        else {
            if (!endOfGame) {
				LevelSelectionScript.onPauseExit = true;
            }
            paused = false;
            LevelSelectionScript.loadSvetUcitavanje = LoadWorld;
            StartCoroutine("LoadingAnimacijaPojavljivanje", 1);
        }
    }
}
