/*
 * Runs the board's per-frame loop and the restart, next-level, loading and effect routines of
 * InGameManager. Update first handles input: Escape starts the skill coroutine, and mouse down,
 * drag and release are raycast to gem objects and either forwarded as messages or handled by the
 * active prop tool. It then steps the board through hole filling, chain searches, a move check and
 * end-of-turn evaluation. Each step runs only while the shared static list of moving gems is
 * empty, so one step's animations finish before the next begins. The flags proveriRupe,
 * proveriLance, proveriLanceSmall and checkForMoves choose the step, and other methods such as
 * specialSuperXiaochu set them. BEZI and CandyEff fly collected pieces to their targets and then
 * update collect counters or energy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
	private void Update()
	{
		// Escape returns at once, so on that frame the board steps, the stall counter and the
		// skill label below are skipped; while moves are locked it does nothing at all.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (!potezDozvoljen)
			{
				return;
			}
			base.StartCoroutine(this.UseProperSkill());
			return;
		}
		else
		{
			if (!this.waitForNext && Input.GetMouseButtonDown(0))
			{
				this.firsClick = true;
			}
			if (InGameManager.potezDozvoljen && !InGameManager.endOfGame)
			{
				// Idle hint timer: a value of 0 means "restart the clock", so the first allowed
				// frame after a click stamps the current time and parks idleStart at infinity.
				if (this.idle == 0f)
				{
					this.idle = Time.time;
					this.idleStart = float.PositiveInfinity;
				}
				else if (this.idle + this.idleTime < Time.time)
				{
					// The first hint comes idleTime seconds after the stamp, e.g. idleTime 5
					// stamped at 10 fires just after 15; idle then becomes infinity so this branch
					// stays off until a click resets it.
					this.CheckForRandomMove();
					this.idle = float.PositiveInfinity;
					this.idleStart = Time.time;
				}
				else if (this.idleStart + this.idleStartTime < Time.time)
				{
					// Later hints repeat every idleStartTime seconds; idleStart stays at infinity
					// until the first hint, which keeps this branch off before then.
					this.CheckForRandomMove();
					this.idle = float.PositiveInfinity;
					this.idleStart = Time.time;
				}
			}
			if (Input.GetMouseButtonDown(0))
			{
				// clickedOn is kept for the release and drag branches, but MouseDownClick is sent
				// only in plain play: no prop tool, no skill state, not shuffling or restarting.
				this.clickedOn = this.RaycastFunct(Input.mousePosition);
				if (this.clickedOn != null && this.m_PropToolsState == PropToolsEnum.None && this.CurProperState == -1 && !this.shuffling && !this.restarting && this.clickedOn.name == "Loptica(Clone)")
				{
					this.clickedOn.SendMessage("MouseDownClick");
				}
				// Zeroing idle makes the timer above restart from the next allowed frame.
				this.idle = 0f;
				// (-1,-1) is the "no hint gem" marker; hinted gems that still exist and are not
				// marked for destroy get their tip animation stopped.
				if (this.animirana1 != Vector2.one * -1f)
				{
					if (this.glavnaMatrica[(int)this.animirana1.x, (int)this.animirana1.y] != null && !this.glavnaMatrica[(int)this.animirana1.x, (int)this.animirana1.y].markedForDestroy)
					{
						this.glavnaMatrica[(int)this.animirana1.x, (int)this.animirana1.y].StopAnimTip();
					}
					this.animirana1 = Vector2.one * -1f;
				}
				if (this.animirana2 != Vector2.one * -1f)
				{
					if (this.glavnaMatrica[(int)this.animirana2.x, (int)this.animirana2.y] != null && !this.glavnaMatrica[(int)this.animirana2.x, (int)this.animirana2.y].markedForDestroy)
					{
						this.glavnaMatrica[(int)this.animirana2.x, (int)this.animirana2.y].StopAnimTip();
					}
					this.animirana2 = Vector2.one * -1f;
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				GameObject gameObject = this.RaycastFunct(Input.mousePosition);
				if (gameObject != null && !this.shuffling && !this.restarting)
				{
					if (gameObject.name == "Loptica(Clone)")
					{
						if (this.clickedOn != null && this.clickedOn.name == "Loptica(Clone)")
						{
							GemScript component = this.clickedOn.GetComponent<GemScript>();
							// Swap tools act only when release and press hit the same gem;
							// m_PropPlan 0 means the first pick (sent true) and 1 the second (sent
							// false).
							if ((this.m_PropToolsState == PropToolsEnum.SwapBorder || this.m_PropToolsState == PropToolsEnum.SwapSoFar) && this.clickedOn == gameObject)
							{
								if (this.m_PropPlan == 0)
								{
									if (this.HaveTeachGem)
									{
										// clickedOn is replaced by the gem at cell (4,5), but
										// component still belongs to the pressed gem, so the pick
										// only proceeds when the pressed gem sits at (4,5) and is
										// a teach gem.
										this.clickedOn = this.glavnaMatrica[4, 5].gameObject;
										if (component.polozajUmatrici.x == 4f && component.polozajUmatrici.y == 5f && component.m_IsTeach)
										{
											this.HaveTeachGem = false;
											this.clickedOn.SendMessage("MousePropDownClick", true);
											this.m_PropPlan = 1;
											this.CloseTeach(null);
											// The tutorial highlight objects are looked up by name
											// and destroyed once the guided pick is made.
											GameObject gameObject2 = GameObject.Find("baiquan_xuanzhuan_xunhuan");
											GameObject gameObject3 = GameObject.Find("tubiao_biankuang");
											UnityEngine.Object.Destroy(gameObject2);
											UnityEngine.Object.Destroy(gameObject3);
										}
									}
									else
									{
										this.clickedOn.SendMessage("MousePropDownClick", true);
										this.m_PropPlan = 1;
									}
								}
								else if (this.HaveTeachGem)
								{
									// Second guided pick uses cell (6,5) with the same pressed-gem
									// check.
									this.clickedOn = this.glavnaMatrica[6, 5].gameObject;
									if (component.polozajUmatrici.x == 6f && component.polozajUmatrici.y == 5f && component.m_IsTeach)
									{
										this.HaveTeachGem = false;
										this.clickedOn.SendMessage("MousePropDownClick", false);
										// After the second pick the tool bar, map tint and
										// selection icon go back to their normal look.
										this.ShowBackEff(false);
										this.toolBar.animation.Play("itemChange02");
										this.sprite_ditu.color = new Color(1f, 1f, 1f, 1f);
										this.tubiao_xuanzhong.gameObject.SetActive(false);
										this.CloseTeach(null);
										GameObject gameObject4 = GameObject.Find("baiquan_xuanzhuan_xunhuan");
										GameObject gameObject5 = GameObject.Find("tubiao_biankuang");
										UnityEngine.Object.Destroy(gameObject4);
										UnityEngine.Object.Destroy(gameObject5);
									}
								}
								else
								{
									this.clickedOn.SendMessage("MousePropDownClick", false);
									this.ShowBackEff(false);
									this.toolBar.animation.Play("itemChange02");
									this.sprite_ditu.color = new Color(1f, 1f, 1f, 1f);
									this.tubiao_xuanzhong.gameObject.SetActive(false);
								}
							}
							else
							{
								this.clickedOn.SendMessage("MouseUpClick");
								// KillOne needs moves to be allowed; during a tutorial only the
								// teach gem is accepted, and the grid position is handed to the
								// kill coroutine.
								if (InGameManager.potezDozvoljen && this.m_PropToolsState == PropToolsEnum.KillOne && this.clickedOn == gameObject && (!this.tutorijalActive || (this.tutorijalActive && component.m_IsTeach)))
								{
									if (this.HaveTeachGem)
									{
										this.HaveTeachGem = false;
										this.CloseTeach(null);
									}
									base.StartCoroutine(this.DoButtonKillOneing(component.polozajUmatrici));
								}
								else if (this.m_PropToolsState == PropToolsEnum.Switch && this.clickedOn == gameObject)
								{
									// With a gem already selected, a second tap cancels the switch
									// tool. Otherwise only plain gems can be picked.
									if (this.PropSelectGem != new Vector2(-1f, -1f))
									{
										this.ShowBackEff(false);
										this.PropSwitch.SetActive(false);
										this.m_PropToolsState = PropToolsEnum.None;
										this.toolBar.animation.Play("itemChange02");
										this.sprite_ditu.color = new Color(1f, 1f, 1f, 1f);
										this.tubiao_xuanzhong.gameObject.SetActive(false);
										this.BackEmpty.SetActive(false);
									}
									else if (component.tipLoptice.GemType == GemTypeEnum.Normal)
									{
										if (this.HaveTeachGem)
										{
											this.HaveTeachGem = false;
										}
										// Storing a real position replaces the (-1,-1) marker, so
										// the next tap on a gem takes the cancel branch above.
										this.PropSelectGem = component.polozajUmatrici;
										this.DoPropSwitchTo(string.Empty);
									}
								}
							}
						}
					}
					else if (this.clickedOn != null && this.clickedOn.name == "Loptica(Clone)")
					{
						// Release over a non-gem object still ends the press on the gem first
						// touched.
						this.clickedOn.SendMessage("MouseUpClick");
					}
				}
				// This ends the press on the pressed gem whether or not the release landed on a
				// gem.
				if (this.clickedOn != null && this.clickedOn.name == "Loptica(Clone)" && !this.shuffling && !this.restarting)
				{
					this.clickedOn.SendMessage("MouseUpClick");
				}
			}
			else if (Input.GetMouseButton(0) && this.clickedOn != null && this.m_PropToolsState == PropToolsEnum.None && this.CurProperState == -1 && !this.shuffling && !this.restarting && this.clickedOn.name == "Loptica(Clone)")
			{
				// Drag handling in plain play: each held frame raycasts under the pointer.
				GameObject gameObject6 = this.RaycastFunct(Input.mousePosition);
				if (gameObject6 != null)
				{
					if (gameObject6.name == "Loptica(Clone)")
					{
						// Both names are "Loptica(Clone)" here, so this reduces to "pointer is
						// over a different gem", which is then told MouseEnterClick.
						if (gameObject6.name == this.clickedOn.name && gameObject6 != this.clickedOn && (this.m_PropToolsState == PropToolsEnum.None || this.m_PropToolsState == PropToolsEnum.SwapBorder))
						{
							gameObject6.SendMessage("MouseEnterClick");
						}
					}
					else
					{
						// Dragging off the gems, onto another object or empty space, ends the
						// press.
						this.clickedOn.SendMessage("MouseUpClick");
					}
				}
				else
				{
					this.clickedOn.SendMessage("MouseUpClick");
				}
			}
		}
		// Keeps the colour count in 1..8 and the chain length at least 3, e.g. 0 or 9 colours
		// becomes 6 and a chain length of 2 becomes 3.
		if (this.brojRazlBoja > 8 || this.brojRazlBoja < 1)
		{
			this.brojRazlBoja = 6;
		}
		if (this.potrebanBrZaLanac < 3)
		{
			this.potrebanBrZaLanac = 3;
		}
		// The counter rises by one per frame up to 10; from then on each frame takes the else
		// branch and calls CheckNullBrojLopticaKo.
		if (this.CheckNullNum < 10)
		{
			this.CheckNullNum++;
		}
		else
		{
			this.CheckNullBrojLopticaKo();
		}
		// Hole filling: with killBomb set it searches bombs instead of refilling the board.
		if (InGameManager.brojLopticaKojeSeKrecu != null && InGameManager.brojLopticaKojeSeKrecu.Count == 0 && this.proveriRupe)
		{
			if (InGameManager.killBomb)
			{
				this.NadjiBombe();
			}
			else
			{
				this.PopuniTablu2();
			}
		}
		if (InGameManager.brojLopticaKojeSeKrecu != null && InGameManager.brojLopticaKojeSeKrecu.Count == 0 && this.proveriLance)
		{
			this.PronadjiLance();
		}
		if (InGameManager.brojLopticaKojeSeKrecu != null && InGameManager.brojLopticaKojeSeKrecu.Count == 0 && this.proveriLanceSmall)
		{
			this.PronadjiLanceSmall(this.objectToCheck1, this.objectToCheck2);
		}
		// The move check runs only when no fill or chain search is pending.
		if (InGameManager.brojLopticaKojeSeKrecu != null && InGameManager.brojLopticaKojeSeKrecu.Count == 0 && !this.proveriLanceSmall && !this.proveriRupe && !this.proveriLance && this.checkForMoves)
		{
			this.checkForAvaiableMoves();
		}
		// Turn settle: no gems moving and nothing pending.
		if (InGameManager.brojLopticaKojeSeKrecu != null && InGameManager.brojLopticaKojeSeKrecu.Count == 0 && !this.proveriLanceSmall && !this.proveriRupe && !this.proveriLance && !this.checkForMoves)
		{
			// Active bombs are handled once per settle: killBomb is raised and the bomb search
			// started; the guard stops repeated starts while it stays set.
			if (this.aktivneBombe != 0)
			{
				if (!InGameManager.killBomb)
				{
					InGameManager.killBomb = true;
					this.NadjiBombe();
				}
			}
			else
			{
				if (!InGameManager.endOfGame)
				{
					if (!InGameManager.paused)
					{
						// End checks run in order and the first match wins: activity win, score
						// cap reached, bring-down count used up, then turns run out.
						if (InGameManager.IsActivity && !this.restarting && this.tipNivoa == GameTypes.ActivityStepByStep && this.GetUseGemCount(GemTypeEnum.None) == 0 && !this.tutorijalActive)
						{
							this.AnimiranjeKrajaPobeda();
						}
						else if (InGameManager.score >= this.levelScoreCap && this.tipNivoa == GameTypes.PointsTurns && !this.tutorijalActive)
						{
							base.StartCoroutine(this.LoseClearSuper());
						}
						else if (this.bringDownNumber <= 0 && this.tipNivoa == GameTypes.BringDownTurns && !this.restarting && !this.tutorijalActive)
						{
							base.StartCoroutine(this.LoseClearSuper());
						}
						else if (InGameManager.movesSoFar == 0 && this.IsTurnMission() && InGameManager.potezDozvoljen && InGameManager.brojLopticaKojeSeKrecu.Count == 0 && !InGameManager.endOfGame && !this.tutorijalActive)
						{
							base.StartCoroutine(this.LoseClearSuper());
						}
						else
						{
							// EndOfMoveRocket is raised once per settle; rocketEndMove guards it
							// until something else clears the flag.
							if (InGameManager.EndOfMoveRocket != null && !this.rocketEndMove)
							{
								InGameManager.EndOfMoveRocket(null, null);
							}
							if (!this.rocketEndMove)
							{
								this.rocketEndMove = true;
								// With a rocket rate, moves stay locked and chain and move checks
								// are cleared while EndOfmoveRocket runs 0.3 s later; otherwise
								// moves unlock now.
								if (this.rocketRate != 0f)
								{
									base.Invoke("EndOfmoveRocket", 0.3f);
									this.checkForMoves = false;
									this.proveriLance = false;
									InGameManager.readyToFall = false;
								}
								else
								{
									InGameManager.potezDozvoljen = true;
								}
							}
							else
							{
								InGameManager.potezDozvoljen = true;
							}
						}
						if (!InGameManager.endOfGame)
						{
							// Each positive bonus replaces, not adds to, the amount taken off, so
							// the last one wins: pointsInTurn 2500, bringdown 300, jelly 600 gives
							// 1900.
							int num = this.pointsInTurn;
							if (this.bringdownpoints > 0)
							{
								num = this.pointsInTurn - this.bringdownpoints;
							}
							if (this.jellypoints > 0)
							{
								num = this.pointsInTurn - this.jellypoints;
							}
							if (this.killbombpoints > 0)
							{
								num = this.pointsInTurn - this.killbombpoints;
							}
							// Thresholds are strict: above 2000 and above 1000 both show
							// comboSprites[2] with different sounds, and above 500 shows
							// comboSprites[0]; 500 itself shows nothing.
							if (num > 2000)
							{
								if (SoundManager.soundOn)
								{
									this.soundTerrific.PlayOneShot(this.soundTerrific.clip);
								}
								if (!InGameManager.IsActivity)
								{
									this.comboSpriteRenderer.sprite = this.comboSprites[2];
									this.comboAnimator.Play("animaSlogan");
								}
							}
							else if (num > 1000)
							{
								if (SoundManager.soundOn)
								{
									this.soundExcellent.PlayOneShot(this.soundExcellent.clip);
								}
								if (!InGameManager.IsActivity)
								{
									this.comboSpriteRenderer.sprite = this.comboSprites[2];
									this.comboAnimator.Play("animaSlogan");
								}
							}
							else if (num > 500)
							{
								if (SoundManager.soundOn)
								{
									this.soundSweet.PlayOneShot(this.soundSweet.clip);
								}
								if (!InGameManager.IsActivity)
								{
									this.comboSpriteRenderer.sprite = this.comboSprites[0];
									this.comboAnimator.Play("animaSlogan");
								}
							}
						}
					}
					// Per-turn multiplier and bonus tallies are cleared only while the game is not
					// over.
					this.comboMultiplier = 1;
					this.bringdownpoints = 0;
					this.jellypoints = 0;
					this.killbombpoints = 0;
				}
				// Rescans the grid while contagious gems were seen; break leaves only the inner
				// loop, and the outer loop keeps going with the flag already true.
				if (this.foundContagious)
				{
					this.foundContagious = false;
					for (int i = 0; i < this.brojKolona; i++)
					{
						for (int j = 0; j < this.brojVrsta; j++)
						{
							if (this.glavnaMatrica[i, j] != null && !this.glavnaMatrica[i, j].markedForDestroy)
							{
								if (this.glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Contagious || this.glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.FrozenContagious)
								{
									this.foundContagious = true;
									break;
								}
							}
						}
					}
				}
				// onlyOnce limits InicirajNovu to a single call while contagious gems survive a
				// turn without one being destroyed.
				if (!this.destroyedContagious && this.foundContagious && !this.onlyOnce)
				{
					this.onlyOnce = true;
					this.InicirajNovu();
				}
				this.pointsInTurn = 0;
			}
		}
		// Stall detection: reapeat counts frames with an unchanged moving count, e.g. 4 gems for
		// 90 frames in a row calls CheckLopticeKojeSeKrecu; reaching exactly 90 fires once per
		// stall.
		if (InGameManager.brojLopticaKojeSeKrecu != null && InGameManager.brojLopticaKojeSeKrecu.Count != 0)
		{
			if (!this.shuffling)
			{
				if (this.previousLoptice == 0f)
				{
					this.previousLoptice = (float)InGameManager.brojLopticaKojeSeKrecu.Count;
					this.reapeat = 0f;
				}
				if (this.previousLoptice == (float)InGameManager.brojLopticaKojeSeKrecu.Count)
				{
					this.reapeat += 1f;
				}
				else
				{
					this.reapeat = 0f;
					this.previousLoptice = (float)InGameManager.brojLopticaKojeSeKrecu.Count;
				}
				if (this.reapeat == 90f)
				{
					this.CheckLopticeKojeSeKrecu();
				}
			}
		}
		else
		{
			// The list is created lazily, and both counters fall to 0, which marks "no baseline"
			// for the next move.
			if (InGameManager.brojLopticaKojeSeKrecu == null)
			{
				InGameManager.brojLopticaKojeSeKrecu = new List<GemScript>();
			}
			this.reapeat = (this.previousLoptice = (float)InGameManager.brojLopticaKojeSeKrecu.Count);
		}
		// The skill label is rebuilt each frame by putting current energy in place of "#" and the
		// energy count in place of "$".
		this.label_skillcount.text = LanguageManager.skillcount.Replace("#", elSingleton<Player>.Instance.m_Energy.ToString()).Replace("$", elSingleton<Player>.Instance.m_EnergyCount.ToString());
	}

	private void DoButtonXuanyao(GameObject obj)
	{
	}

	public void DoButtonRestart()
	{
		// Restart is accepted only after the end animation or while paused.
		if (!this.animiranjeDoKraja && !InGameManager.paused)
		{
			return;
		}
		this.dlgWin.Show(false);
		this.dlgLose.Show(false);
		this.firsClick = false;
		LevelSelectionScript.onPauseExit = false;
		// Each restart plays one of two fight sounds at random, 50/50.
		int num = UnityEngine.Random.Range(0, 100);
		if (num >= 50)
		{
			this.soundFight.audio.Play();
		}
		else
		{
			this.soundFight2.audio.Play();
		}
		// After a win a life is spent outside activities, and a restart that is already running is
		// not started again.
		if (this.win)
		{
			if (!InGameManager.IsActivity)
			{
				GameObject.Find("LifeManager").SendMessage("ReduceLife");
			}
			if (!this.restarting)
			{
				base.StartCoroutine("RestartBoard");
			}
		}
		else if (!InGameManager.endOfGame && elSingleton<Player>.Instance.GetTili() > 0u || InGameManager.IsActivity)
		{
			// && binds tighter than ||, so this branch runs when the game is not over and stamina
			// remains, or in any activity; it unpauses, unlocks moves and closes the stop dialog.
			if (!this.restarting)
			{
				if (!InGameManager.IsActivity)
				{
					GameObject.Find("LifeManager").SendMessage("ReduceLife");
				}
				InGameManager.paused = false;
				LevelSelectionScript.onPauseExit = false;
				InGameManager.potezDozvoljen = true;
				this.m_DlgStop.Show(false);
				base.StartCoroutine("RestartBoard");
			}
		}
		else if (elSingleton<Player>.Instance.GetTili() > 0u || InGameManager.IsActivity)
		{
			// Reached when the game is over but stamina remains; besides restarting, it resumes
			// game music and runs MoveMalog after 0.6 s.
			if (!this.restarting)
			{
				if (!InGameManager.IsActivity)
				{
					GameObject.Find("LifeManager").SendMessage("ReduceLife");
				}
				InGameManager.paused = false;
				LevelSelectionScript.onPauseExit = false;
				InGameManager.potezDozvoljen = true;
				this.m_DlgStop.Show(false);
				base.StartCoroutine("RestartBoard");
			}
			if (SoundManager.musicOn)
			{
				GameObject.Find("musicGame" + InGameManager.whatMusic).audio.Play();
			}
			base.Invoke("MoveMalog", 0.6f);
		}
		else if (InGameManager.endOfGame)
		{
			// With no stamina, both remaining cases show the same dialog, whose callback NoTili
			// opens the stamina screen.
			this.dlgBox.Show(true, LanguageManager.lacktiliText, new EventHandler(this.NoTili), null, true, false, 0);
		}
		else
		{
			this.dlgBox.Show(true, LanguageManager.lacktiliText, new EventHandler(this.NoTili), null, true, false, 0);
		}
	}

	private void NoTili(object sender, EventArgs d)
	{
		this.ShowTili();
	}

	public void DoButtonNext(GameObject obj)
	{
		// Moves are locked and pause cleared before the loading animation, with 1 passed to it.
		this.Exit = true;
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		InGameManager.startStars = -1;
		InGameManager.paused = false;
		InGameManager.potezDozvoljen = false;
		InGameManager.NeedNextLevel = InGameManager.LoadLevel + 1;
		// Clamps the next level to LevelCount, e.g. LoadLevel = LevelCount - 1 gives LevelCount
		// either way, while larger values are cut down to it.
		if (InGameManager.NeedNextLevel >= elSingleton<DataBaseManager>.Instance.LevelCount)
		{
			InGameManager.NeedNextLevel = elSingleton<DataBaseManager>.Instance.LevelCount;
		}
		base.StartCoroutine("LoadingAnimacijaPojavljivanje", 1);
	}

	/// <summary>
	/// Flies a candy copy from the gem's spot to local (40,-100,0) under the gem holder; energy is
	/// added only after the flight plus 0.2 s.
	/// </summary>
	public IEnumerator CandyEff(GemScript gem)
	{
		GameObject candyObject = UnityEngine.Object.Instantiate(this.CandyCell) as GameObject;
		candyObject.transform.parent = this.lopticeHolder;
		candyObject.transform.localPosition = gem.transform.localPosition;
		candyObject.transform.localScale = new Vector3(1f, 1f, 1f);
		candyObject.transform.localRotation = Quaternion.identity;
		TweenPosition candyTween = candyObject.GetComponent<TweenPosition>();
		candyTween.from.x = candyObject.transform.localPosition.x;
		candyTween.from.y = candyObject.transform.localPosition.y;
		candyTween.from.z = candyObject.transform.localPosition.z;
		candyTween.to.x = 40f;
		candyTween.to.y = -100f;
		candyTween.to.z = 0f;
		candyTween.Play();
		// Polls until the tween component is no longer enabled.
		while (candyTween.enabled)
		{
			yield return new WaitForSeconds(0.001f);
		}
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(candyObject);
		elSingleton<Player>.Instance.AddEnergy();
	}

	/// <summary>
	/// Type 1 tweens the piece to m_position and sets the count from bringDownNumber; any other
	/// type bursts it to a random nearby point, flies it to m_position, and updates collect counts
	/// or the rocket counter.
	/// </summary>
	private IEnumerator BEZI(Transform anim, Vector3 m_position, int _colloct, int _type)
	{
		Vector3 pozicija;
		if (_type != 1)
		{
			// anim is checked after every yield because the piece can be destroyed while the
			// coroutine waits.
			if (!anim)
			{
				yield break;
			}
			anim.localScale = Vector3.one;
			if (anim.name == "JellyBEZI")
			{
				anim.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
			// Integer Random.Range excludes its upper bound, so x shifts by -34..35 and y by
			// -34..0, plus brojLRSym on both; e.g. x 100 with a roll of -20 and brojLRSym 0 gives
			// 120.
			pozicija = new Vector3(anim.localPosition.x - UnityEngine.Random.Range(-35, 35) + this.brojLRSym, anim.localPosition.y - UnityEngine.Random.Range(0, 35) + this.brojLRSym, -30f);
			if (this.tipNivoa == GameTypes.ActivityRocket)
			{
				this.eff_xichenqi.particleSystem.Play();
			}
			if (!InGameManager.IsEveryDay)
			{
				this.eff_xishouguangci.Play();
				this.eff_zhongjianliang.Play();
				this.eff_xishouguangquan.Play();
			}
			yield return null;
			if (!anim)
			{
				yield break;
			}
			// The burst moves at 2000 units/s, and the flight to m_position below at 1000 units/s;
			// MoveTowards lands exactly on the target, so the equality test ends the loop.
			while (pozicija != anim.localPosition)
			{
				anim.localPosition = Vector3.MoveTowards(anim.localPosition, pozicija, 2000f * Time.deltaTime);
				yield return new WaitForEndOfFrame();
				if (!anim)
				{
					yield break;
				}
			}
			yield return null;
			if (!anim)
			{
				yield break;
			}
			pozicija = m_position;
			yield return null;
			if (!anim)
			{
				yield break;
			}
			while (pozicija != anim.localPosition)
			{
				anim.localPosition = Vector3.MoveTowards(anim.localPosition, pozicija, 1000f * Time.deltaTime);
				yield return new WaitForEndOfFrame();
				if (!anim)
				{
					yield break;
				}
			}
			if (this.tipNivoa == GameTypes.ActivityRocket)
			{
				this.eff_xichenqi.particleSystem.Stop();
			}
			// DodajUTeglu runs 1.35 s later while the jar animations play now.
			this.Invoke("DodajUTeglu", 1.35f);
			this.collectCandy[_colloct].GetCollect().animation.Play("guanzi_qi");
			this.obj_Collect.transform.FindChild("obj_guanzi").animation.Play();
			if (this.tipNivoa != GameTypes.ActivityRocket)
			{
				if (this.collectCandy[_colloct].GetCollectType() != CollectTypeEnum.Jelly)
				{
					// Non-jelly targets drop by one only while above zero; the total reaching zero
					// outside a time mission stops the countdown and ends the level through
					// LoseClearSuper.
					if (this.collectCandy[_colloct].GetNum() > 0)
					{
						this.collectCandy[_colloct].SetNum(this.collectCandy[_colloct].GetNum() - 1, false);
						this.totalSoFar--;
						if (this.totalSoFar <= 0 && !InGameManager.endOfGame && !this.IsTimeMission())
						{
							this.StopCoroutine("gameCountDown");
							this.Odbrojavanje.renderer.enabled = false;
							this.StartCoroutine(this.LoseClearSuper());
						}
					}
					if (this.collectCandy[_colloct].GetNum() <= 0)
					{
						this.collectCandy[_colloct].SetFinish(true);
					}
				}
				else
				{
					// Jelly targets take the current totalJelly instead of counting down.
					this.collectCandy[_colloct].SetNum(this.totalJelly, false);
				}
			}
			else
			{
				// The mood animation is chosen from the count before this increment: 30..99 gives
				// emo2 and 100 or more gives emo1.
				if (this.ActivityRocketXiaochu >= 100)
				{
					this.emo_act.loop = true;
					this.emo_act.AnimationName = "emo1";
					this.emo_act.Reset();
				}
				else if (this.ActivityRocketXiaochu >= 30)
				{
					this.emo_act.loop = true;
					this.emo_act.AnimationName = "emo2";
					this.emo_act.Reset();
				}
				GameObject gameObject = GameObject.Find("Sprite_emoshu");
				gameObject.animation.Play();
				this.ActivityRocketXiaochu++;
				this.label_emoShuliang.text = this.ActivityRocketXiaochu.ToString();
			}
			yield return null;
			if (!anim)
			{
				yield break;
			}
		}
		else
		{
			anim.localScale = Vector3.one;
			pozicija = m_position;
			TweenPosition temp = anim.GetComponent<TweenPosition>();
			temp.from.x = anim.localPosition.x;
			temp.from.y = anim.localPosition.y;
			temp.to.x = pozicija.x;
			temp.to.y = pozicija.y;
			// Range(15,21) yields 15..20, so the tween lasts 1.5 to 2.0 s.
			temp.duration = (float)UnityEngine.Random.Range(15, 21) * 0.1f;
			temp.enabled = true;
			yield return null;
			while (temp.enabled)
			{
				yield return null;
			}
			this.Invoke("DodajUTeglu", 1.35f);
			this.collectCandy[_colloct].GetCollect().animation.Play("guanzi_qi");
			this.obj_Collect.transform.FindChild("obj_guanzi").animation.Play();
			// The count here mirrors bringDownNumber, and totalSoFar still drops by one.
			this.collectCandy[_colloct].SetNum(this.bringDownNumber, false);
			this.totalSoFar--;
			if (this.collectCandy[_colloct].GetNum() <= 0)
			{
				this.collectCandy[_colloct].SetFinish(true);
			}
			yield return null;
		}
		while (anim.localScale == Vector3.zero)
		{
			anim.localScale -= Vector3.one * 0.1f;
			yield return new WaitForEndOfFrame();
			if (!anim)
			{
				yield break;
			}
		}
		UnityEngine.Object.Destroy(anim.gameObject);
	}

	public void DoGameLoading()
	{
		// Without a loading dialog the map scene loads directly; otherwise the dialog runs the
		// game-to-map loading.
		if (!this.m_dlgLoading)
		{
			Application.LoadLevel("Mapscena");
			return;
		}
		this.dlgWin.Show(false);
		this.dlgLose.Show(false);
		this.m_dlgLoading.SetActive(true);
		elSingleton<Player>.Instance.LoadingState = LoadingEnum.GameToMap;
		GameObject gameObject = this.m_dlgLoading.transform.Find("panel_loading_mask").gameObject;
		gameObject.GetComponent<dlgLoading>().DoLoading();
		// The horoscope is requested only when none is held yet.
		if (GameManager.instance.m_Horoscope == null)
		{
			GameManager.instance.Horoscope(elSingleton<Player>.Instance.GetConstell(), "today");
		}
	}

	public bool CanRestart()
	{
		// Outside activities restart is always allowed; inside them only step-by-step levels allow
		// it.
		return !InGameManager.IsActivity || this.tipNivoa == GameTypes.ActivityStepByStep;
	}

	public void CameraShake(string name)
	{
		// A shake is skipped, not queued, while another camera animation plays.
		if (!this.animaCamera.isPlaying)
		{
			this.animaCamera.Play(name);
		}
	}

	private IEnumerator specialSuperXiaochu(GemScript script3, int num7)
	{
		this.effect_superStep1.Play();
		this.CameraShake("cameraShake02");
		this.effect_superStep2.Play();
		// NoMultiple types score their base value; others score 2.5 times it, e.g. 40 becomes 100.
		if (this.NoMultiple(script3.tipLoptice.GemType))
		{
			this.AddPoints(script3.polozajUmatrici, script3.pointValue, script3.tipLoptice.VratiBoju(), false, false, true);
		}
		else
		{
			this.AddPoints(script3.polozajUmatrici, script3.pointValue * 2.5f, script3.tipLoptice.VratiBoju(), false, false, false);
		}
		// The gem is flagged with its chain index and as a successful, checked chain member, then
		// added to the moving list.
		script3.krecemSe = true;
		script3.ubijaCrna = true;
		script3.redniBrojUlancu = num7;
		script3.lanacUspesan = true;
		script3.vecProverena = true;
		InGameManager.brojLopticaKojeSeKrecu.Add(script3);
		// Setting proveriRupe makes Update fill holes once the moving list is empty again.
		this.proveriRupe = true;
		yield return null;
	}
}
