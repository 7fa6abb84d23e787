using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
    /// <summary>
    /// Clears the jelly at one board cell a frame after it starts and awards 1000 points. It does
    /// nothing unless the level type is JellyTurns or JellyTime.
    /// </summary>
    private sealed class BreakStuff_c__Iterator20 : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal object XXcurrent;
        internal int XXPC;
        internal Vector2 XXpozition;
        internal InGameManager f__this;
        internal int minutes__1;
        internal int minutes__5;
        internal StringBuilder sb__0;
        internal StringBuilder sb__4;
        internal int seconds__2;
        internal int seconds__6;
        internal float val__3;
        internal Vector2 pozition;

        public BreakStuff_c__Iterator20()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        public void Dispose()
        {
            // Dispose sets the state to -1, so later MoveNext calls return false.
            this.XXPC = -1;
        }

        public bool MoveNext()
        {
            int state = this.XXPC;
            this.XXPC = -1;
            switch (state)
            {
                // The first step only yields, so the clearing runs on the next frame.
                case 0:
                    this.XXcurrent = null;
                    this.XXPC = 1;
                    return true;
                case 1:
                    if (this.f__this.tipNivoa != GameTypes.JellyTurns && this.f__this.tipNivoa != GameTypes.JellyTime)
                    {
                        return false;
                    }
                    // An empty cell in jellyMatrica means no jelly there, and the coroutine ends
                    // without effect.
                    if (this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y] != null)
                    {
                        // Two cases. A gem that is not itself of Jelly type keeps its cell and is
                        // only recoloured with layer 13. A Jelly gem is removed from the matrix
                        // and a copy flies to the counter.
                        if (this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y].tipLoptice.GemType != GemTypeEnum.Jelly)
                        {
                            GameObject gameObject = UnityEngine.Object.Instantiate(this.f__this.bljesakKamenPuca.gameObject) as GameObject;
                            gameObject.transform.parent = this.f__this.localHolder.transform;
                            // Cells are 70 units apart, shifted by the board offsets. For example,
                            // cell (2,3) maps to (140 + brojLRSym, 210 + brojUDSym).
                            gameObject.transform.localPosition = new Vector3(this.pozition.x * 70f + this.f__this.brojLRSym, this.pozition.y * 70f + this.f__this.brojUDSym, 0f);
                            gameObject.particleSystem.Play();
                            // The flash object is destroyed after 1.5 s so repeated clears don't
                            // pile up instances.
                            UnityEngine.Object.Destroy(gameObject, 1.5f);
                            this.f__this.AddPoints(this.pozition, 1000f, this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y].tipLoptice.VratiBoju(), false, false, true);
                            this.f__this.jellypoints += 1000;
                            this.f__this.totalJelly--;
                            this.f__this.collectCandy[0].SetNum(this.f__this.totalJelly, false);
                            if (this.f__this.IsTimeMission())
                            {
                                this.sb__4 = new StringBuilder();
                                // The time is formatted as mm:ss with both parts zero-padded. For
                                // example, 125 s gives "02:05".
                                this.minutes__5 = InGameManager.secondsSoFar / 60;
                                this.seconds__6 = InGameManager.secondsSoFar % 60;
                                if (this.minutes__5 < 10)
                                {
                                    this.sb__4.Append("0").Append(this.minutes__5);
                                }
                                else
                                {
                                    this.sb__4.Append(this.minutes__5);
                                }
                                if (this.seconds__6 < 10)
                                {
                                    this.sb__4.Append(":").Append("0").Append(this.seconds__6);
                                }
                                else
                                {
                                    this.sb__4.Append(":").Append(this.seconds__6);
                                }
                                if (this.f__this.timeSoFar)
                                {
                                    this.f__this.timeSoFar.text = this.sb__4.ToString();
                                }
                            }
                            // The gem is recoloured to its own colour with the second argument 13,
                            // which keeps the gem and drops only the jelly layer.
                            int unbojaj = (int)this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y].tipLoptice.GemColor;
                            this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y].OfarbajSe(unbojaj, 13);
                        }
                        else
                        {
                            GameObject gameObject2 = UnityEngine.Object.Instantiate(this.f__this.bljesakKamenPuca.gameObject) as GameObject;
                            gameObject2.transform.parent = this.f__this.localHolder.transform;
                            gameObject2.transform.localPosition = new Vector3(this.pozition.x * 70f + this.f__this.brojLRSym, this.pozition.y * 70f + this.f__this.brojUDSym, 0f);
                            gameObject2.particleSystem.Play();
                            UnityEngine.Object.Destroy(gameObject2, 1.5f);
                            this.f__this.totalJelly--;
                            this.f__this.AddPoints(this.pozition, 1000f, this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y].tipLoptice.VratiBoju(), false, false, true);
                            this.f__this.jellypoints += 1000;
                            GemScript jel = this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y];
                            // The copy only animates the jelly flying to the collect slot. Its
                            // collider is off so it can't be tapped, and depth 31 draws it above
                            // the board.
                            GemScript component = (UnityEngine.Object.Instantiate(this.f__this.lopticaObjekat) as GameObject).GetComponent<GemScript>();
                            component.name = "JellyBEZI";
                            component.transform.parent = this.f__this.lopticeHolder;
                            component.polozajUmatrici = jel.polozajUmatrici;
                            component.targetPolozajUmatrici = jel.targetPolozajUmatrici;
                            component.krecemSe = false;
                            component.brzinaKretanja = InGameManager.brzinaPada;
                            component.smerKretanja = new Vector2(0f, -1f);
                            component.Path = null;
                            component.sprtRenderer[0].GetComponent<UISprite>().depth = 31;
                            component.sprtRenderer[1].GetComponent<UISprite>().depth = 31;
                            component.gameObject.collider.enabled = false;
                            component.OfarbajSe(13, 13);
                            component.ReSetPosAndScale(0f);
                            // The copy goes to the first collect position, matching
                            // collectCandy[0], which shows the jelly count.
                            this.f__this.StartCoroutine(this.f__this.BEZI(component.transform, this.f__this.poz_collect[0], 0, 0));
                            if (this.f__this.IsTimeMission())
                            {
                                this.sb__0 = new StringBuilder();
                                this.minutes__1 = InGameManager.secondsSoFar / 60;
                                this.seconds__2 = InGameManager.secondsSoFar % 60;
                                if (this.minutes__1 < 10)
                                {
                                    this.sb__0.Append("0").Append(this.minutes__1);
                                }
                                else
                                {
                                    this.sb__0.Append(this.minutes__1);
                                }
                                if (this.seconds__2 < 10)
                                {
                                    this.sb__0.Append(":").Append("0").Append(this.seconds__2);
                                }
                                else
                                {
                                    this.sb__0.Append(":").Append(this.seconds__2);
                                }
                                // This branch writes to timeSoFar without the existence check used
                                // above, so the label must exist on timed jelly levels.
                                this.f__this.timeSoFar.text = this.sb__0.ToString();
                            }
                            // This is the fraction of jelly cleared, scaled to 0.6. For example,
                            // startJelly 10 and totalJelly 4 give 0.6 * 6 / 10 = 0.36. If
                            // startJelly is 0 the float division yields NaN rather than throwing.
                            this.val__3 = 0.6f * ((float)(this.f__this.startJelly - this.f__this.totalJelly) / (float)this.f__this.startJelly);
                            // When the last jelly is gone, a turn-based level ends at once. A
                            // timed level is left for the countdown to finish.
                            if (this.f__this.totalJelly <= 0)
                            {
                                this.f__this.collectCandy[0].SetFinish(true);
                                if (!this.f__this.IsTimeMission())
                                {
                                    this.f__this.StartCoroutine(this.f__this.LoseClearSuper());
                                }
                            }
                            // The cell is nulled after the destroy so later passes see it as empty
                            // and don't touch the destroyed object.
                            UnityEngine.Object.Destroy(this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y].gameObject);
                            this.f__this.jellyMatrica[(int)this.pozition.x, (int)this.pozition.y] = null;
                        }
                    }
                    this.XXPC = -1;
                    break;
            }
            return false;
        }

        public void Reset()
        {
            // These iterators cannot be restarted. A new instance is needed to run again.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Waits while pozicijeZaKamenPartikle still has entries, checking once per frame. When the
    /// list is empty it clears isCorutineRunning so another run can be started.
    /// </summary>
    private sealed class CoroutineStone_c__Iterator14 : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal int XXPC;
        internal object XXcurrent;
        internal InGameManager f__this;

        public CoroutineStone_c__Iterator14()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        public bool MoveNext()
        {
            int state = this.XXPC;
            this.XXPC = -1;
            switch (state)
            {
                case 0:
                    this.XXcurrent = null;
                    this.XXPC = 1;
                    return true;

                case 1:
                    break;

                case 2:
                    // This wait does not end before the next frame, so each check is at least a
                    // frame apart.
                    this.XXcurrent = new WaitForSeconds(0.001f);
                    this.XXPC = 3;
                    return true;

                case 3:
                    break;

                default:
                    return false;
            }
            if (this.f__this.pozicijeZaKamenPartikle.Count > 0)
            {
                this.XXcurrent = null;
                this.XXPC = 2;
                return true;
            }
            this.f__this.isCorutineRunning = false;
            this.XXPC = -1;
            return false;
        }

        public void Dispose()
        {
            this.XXPC = -1;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// The level timer. It waits for firsClick, then ticks once per second while not paused. It
    /// counts secondsSoFar down, handles the low-time warning, and at zero waits for the board to
    /// settle before the level ends.
    /// </summary>
    private sealed class gameCountDown_c__Iterator17 : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal StringBuilder sb__0;
        internal string missionGoal__1;
        internal int l__2;
        internal int minutes__3;
        internal int seconds__4;
        internal int l__5;
        internal int XXPC;
        internal object XXcurrent;
        internal InGameManager f__this;


        public gameCountDown_c__Iterator17()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        public bool MoveNext()
        {
            int state = this.XXPC;
            this.XXPC = -1;
            switch (state)
            {
                case 0:
                    this.sb__0 = new StringBuilder();
                    this.missionGoal__1 = this.f__this.levelScoreCap.ToString();
                    if (this.f__this.tipNivoa == GameTypes.JellyTime)
                    {
                        // The quad markup adds an inline icon after the count in the goal text.
                        this.missionGoal__1 = this.f__this.totalJelly.ToString() + "<quad material=1 size=60 x=0.7 y=0.7 width=0.33 height=0.33 />";
                        this.f__this.collectCandy[0].SetNum(this.f__this.totalJelly, false);
                    }
                    else if (this.f__this.tipNivoa == GameTypes.BringDownTime)
                    {
                        this.missionGoal__1 = this.f__this.bringDownNumber + "<quad material=1 size=60 x=0 y=0 width=1 height=1 />";
                        this.f__this.collectCandy[0].SetNum(this.f__this.bringDownNumber, false);
                    }
                    this.minutes__3 = InGameManager.secondsSoFar / 60;
                    this.seconds__4 = InGameManager.secondsSoFar % 60;
                    if (this.minutes__3 < 10)
                    {
                        this.sb__0.Append("0").Append(this.minutes__3);
                    }
                    else
                    {
                        this.sb__0.Append(this.minutes__3);
                    }
                    if (this.seconds__4 < 10)
                    {
                        this.sb__0.Append(":").Append("0").Append(this.seconds__4);
                    }
                    else
                    {
                        this.sb__0.Append(":").Append(this.seconds__4);
                    }
                    if (this.f__this.timeSoFar)
                    {
                        this.f__this.timeSoFar.text = this.sb__0.ToString();
                    }
                    break;
                // Before the first click, the coroutine polls every frame and the clock does not
                // run.
                case 1:
                    this.XXcurrent = null;
                    this.XXPC = 2;
                    return true;
                case 2:
                    break;
                case 3:
                    // While paused it yields a plain frame instead of a one-second wait, so paused
                    // time is never counted.
                    if (!InGameManager.paused)
                    {
                        this.XXcurrent = new WaitForSeconds(1f);
                        this.XXPC = 4;
                        return true;
                    }
                    this.XXcurrent = null;
                    this.XXPC = 3;
                    return true;
                case 4:
                    if (this.f__this.tipNivoa == GameTypes.JellyTime)
                    {
                        this.missionGoal__1 = this.f__this.totalJelly.ToString() + "<quad material=1 size=60 x=0.7 y=0.7 width=0.33 height=0.33 />";
                        this.f__this.collectCandy[0].SetNum(this.f__this.totalJelly, false);
                    }
                    else if (this.f__this.tipNivoa == GameTypes.BringDownTime)
                    {
                        this.missionGoal__1 = this.f__this.bringDownNumber + "<quad material=1 size=60 x=0 y=0 width=1 height=1 />";
                        this.f__this.collectCandy[0].SetNum(this.f__this.bringDownNumber, false);
                    }
                    if (this.f__this.StartRain > 0)
                    {
                        // Every StartRain ticks, DoRainPrize is subscribed to EndOfMoveRocket. For
                        // example, StartRain 5 adds it on ticks 5, 10, 15 and so on. Each addition
                        // is a separate subscription.
                        this.f__this.RainTurn++;
                        if (this.f__this.RainTurn % this.f__this.StartRain == 0)
                        {
                            InGameManager.EndOfMoveRocket = (EventHandler)Delegate.Combine(InGameManager.EndOfMoveRocket, new EventHandler(this.f__this.DoRainPrize));
                        }
                    }
                    // Remaining AquarTime is used up first. The level clock only drops once
                    // AquarTime reaches 0.
                    if (this.f__this.AquarTime > 0)
                    {
                        this.f__this.AquarTime--;
                    }
                    else
                    {
                        InGameManager.secondsSoFar--;
                    }

                    // On ActivityEarth levels the clock loops instead of ending. If moves are
                    // blocked it is held at 1 and retried on the next tick. Otherwise it restarts
                    // from startSeconds and FallEarth runs.
                    if (this.f__this.tipNivoa == GameTypes.ActivityEarth && InGameManager.secondsSoFar <= 0)
                    {
                        if (!InGameManager.potezDozvoljen)
                        {
                            InGameManager.secondsSoFar = 1;
                        }
                        else
                        {
                            InGameManager.secondsSoFar = InGameManager.startSeconds;
                            this.f__this.FallEarth();
                        }
                    }

                    // As in the first display, 125 s shows "02:05".
                    this.minutes__3 = InGameManager.secondsSoFar / 60;
                    this.seconds__4 = InGameManager.secondsSoFar % 60;
                    this.sb__0 = new StringBuilder();
                    if (this.minutes__3 < 10)
                    {
                        this.sb__0.Append("0").Append(this.minutes__3);
                    }
                    else
                    {
                        this.sb__0.Append(this.minutes__3);
                    }
                    if (this.seconds__4 < 10)
                    {
                        this.sb__0.Append(":").Append("0").Append(this.seconds__4);
                    }
                    else
                    {
                        this.sb__0.Append(":").Append(this.seconds__4);
                    }
                    if (this.f__this.timeSoFar)
                    {
                        this.f__this.timeSoFar.text = this.sb__0.ToString();
                    }
                    // From 10 s down, every tick sets the warning sprite and yellow colour and
                    // replays the label animation.
                    if (InGameManager.secondsSoFar <= 10)
                    {
                        this.f__this.sprite_lunzi.spriteName = "hud_9";
                        this.f__this.timeSoFar.color = new Color(1f, 0.92156863f, 0.015686275f, 1f);
                        this.f__this.timeSoFar.animation.Play();
                    }
                    // The countdown sound starts only on the exact tick where 10 s remain, so it
                    // plays once.
                    if (InGameManager.secondsSoFar == 10 && SoundManager.soundOn)
                    {
                        GameObject.Find("soundCountDown").audio.Play();
                    }
                    if (InGameManager.secondsSoFar == 0)
                    {
                        GameObject.Find("soundCountDown").audio.Stop();
                        // At zero the sound stops and the countdown waits 1.5 s before hiding the
                        // countdown and blocking moves.
                        this.XXcurrent = new WaitForSeconds(1.5f);
                        this.XXPC = 5;
                        return true;
                    }
                    this.XXcurrent = null;
                    this.XXPC = 3;
                    return true;
                case 5:
                    this.f__this.Odbrojavanje.renderer.enabled = false;
                    InGameManager.potezDozvoljen = false;
                    return this.WaitForBoardAndFinish();
                case 6:
                    this.XXcurrent = null;
                    this.XXPC = 7;
                    return true;
                case 7:
                    return this.WaitForBoardAndFinish();
                default:
                    return false;
            }
            if (!this.f__this.firsClick)
            {
                this.XXcurrent = null;
                this.XXPC = 1;
                return true;
            }
            this.XXcurrent = null;
            this.XXPC = 3;
            return true;
        }

        /// <summary>
        /// Waits each frame until no gems are moving and potezDozvoljen is true again, then starts
        /// LoseClearSuper. Both level-type branches start the same coroutine. Because the previous
        /// step set potezDozvoljen to false, other code has to set it back before the level can
        /// end.
        /// </summary>
        private bool WaitForBoardAndFinish()
        {
            if ((InGameManager.brojLopticaKojeSeKrecu != null && InGameManager.brojLopticaKojeSeKrecu.Count > 0) || !InGameManager.potezDozvoljen)
            {
                this.XXcurrent = null;
                this.XXPC = 6;
                return true;
            }
            if (this.f__this.tipNivoa == GameTypes.Normal)
            {
                this.f__this.StartCoroutine(this.f__this.LoseClearSuper());
            }
            else
            {
                this.f__this.StartCoroutine(this.f__this.LoseClearSuper());
            }
            this.XXPC = -1;
            return false;
        }

        public void Dispose()
        {
            this.XXPC = -1;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Hides the loading screen. Each child holder of "LOADING" plays its hide animation once, in
    /// random order, 0.01 s apart, after a 1 s delay and before a closing 2 s wait.
    /// </summary>
    private sealed class LoadingAnimacijaIzlaz_c__Iterator15 : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal GameObject loading__0;
        internal List<int> nizKraj__1;
        internal int i__2;
        internal int i__3;
        internal int range__4;
        internal int val__5;
        internal int XXPC;
        internal object XXcurrent;
        public LoadingAnimacijaIzlaz_c__Iterator15()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        public bool MoveNext()
        {
            int state = this.XXPC;
            this.XXPC = -1;
            switch (state)
            {
                case 0:
                    if (SoundManager.soundOn)
                    {
                        GameObject.Find("soundLoadingOdlazi").audio.Play();
                    }
                    this.loading__0 = GameObject.Find("LOADING");
                    this.nizKraj__1 = new List<int>();
                    this.i__2 = 0;
                    while (this.i__2 < this.loading__0.transform.childCount)
                    {
                        // The holder names are 1-based, so the list holds 1 through childCount.
                        this.nizKraj__1.Add(this.i__2 + 1);
                        this.i__2++;
                    }
                    this.XXcurrent = new WaitForSeconds(1f);
                    this.XXPC = 1;
                    return true;
                case 1:
                    this.i__3 = 0;
                    break;
                case 2:
                    this.i__3++;
                    break;
                case 3:
                    this.XXPC = -1;
                    return false;
                default:
                    return false;
            }
            if (this.i__3 >= this.loading__0.transform.childCount)
            {
                this.XXcurrent = new WaitForSeconds(2f);
                this.XXPC = 3;
                return true;
            }
            // Picking and removing a random entry ensures every holder is used exactly once and
            // none repeats.
            this.range__4 = UnityEngine.Random.Range(0, this.nizKraj__1.Count);
            this.val__5 = this.nizKraj__1[this.range__4];
            this.nizKraj__1.RemoveAt(this.range__4);
            // The name "Holder kockica loading" plus the number must match the child objects. If
            // one is missing, FindChild returns null and this call throws.
            this.loading__0.transform.FindChild("Holder kockica loading" + this.val__5).GetComponentInChildren<Animation>().Play("Loading se sklanja");
            this.XXcurrent = new WaitForSeconds(0.01f);
            this.XXPC = 2;
            return true;
        }

        public void Dispose()
        {
            this.XXPC = -1;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Shows the loading screen with the holders in order, 0.04 s apart, and then loads the next
    /// scene. For example, 20 holders take 0.2 + 20 * 0.04 + 0.5 = 1.5 s.
    /// </summary>
    private sealed class LoadingAnimacijaPojavljivanje_c__Iterator16 : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal GameObject loading__0;
        internal int i__1;
        internal int x;
        internal int XXPC;
        internal object XXcurrent;
        internal int XXx;
        internal InGameManager f__this;

        public LoadingAnimacijaPojavljivanje_c__Iterator16()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        public bool MoveNext()
        {
            int state = this.XXPC;
            this.XXPC = -1;
            switch (state)
            {
                case 0:
                    if (SoundManager.soundOn)
                    {
                        GameObject.Find("soundLoading").audio.Play();
                    }
                    // The hide animation is stopped by name first so both animations don't drive
                    // the holders at once. Stopping by name only affects a coroutine that was
                    // started by name.
                    this.f__this.StopCoroutine("LoadingAnimacijaIzlaz");
                    this.loading__0 = GameObject.Find("LOADING");
                    // The camera is kept across the scene load so the loading screen stays visible
                    // during the switch.
                    UnityEngine.Object.DontDestroyOnLoad(this.f__this.m_Camera);
                    this.XXcurrent = new WaitForSeconds(0.2f);
                    this.XXPC = 1;
                    return true;
                case 1:
                    this.i__1 = 0;
                    break;
                case 2:
                    this.i__1++;
                    break;
                case 3:
                    // An x of 2 loads GameScene directly. Any other value goes through
                    // DoGameLoading.
                    if (this.x != 2)
                    {
                        this.f__this.DoGameLoading();
                    }
                    else
                    {
                        Application.LoadLevel("GameScene");
                    }
                    this.XXPC = -1;
                    return false;
                default:
                    return false;
            }
            if (this.i__1 >= this.loading__0.transform.childCount)
            {
                this.XXcurrent = new WaitForSeconds(0.5f);
                this.XXPC = 3;
                return true;
            }
            this.loading__0.transform.FindChild("Holder kockica loading" + (this.i__1 + 1)).GetComponentInChildren<Animation>().Play("Loading se pojavljuje2");
            this.XXcurrent = new WaitForSeconds(0.04f);
            this.XXPC = 2;
            return true;
        }

        public void Dispose()
        {
            this.XXPC = -1;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Turns one candy into a striped special after a short effect. The null checks cover a candy
    /// destroyed during the waits.
    /// </summary>
    private sealed class MarkCandy_c__Iterator18 : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal GemScript candy;
        internal int XXPC;
        internal object XXcurrent;
        internal GemScript XXcandy;
        internal InGameManager f_this;

        public MarkCandy_c__Iterator18()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        public bool MoveNext()
        {
            int state = this.XXPC;
            this.XXPC = -1;
            switch (state)
            {
                case 0:
                    // The lightning effect is switched off before the launch effect plays.
                    this.f_this.effectYadiannaShandian.gameObject.SetActive(false);
                    this.XXcurrent = new WaitForSeconds(0.05f);
                    this.XXPC = 1;
                    return true;
                case 1:
                    if (this.candy != null)
                    {
                        this.candy.ShootFinalCells();
                        this.f_this.effectYadiannaFashe.Play();
                        this.f_this.turnSoFar.animation.Play("animaScoreNor");
                    }
                    this.XXcurrent = new WaitForSeconds(1f);
                    this.XXPC = 2;
                    return true;
                case 2:
                    // Range with int bounds returns 0 to 99, so values 51 to 99 give horizontal
                    // (49%) and the rest give vertical (51%).
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        if (this.candy != null)
                        {
                            this.candy.switchToSpecialHorizontal();
                        }
                    }
                    else
                    {
                        if (this.candy != null)
                        {
                            this.candy.switchToSpecialVertical();
                        }
                    }
                    this.XXPC = -1;
                    break;
            }
            return false;
        }

        public void Dispose()
        {
            this.XXPC = -1;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Walks glavnaMatrica row by row and bursts 10 particles at each chameleon gem that is not
    /// marked for destroy. Each burst is spread over a frame, and the scan resumes where it
    /// stopped.
    /// </summary>
    private sealed class OznaciCharmeleon_c__Iterator1A : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal int ii__0;
        internal GemScript[,] s_14__1;
        internal int s_15__2;
        internal int s_16__3;
        internal int s_17__4;
        internal int s_18__5;
        internal GemScript gem__6;
        internal int XXPC;
        internal object XXcurrent;
        internal InGameManager f__this;


        public OznaciCharmeleon_c__Iterator1A()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        public bool MoveNext()
        {
            int state = this.XXPC;
            this.XXPC = -1;
            switch (state)
            {
                case 0:
                    this.ii__0 = 0;
                    this.s_14__1 = this.f__this.glavnaMatrica;
                    this.s_16__3 = this.s_14__1.GetLength(0);
                    this.s_18__5 = this.s_14__1.GetLength(1);
                    this.s_15__2 = 0;
                    // The column index is reset only when a row finishes, so resuming after a
                    // yield continues from the next cell.
                    this.s_17__4 = 0;
                    break;
                case 1:
                    // The emitter is moved in the previous step and emits after a frame, so each
                    // burst appears at its own gem.
                    this.f__this.bljesakKameleon.Emit(10);
                    this.XXcurrent = null;
                    this.XXPC = 2;
                    return true;
                case 2:
                    this.s_17__4++;
                    break;
                case 3:
                    this.XXPC = -1;
                    return false;
                default:
                    return false;
            }
            while (this.s_15__2 < this.s_16__3)
            {
                while (this.s_17__4 < this.s_18__5)
                {
                    this.gem__6 = this.s_14__1[this.s_15__2, this.s_17__4];
                    this.ii__0++;
                    if (this.gem__6 != null && !this.gem__6.markedForDestroy && this.gem__6.tipLoptice.gemType == GemTypeEnum.Chameleon)
                    {
                        UnityEngine.Debug.Log(111);
                        // The emitter is placed 2 units along negative forward from the gem,
                        // putting it in front of the tile.
                        this.f__this.bljesakKameleon.transform.position = this.gem__6.transform.position - Vector3.forward * 2f;
                        this.XXcurrent = null;
                        this.XXPC = 1;
                        return true;
                    }
                    this.s_17__4++;
                }
                this.s_15__2++;
                this.s_17__4 = 0;
            }
            // ii__0 counts every visited cell, which is the full width times height at the end.
            UnityEngine.Debug.Log(this.ii__0);
            // One last frame is yielded before finishing.
            this.XXcurrent = null;
            this.XXPC = 3;
            return true;
        }

        public void Dispose()
        {
            this.XXPC = -1;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
#if false
    private sealed partial class PomocnoAnimiranjeKrajaPobeda_c__Iterator19 : IDisposable, IEnumerator, IEnumerator<object>
    {
        internal int preostaliPotezi__0;
        internal int preostali2__1;
        internal bool anotherBreaker__2;
        internal GameObject iksPartikl__3;
        internal int randX__4;
        internal int randY__5;
        internal int randP;
        internal int i__6;
        internal int j__7;
        internal bool nothingFound__8;
        internal bool comboBraker__9;
        internal int i__10;
        internal int j__11;
        internal GemScript temp__12;
        internal int highcore__13;
        internal int XXPC;
        internal object XXcurrent;
        internal InGameManager f__this;
        internal int CanUseNum;
        internal List<Vector2> CanUsePos;
        public PomocnoAnimiranjeKrajaPobeda_c__Iterator19()
        {
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.XXcurrent;
            }
        }
    }
#endif
}
