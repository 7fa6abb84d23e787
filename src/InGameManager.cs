/*
 * Handles scoring, score effects, the skill energy bar, the end of a level and level start for the
 * in-game manager, and refreshes the shop and dialog displays. AddPoints scales points by
 * comboMultiplier, spawns a floating score label, adds to score and starts PointEff, which
 * animates a fly-point toward the progress bar and then refreshes the shown score.
 * AnimiranjeKrajaFail and AnimiranjeKrajaPobeda each guard with a flag, so their end-of-level work
 * runs once. The win path reads and writes per-world, per-level star keys in elGameConfig before
 * starting the win animation coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
    /// <summary>
    /// Returns true for Bomb, SpecialVertical, SpecialHorizontal and SpecialSuper, and false for
    /// every other gem type; all three branches give the same result.
    /// </summary>
    public bool NoMultiple(GemTypeEnum gemtype)
    {
        if (gemtype == GemTypeEnum.Bomb)
        {

            return true;
        }
        else if (gemtype == GemTypeEnum.SpecialVertical || gemtype == GemTypeEnum.SpecialHorizontal)
        {
            return true;
        }
        else if (gemtype == GemTypeEnum.SpecialSuper)
        {
            return true;
        }
        return false;
    }

    public void AddPoints(Vector2 pozition, float points, Color c, bool playAudio = false, bool addToMultiple = false, bool KeepCombo = false)
    {
        // The sound is played before the activity-mode check, so it still plays in levels where no
        // points are counted.
        if (SoundManager.soundOn && playAudio)
        {
            PlayRightAudioConnect(3, comboMultiplier);

        }

        // In ActivityStepByStep and ActivityRocket levels, no score is added, no label appears and
        // PointEff is not started.
        if (this.tipNivoa == GameTypes.ActivityStepByStep || this.tipNivoa == GameTypes.ActivityRocket)
        {
            return;
        }

        // The cast applies to points before the multiplication, so fractions are dropped first:
        // 12.7 points with comboMultiplier 3 gives 12 * 3 = 36.
        int pointsGained = (int)points * comboMultiplier;
        // KeepCombo or JieSuaning ignores the multiplier, so 12.7 points gives 12.
        if (KeepCombo || this.JieSuaning)
        {
            pointsGained = (int)points;
        }

        // The multiplier rises after pointsGained is computed, so the increase only affects the
        // next call.
        if (addToMultiple)
        {
            comboMultiplier++;
        }
        pointsInTurn = pointsInTurn + pointsGained;


		// Zero points show no label, but score is still updated and PointEff still runs.
		if (pointsGained != 0) {
            GameObject gm = (GameObject)Instantiate (animaScore);
			gm.transform.parent = localHolder.transform;
            gm.GetComponent<UILabel>().text = pointsGained.ToString();
            // Board cells are 70 units apart, plus the brojLRSym/brojUDSym offsets; for example,
            // cell (2,3) with zero offsets lands at (140,210).
            gm.transform.localPosition = new Vector3(pozition.x * 70 + this.brojLRSym, pozition.y * 70 + this.brojUDSym, animaScore.transform.position.z);
            gm.transform.localScale = new Vector3(1f, 1f, 10f);
			gm.GetComponent<ScoreTextScript>().enabled = true;
			gm.GetComponent<UILabel>().color = c;
		}

        score = score + pointsGained;

        StartCoroutine(PointEff(pozition));
    }

    public System.Collections.IEnumerator PointEff(Vector2 pozition)
    {
        // Snow-slide levels show the score at once in the activity label; every other type
        // animates a fly-point first.
        if (this.tipNivoa == GameTypes.ActivitySnowSlide)
        {
            this.label_huodongmubiao.text = score.ToString();
            this.obj_jifenpai.animation.Play();
            this.animaLunzi.animation.Play();
        }
        else
        {
            GameObject effect_flypoint = (GameObject)Instantiate(effFlydian);
            // Setting transform.parent keeps the world position, so the position set in
            // lopticeHolder space is carried over when the effect is moved under ScoreRate, and
            // the tween's from values read it in ScoreRate space.
            effect_flypoint.transform.parent = this.lopticeHolder;
            effect_flypoint.transform.localPosition = new Vector3(pozition.x * 70, pozition.y * 70, -50);
            effect_flypoint.transform.parent = ScoreRate.transform;
            TweenPosition go_tw = effect_flypoint.GetComponent<TweenPosition>();
            go_tw.from.x = effect_flypoint.transform.localPosition.x;
            go_tw.from.y = effect_flypoint.transform.localPosition.y;
            go_tw.from.z = effect_flypoint.transform.localPosition.z;
            go_tw.to.x = effect_jindutiao.transform.localPosition.x;
            go_tw.to.y = effect_jindutiao.transform.localPosition.y;
            go_tw.to.z = effect_jindutiao.transform.localPosition.z;
            go_tw.Play();

            // Polls until the TweenPosition disables itself at the end of its run, then waits 0.2
            // s more before destroying the effect.
            while (go_tw.enabled)
                yield return new WaitForSeconds(0.001f);

            yield return new WaitForSeconds(0.2f);
            Destroy(effect_flypoint);

            if (this.sprite_objPoint.activeSelf)
            {
                this.animDianbo.animation.Play();
                this.obj_scoreText.animation.Play();
            }
            this.animaLunzi.animation.Play();
            // The Unity object check skips the label when it is null or destroyed.
            if (scoreSoFar)
            {
                scoreSoFar.text = score.ToString();
            }
            UpdateScoreRate();
        }
    }

    public void UpdateSkillEnergy()
    {
        // m_Energy is cast to float first, so this is float division: 30 of 120 gives 0.25.
        float fPer = (float)elSingleton<Player>.Instance.m_Energy / elSingleton<Player>.Instance.m_EnergyCount;
        // Owning at least one of item 19 shows the bar as full.
        if ((uint)elSingleton<Player>.Instance.GetItemCount(19) >= 1)
        {
            fPer = 1.0f;
        }
        if (XingzuoJinduShui)
        {
            XingzuoJinduShui.transform.localScale = new Vector3(1, fPer, 1);
        }

        // The wave sits at the bar's base Y plus its height times the fill; for example, base 0,
        // height 200 and fPer 0.25 gives Y 50.
        float fLocalY = XingzuoJinduShui.transform.localPosition.y + (XingzuoJinduShui.localSize.y * fPer);
        if (XingzuoJinduBolang)
        {
            XingzuoJinduBolang.transform.localPosition = new Vector3(XingzuoJinduBolang.transform.localPosition.x, fLocalY, XingzuoJinduBolang.transform.localPosition.z);
        }
    }

    private void AnimateButton(GameObject btn, int Onoff)
    {
    }

    /// <summary>
    /// Starts CoroutineStone by name only while the flag is false, and then sets the flag, so
    /// repeated calls do not stack more copies while it stays set.
    /// </summary>
    public void AnimatorControlerZaKamen()
    {
        if (this.isCorutineRunning == false)
        {
            this.isCorutineRunning = true;

            StartCoroutine("CoroutineStone");
        }
    }

    public void AnimiranjeKrajaFail()
    {
        // endOfGame makes the fail sequence run once; the delayed fail coroutine runs, and the
        // level is reported as "world,level".
        if (endOfGame == false)
        {
            endOfGame = true;
            shuffling = false;

            // A string-based StopCoroutine only stops coroutines that were started with that same
            // name.
            StopCoroutine("ShuffleBoard");
            shuffling = false;
            StopAnimiranjeHinta();
            StartCoroutine(failOdlozen());
            DCLevels.fail(InGameManager.LoadWorld.ToString() + "," + InGameManager.LoadLevel.ToString(), "0");
        }
    }

    public void AnimiranjeKrajaPobeda()
    {
        // The fight music is stopped before the guards, so it stops even on repeated calls.
        if (soundFight.isPlaying || soundFight2.isPlaying)
        {
            soundFight.audio.Stop();
            soundFight2.audio.Stop();
        }

        // A win already handled, or an active tutorial, ends the call before anything is marked or
        // saved.
        if (EndOfSeccess)
            return;

        if (tutorijalActive)
            return;

        UnityEngine.Debug.Log("Game Win");

        endOfGame = true;
        this.EndOfSeccess = true;
        DCLevels.complete(InGameManager.LoadWorld.ToString() + "," + InGameManager.LoadLevel.ToString());

        if (IsTeachLevel())
        {
            if (IsActivity)
            {
                // Activity teach levels put 1000 before the level number in the key; level 5
                // becomes "tutorijalNivo10005", which is distinct from "tutorijalNivo5".
                elGameConfig.Set("tutorijalNivo" + 1000 + InGameManager.LoadLevel, 1);
            }
            else
            {
                elGameConfig.Set("tutorijalNivo" + InGameManager.LoadLevel, 1);
            }

        }

        // noNewStars is true only for a stored star value other than 0 and -1, and then only when
        // the world has no UnlockedMoreStars key, the value is 3, or it equals startStars.
        bool noNewStars = false;
        if (tutorijalOnThisLevel == false)
        {
            int starValue = 0;
            if (elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starValue) && starValue != 0 &&
                elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starValue) && starValue != -1)
            {
                int unlockedMoreStars = 0;
                noNewStars = !elGameConfig.Get("world" + InGameManager.LoadWorld + "UnlockedMoreStars", ref unlockedMoreStars) ||
                    (elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starValue) && starValue == 3) ||
                    (elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starValue) && starValue == startStars);
            }
        }

        // pustiPrase records whether new stars were earned, and analytics are only told about new
        // stars.
        if (noNewStars)
        {
            this.pustiPrase = false;
        }
        else
        {
            this.pustiPrase = true;
            AnalyticsManager.NewStar(InGameManager.LoadWorld, InGameManager.LoadLevel, InGameManager.startStars);
        }

        //otklucavanje novih nivoa
        int starCount = 0;
        // Only levels with a stored value go on; a value of 0 marks the first clear below.
        if (elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starCount))
        {
            // A stored 0 marks the first clear: it becomes 1, and the next level is unlocked by
            // storing 0 for it; clearing level 7 writes 1 for level 7 and 0 for level 8. Level 20
            // instead sets UnlockedMoreStars for the world.
            if (elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starCount) && starCount == 0)
            {
                elGameConfig.Set("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, 1);

                if (InGameManager.LoadLevel != 20)
                {
                    elGameConfig.Set("world" + InGameManager.LoadWorld + "star" + (InGameManager.LoadLevel + 1), 0);
                }
                else
                {
                    elGameConfig.Set("world" + InGameManager.LoadWorld + "UnlockedMoreStars", 1);
                }
            }
            else if (elGameConfig.Get("world" + InGameManager.LoadWorld + "UnlockedMoreStars", ref starCount))
            {
                // The 2-to-3 step is checked before the 1-to-2 step, so one win raises the stored
                // value by at most one.
                if (elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starCount) && starCount == 2 && InGameManager.startStars == 3)
                {
                    elGameConfig.Set("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, 3);
                }

                if (elGameConfig.Get("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, ref starCount) && starCount == 1)
                {
                    // Stored value 1 reveals ButtonNextStar on the win screen by name and raises
                    // the value to 2.
                    GameObject naso = GameObject.Find("Interfejs Gameplay_Kraj win").transform.FindChild("ButtonNextStar").gameObject;
                    naso.renderer.enabled = true;
                    naso.collider.enabled = true;
                    elGameConfig.Set("world" + InGameManager.LoadWorld + "star" + InGameManager.LoadLevel, 2);
                }
            }
        }

        this.win = true;
        // Time missions stop the countdown coroutine by name and hide its display.
        if (IsTimeMission())
        {
            StopCoroutine("gameCountDown");
            this.Odbrojavanje.renderer.enabled = false;
        }


        StartCoroutine("PomocnoAnimiranjeKrajaPobeda");
    }

    void Start()
    {
        if (this.soundBegin.isPlaying)
        {
            soundBegin.audio.Stop();
        }

        if (this.soundmapa.isPlaying)
        {
            this.soundmapa.audio.Stop();
        }

        // Range(0, 100) gives 0 to 99, so each fight track has an even chance.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand >= 50)
        {
            soundFight.audio.Play();
        }
        else
        {
            soundFight2.audio.Play();
        }

        if (this.m_PassRecord)
        {
            this.m_PassRecord.SetActive(false);
        }

        m_dlgLoading.transform.Find("panel_loading_mask").GetComponent<dlgLoading>().DoLoadingStart();

        m_DlgEnter.transform.FindChild("panel/dlgTopList").gameObject.SetActive(false);
        m_DlgEnter.SetActive(false);
        // Activity levels build their board with InitActivityTab; all others use
        // InicijalizujTablu.
        if (IsActivity)
        {
            InitActivityTab();
        }
        else
        {
            InicijalizujTablu();
        }
        StartCoroutine(GirlRelax());
    }

    public void UpdateGem()
    {
        // The shop refreshers do nothing while the shop is absent or hidden.
        if (this.dlgShop && this.dlgShop.IsShow())
        {
            this.dlgShop.UpdateGem();
        }
    }

    public void UpdateMoney()
    {
        if (this.dlgShop && this.dlgShop.IsShow())
        {
            this.dlgShop.UpdateMoney();
        }
    }

    public void UpdateTili()
    {
        if (this.dlgShop && this.dlgShop.IsShow())
        {
            this.dlgShop.UpdateTili();
        }
    }

    public void UpdateTiliTime(string tiliTime)
    {
        if (this.dlgTili.IsShow())
        {
            this.dlgTili.UpdateTime(tiliTime);
        }

        if (this.dlgShop && this.dlgShop.IsShow())
        {
            this.dlgShop.UpdateTiliTime(tiliTime);
        }
    }

    public void UpdateItemToolsNum()
    {
        // A null tool array leaves the counts untouched.
        if (this.m_ItemTools == null)
        {
            return;
        }

        for (int i = 0; i < m_ItemTools.Length; i++)
        {
            m_ItemTools[i].UpdateNum();
        }
    }
}
