/*
 * Runs buff, contagion, bomb, neighbour and snow-activity effects on a board stored in
 * glavnaMatrica, indexed [column, row] and sized brojKolona by brojVrsta. UseBuff launches one
 * BuffMove coroutine per owned buff. Each flies a temporary cell to a target, then either adds
 * moves or seconds or recolours a random Normal gem, and UseBuff finally shows the target and
 * calls NeedDoTeach. InicirajNovu spreads a Contagious gem into one neighbour, NotifyNeighbours
 * handles the four neighbours of a cleared cell, and NadjiBombe arms bombs whose counter reached
 * zero. FallSnowSlide advances the snow activity: it may end the game, escalate, shift the board,
 * fill a new row 0 and raise the flags the board loop reads. The remaining members choose combo
 * sounds, place row or column flashes, and set or remove a TakeLife config key on pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
		/// <summary>
		/// Coroutine that first checks all 32 buff slots for a positive count and, only if one
		/// exists, waits 2s and launches the flying cells; the target animation and NeedDoTeach run
		/// in both cases.
		/// </summary>
		private IEnumerator UseBuff ()
		{
				// Both are set before the first yield, so they apply on the frame the coroutine
				// starts.
				HaveTeachGem = true;
				BackEmpty.SetActive (true);
				bool HaveBuff = false;
				// The inner loop only sets HaveBuff when GetBuffItemCount(index) is above zero;
				// counts of 0 or less leave it false.
				for (int index = 0; index < 32; index++) {
						for (int j = 0; j < elSingleton<Player>.Instance.GetBuffItemCount (index); j++) {
								HaveBuff = true;
						}
				}
				if (HaveBuff) {
						yield return new WaitForSeconds (2f);

						// Each unit of a count gets its own cell, so slot 13 with count 3 starts
						// three BuffMove coroutines 0.3s apart. Slots 7 and 8 stop after one
						// launch because BuffMove adds their whole count at once.
						for (int index = 0; index < 32; index++) {
								for (int j = 0; j < elSingleton<Player>.Instance.GetBuffItemCount (index); j++) {
										StartCoroutine (BuffMove (index));
										yield return new WaitForSeconds (0.3f);
										if (index == 8 || index == 7)
												break;
								}				
						}

						// BuffMove coroutines run on their own, so this pause does not wait for
						// them to land.
						yield return new WaitForSeconds (1f);
				}
				target.SetActive (true);
				target.animation.Play ("target");
				NeedDoTeach ();
		}

		/// <summary>
		/// Builds a temporary cell showing the buff's icon, picks a destination by BuffId, waits
		/// 1s, flies it there, destroys it and applies the effect. Ids 7 and 8 fly to
		/// position_bushu, ids 12 to 16 to a random Normal gem, and any other id flies to
		/// Vector3.zero and applies nothing.
		/// </summary>
		private IEnumerator BuffMove (int BuffId)
		{
				Vector3 TargetPos = Vector3.zero;
				GemScript scriptLoptice = ((GameObject)Instantiate (lopticaObjekat)).GetComponent<GemScript> ();
				scriptLoptice.transform.parent = lopticeHolder;
				// The attached child is reset to unit scale and zero local position so it sits
				// centred on the cell.
				GameObject tishi = (GameObject)Instantiate ((GameObject)Resources.Load ("GamePrefab/jiabushu_tishi"));
				tishi.transform.parent = scriptLoptice.transform;
				tishi.transform.localScale = Vector3.one;
				tishi.transform.localPosition = Vector3.zero;
				// Both grid positions are (4,4) and krecemSe is false, so the cell does not start
				// moving on its own.
				scriptLoptice.polozajUmatrici = new Vector2 (4, 4);
				scriptLoptice.targetPolozajUmatrici = new Vector2 (4, 4);
				scriptLoptice.krecemSe = false;
				scriptLoptice.brzinaKretanja = brzinaPada;
				scriptLoptice.smerKretanja = new Vector2 (0, -1);
				scriptLoptice.Path = null;
				scriptLoptice.name = "BuffCell";
				scriptLoptice.sprtRenderer [1].spriteName = elSingleton<Player>.Instance.GetItemIcon (BuffId);

				scriptLoptice.ReSetPosAndScale (0);

				// The z of -10 is written after ReSetPosAndScale, so it replaces whatever z that
				// call left.
				scriptLoptice.transform.localPosition = new Vector3 (scriptLoptice.transform.localPosition.x, scriptLoptice.transform.localPosition.y, -10f);
				UISprite panel = scriptLoptice.sprtRenderer [0];
				panel.depth = 31;


				int column = 0;
				int row = 0;
				if (BuffId == 8 || BuffId == 7) {
						// Found by name on every call, so the scene must hold an object named
						// position_bushu whenever slot 7 or 8 flies.
						TargetPos = GameObject.Find ("position_bushu").transform.localPosition;
				}
				if (BuffId == 13 || BuffId == 12 || BuffId == 14 || BuffId == 16 || BuffId == 15) {
						bool DoW = true;
						// Keeps drawing random cells until it finds a Normal gem whose cccc is
						// false. It then sets cccc, so parallel BuffMove coroutines each claim a
						// different gem.
						while (DoW) {
								column = UnityEngine.Random.Range (0, brojKolona);
								row = UnityEngine.Random.Range (0, brojVrsta);
								if (glavnaMatrica [column, row] != null && (glavnaMatrica [column, row].tipLoptice.GemType == GemTypeEnum.Normal) && glavnaMatrica [column, row].cccc == false) {
										// Grid to local position is 70 units per cell plus
										// offsets: column 2, row 3 gives (140 + brojLRSym, 210 +
										// brojUDSym, 0).
										TargetPos = new Vector3 (column * 70 + brojLRSym, row * 70 + brojUDSym, 0);
										glavnaMatrica [column, row].cccc = true;
										DoW = false;
								}
						}
				}		
				yield return new WaitForSeconds (1f);

				// Each step moves at most 800 * deltaTime toward TargetPos. MoveTowards never
				// overshoots, so exact equality ends the loop. With deltaTime 0.016 a step is 12.8
				// units, so a 400-unit flight takes about 32 steps.
				while (TargetPos != scriptLoptice.transform.localPosition) {
						scriptLoptice.transform.localPosition = Vector3.MoveTowards (scriptLoptice.transform.localPosition, TargetPos, 800 * Time.deltaTime);
						yield return new WaitForSeconds (0.01f);
				}

				Destroy (scriptLoptice.gameObject);


				// column and row still hold the cell claimed in the search, so the effect lands on
				// that gem. OfarbajSe keeps the gem's colour and receives a code per id: 13 gives
				// 3, 12 gives 5, 14 gives 2, 15 gives 1.
				if (BuffId == 13) {
						glavnaMatrica [column, row].OfarbajSe ((int)glavnaMatrica [column, row].tipLoptice.GemColor, 3);
				} else if (BuffId == 12) {
						glavnaMatrica [column, row].OfarbajSe ((int)glavnaMatrica [column, row].tipLoptice.GemColor, 5);
				} else if (BuffId == 14) {
						glavnaMatrica [column, row].OfarbajSe ((int)glavnaMatrica [column, row].tipLoptice.GemColor, 2);
				} else if (BuffId == 15) {
						glavnaMatrica [column, row].OfarbajSe ((int)glavnaMatrica [column, row].tipLoptice.GemColor, 1);
				} else if (BuffId == 16) {
						// Range(0, 100) yields 0 to 99. Values 51 to 99 (49 outcomes) pick code 1,
						// and 0 to 50 (51 outcomes) pick code 2.
						int rand = UnityEngine.Random.Range (0, 100);
						if (rand > 50) {
								glavnaMatrica [column, row].OfarbajSe ((int)glavnaMatrica [column, row].tipLoptice.GemColor, 1);
						} else {
								glavnaMatrica [column, row].OfarbajSe ((int)glavnaMatrica [column, row].tipLoptice.GemColor, 2);
						}

				} else if (BuffId == 8) {
						// The whole slot-8 count is added here in one go. The text is mm:ss with
						// zero padding: 125 seconds gives minu 2, sec 5 and "02:05"; 100 or more
						// minutes print every digit.
						secondsSoFar += elSingleton<Player>.Instance.GetBuffItemCount (8);
						StringBuilder s = new StringBuilder ();
						int minu = (int)secondsSoFar / 60;
						int sec = (int)secondsSoFar % 60;
						if (minu < 10) {
								s.Append ("0").Append (minu);
						} else {
								s.Append (minu);
						}

						if (sec < 10) {
								s.Append (":").Append ("0").Append (sec);
						} else {
								s.Append (":").Append (sec);
						}
						// Unity's implicit bool check skips only the label update when timeSoFar
						// is missing; the effect below still plays.
						if (timeSoFar) {
								timeSoFar.text = (s.ToString ());
						}
						effect_addtimes.gameObject.SetActive (true);
						effect_addtimes.Play ();
				} else if (BuffId == 7) {
						// Adds the full slot-7 count at once and shows the new total; the effect
						// plays even without a turnSoFar label.
						movesSoFar += elSingleton<Player>.Instance.GetBuffItemCount (7);
						if (turnSoFar) {
								turnSoFar.text = (movesSoFar.ToString ());
						}
						effect_addmoves.gameObject.SetActive (true);
						effect_addmoves.Play ();
				}
		}


		/// <summary>
		/// Converts at most one neighbour of a Contagious or FrozenContagious gem per call. Nothing
		/// happens while the mission's counter still equals its start value. IsTurnMission picks
		/// moves, otherwise seconds.
		/// </summary>
		void InicirajNovu ()
		{
				if (IsTurnMission ()) {
						if (movesSoFar == startMoves)
								return;
				} else {
						if (secondsSoFar == startSeconds)
								return;
				}
				// x and y advance modulo the board size, so the double loop visits every cell once
				// starting at a random (x, y). With 3 columns and x starting at 2, columns go 2,
				// 0, 1, and y returns to its start after each full inner pass.
				int x = UnityEngine.Random.Range (0, brojKolona);
				int y = UnityEngine.Random.Range (0, brojVrsta);

				for (int i = 0; i < brojKolona; i++) {
						for (int j = 0; j < brojVrsta; j++) {
								if (glavnaMatrica [x, y] != null && !glavnaMatrica [x, y].markedForDestroy) {
										
										if (glavnaMatrica [x, y].tipLoptice.GemType == GemTypeEnum.Contagious || glavnaMatrica [x, y].tipLoptice.GemType == GemTypeEnum.FrozenContagious) {
												bool notFind = true;
												// randomVar is 0 to 4 and wraps mod 5, and s caps
												// the do-while at 4 tries. Starting at 3, the cases
												// tried are 3, 4, 0, 1, and case 0 has no branch.
												int randomVar = UnityEngine.Random.Range (0, 5);
												int s = 0;
												do {
														s++;
														switch (randomVar) {
														case 1:
																// A neighbour qualifies when it is in bounds,
																// present, not markedForDestroy and
																// CanBeContagious(). The return leaves the whole
																// method after one conversion.
																if (x + 1 < brojKolona && (glavnaMatrica [x + 1, y] != null) && !glavnaMatrica [x + 1, y].markedForDestroy && glavnaMatrica [x + 1, y].tipLoptice.CanBeContagious ()) {
																		glavnaMatrica [x + 1, y].switchToContagiuos ();
																		notFind = false;
																		return;
																}
																break;
														case 2:
																if (x - 1 >= 0 && (glavnaMatrica [x - 1, y] != null) && !glavnaMatrica [x - 1, y].markedForDestroy && glavnaMatrica [x - 1, y].tipLoptice.CanBeContagious ()) {
																		glavnaMatrica [x - 1, y].switchToContagiuos ();
																		notFind = false;
																		return;
																}
																break;
														case 3:
																if (y + 1 < brojVrsta && (glavnaMatrica [x, y + 1] != null) && !glavnaMatrica [x, y + 1].markedForDestroy && glavnaMatrica [x, y + 1].tipLoptice.CanBeContagious ()) {
																		glavnaMatrica [x, y + 1].switchToContagiuos ();
																		notFind = false;
																		return;
																}
																break;
														case 4:
																if (y - 1 >= 0 && (glavnaMatrica [x, y - 1] != null) && !glavnaMatrica [x, y - 1].markedForDestroy && glavnaMatrica [x, y - 1].tipLoptice.CanBeContagious ()) {
																		glavnaMatrica [x, y - 1].switchToContagiuos ();
																		notFind = false;
																		return;
																}
																break;
														}
														randomVar = (randomVar + 1) % 5;
												} while (notFind && s < 4);
										}
								}
								y = (y + 1) % brojVrsta;
						}
						x = (x + 1) % brojKolona;
				}
				// Reached only when the scan converted no neighbour.
				checkForAvaiableMoves ();
		}

		void Intro2Wait ()
		{
				bool istup = false;
				int zfExit = 1;	
				istup = true;
		}

		/// <summary>
		/// Any type not listed counts as timed, so a new GameTypes value defaults here to a time
		/// mission. ActivityRocket appears only in this list, so for it both IsTimeMission and
		/// IsTurnMission return false.
		/// </summary>
		public bool IsTimeMission ()
		{
				if (tipNivoa == GameTypes.BringDownTurns || tipNivoa == GameTypes.CollectTurns || tipNivoa == GameTypes.JellyTurns || tipNivoa == GameTypes.PointsTurns || tipNivoa == GameTypes.RocketTurns || tipNivoa == GameTypes.ActivityRocket)
						return false;
				return true;
		}

		public bool IsTurnMission ()
		{
				return(tipNivoa == GameTypes.BringDownTurns || tipNivoa == GameTypes.CollectTurns || tipNivoa == GameTypes.JellyTurns || tipNivoa == GameTypes.PointsTurns || tipNivoa == GameTypes.RocketTurns);
		}
		
		void MoveMalog ()
		{
				Debug.Log (111111);
		}
		
		void MusicLooper ()
		{
				if (SoundManager.musicOn) {
						// Looks up the source by concatenated name each call; whatMusic 2 finds
						// "musicGame2".
						GameObject.Find ("musicGame" + whatMusic).audio.Play ();
				}
		}
		
		/// <summary>
		/// Clears killBomb, then arms every live Bomb or KillerBomb whose bombCounter is 0 by
		/// setting krecemSe and lanacUspesan to true. The inner if skips the writes only when both
		/// are already true.
		/// </summary>
		void NadjiBombe ()
		{
				killBomb = false;
				
				for (int i = 0; i < brojKolona; i++) {
						for (int j = 0; j < brojVrsta; j++) {
								if (glavnaMatrica [i, j] != null) {
										if (!glavnaMatrica [i, j].tipLoptice.IsDead ()) {
												if (glavnaMatrica [i, j].tipLoptice.GemType == GemTypeEnum.Bomb || glavnaMatrica [i, j].tipLoptice.GemType == GemTypeEnum.KillerBomb) {

														if (glavnaMatrica [i, j].bombCounter == 0) {
																if (!glavnaMatrica [i, j].krecemSe || !glavnaMatrica [i, j].lanacUspesan) {
																		glavnaMatrica [i, j].krecemSe = true;
																		glavnaMatrica [i, j].lanacUspesan = true;
																}
														}
												}
										}
								}
						}
				}

		}
		
		/// <summary>
		/// Applies a cleared cell's effect to its neighbours in the order y+1, y-1, x+1, x-1. A
		/// neighbour that is in bounds, present and not markedForDestroy is handled as follows. An
		/// unchecked stone gets BreakStone. An unchecked Contagious or MagicBreaker gem is queued
		/// in brojLopticaKojeSeKrecu with its chain flags set and scored through AddPoints.
		/// </summary>
		public void NotifyNeighbours (Vector2 pozition)
		{
				GemScript g = glavnaMatrica [(int)pozition.x, (int)pozition.y];

                //Down
                if (pozition.y + 1 < brojVrsta && glavnaMatrica [(int)pozition.x, (int)pozition.y + 1] != null && !glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].markedForDestroy) {
                    // vecProverena keeps a gem from being handled twice when two cleared cells
                    // share it as a neighbour.
                    if (glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].tipLoptice.IsStone () && !glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].vecProverena) {
                        glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].BreakStone ();
                    } else if (glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].tipLoptice.GemType == GemTypeEnum.Contagious) {
                        if (!glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x, (int)pozition.y + 1]);
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].krecemSe = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].vecProverena = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].redniBrojUlancu = 1;
                            // Only the Contagious branches set destroyedContagious; the
                            // MagicBreaker branches leave it unchanged.
                            destroyedContagious = true;
                            GemScript gem = glavnaMatrica [(int)pozition.x, (int)pozition.y + 1];
                            // Points are added at the gem's own grid position with its pointValue
                            // and colour.
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }
                    } else if (glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].tipLoptice.GemType == GemTypeEnum.MagicBreaker && !glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x, (int)pozition.y + 1]);
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].krecemSe = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].vecProverena = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y + 1].redniBrojUlancu = 1;
                            GemScript gem = glavnaMatrica [(int)pozition.x, (int)pozition.y + 1];
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }

                }

                //UP
                if (pozition.y - 1 >= 0 && glavnaMatrica [(int)pozition.x, (int)pozition.y - 1] != null && !glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].markedForDestroy) {
                    if (glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].tipLoptice.IsStone () && !glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].vecProverena) {
                        glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].BreakStone ();
                    } else if (glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].tipLoptice.GemType == GemTypeEnum.Contagious) {
                        if (!glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x, (int)pozition.y - 1]);
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].krecemSe = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].vecProverena = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].redniBrojUlancu = 1;
                            destroyedContagious = true;
                            GemScript gem = glavnaMatrica [(int)pozition.x, (int)pozition.y - 1];
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }
                    } else if (glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].tipLoptice.GemType == GemTypeEnum.MagicBreaker && !glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x, (int)pozition.y - 1]);
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].krecemSe = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].vecProverena = true;
                            glavnaMatrica [(int)pozition.x, (int)pozition.y - 1].redniBrojUlancu = 1;
                            GemScript gem = glavnaMatrica [(int)pozition.x, (int)pozition.y - 1];
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }

                }

                //Right
                if (pozition.x + 1 < brojKolona && glavnaMatrica [(int)pozition.x + 1, (int)pozition.y] != null && !glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].markedForDestroy) {
                    // The x+1 and x-1 blocks repeat the y-direction logic line for line, so a
                    // change to one direction must be made in all four.
                    if (glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].tipLoptice.IsStone () && !glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].vecProverena) {
                        glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].BreakStone ();
                    } else if (glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].tipLoptice.GemType == GemTypeEnum.Contagious) {
                        if (!glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x + 1, (int)pozition.y]);
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].krecemSe = true;
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].vecProverena = true;
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].redniBrojUlancu = 1;
                            destroyedContagious = true;
                            GemScript gem = glavnaMatrica [(int)pozition.x + 1, (int)pozition.y];
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }
                    } else if (glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].tipLoptice.GemType == GemTypeEnum.MagicBreaker && !glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x + 1, (int)pozition.y]);
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].krecemSe = true;
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].vecProverena = true;
                            glavnaMatrica [(int)pozition.x + 1, (int)pozition.y].redniBrojUlancu = 1;
                            GemScript gem = glavnaMatrica [(int)pozition.x + 1, (int)pozition.y];
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }
                    

                }

                //Left
                if (pozition.x - 1 >= 0 && glavnaMatrica [(int)pozition.x - 1, (int)pozition.y] != null && !glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].markedForDestroy) {
                    if (glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].tipLoptice.IsStone () && !glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].vecProverena) {
                        glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].BreakStone ();
                    } else if (glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].tipLoptice.GemType == GemTypeEnum.Contagious) {
                        if (!glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x - 1, (int)pozition.y]);
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].krecemSe = true;
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].vecProverena = true;
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].redniBrojUlancu = 1;
                            destroyedContagious = true;
                            GemScript gem = glavnaMatrica [(int)pozition.x - 1, (int)pozition.y];
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }
                    } else if (glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].tipLoptice.GemType == GemTypeEnum.MagicBreaker && !glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].vecProverena) {
                            brojLopticaKojeSeKrecu.Add (glavnaMatrica [(int)pozition.x - 1, (int)pozition.y]);
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].krecemSe = true;
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].lanacUspesan = true;
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].vecProverena = true;
                            glavnaMatrica [(int)pozition.x - 1, (int)pozition.y].redniBrojUlancu = 1;
                            GemScript gem = glavnaMatrica [(int)pozition.x - 1, (int)pozition.y];
                            AddPoints (gem.polozajUmatrici, gem.pointValue, gem.tipLoptice.VratiBoju (), true, false,false);
                        }

                }
		}

		/// <summary>
		/// Unity calls this with true on pause and false on resume. Pausing before endOfGame sets
		/// TakeLife to 1, and resuming deletes the key, so it remains stored only when no resume
		/// call follows.
		/// </summary>
		void OnApplicationPause (bool paused)
		{
				if (paused) {
                    if (!endOfGame) {
                        elGameConfig.Set ("TakeLife", 1);
                    }

				} else {
                    elGameConfig.Delete ("TakeLife");
				}
		}

		void PlayRightAudioConnect (int numb, int combo)
		{
				// combo 1 alternates between two sources through switchV, and the first call plays
				// the v2 source. 2, 3 and 4 each have their own source, and any other value,
				// including 0 or 6 and above, plays the combo 5 source.
				if (combo == 1) {
						if (switchV == false) {
								switchV = !switchV;
								soundConnect3Combo1v2.PlayOneShot (soundConnect3Combo1v2.clip);
						} else {
								switchV = !switchV;
								soundConnect3Combo1.PlayOneShot (soundConnect3Combo1.clip);
						}
				} else if (combo == 2) {
						soundConnect3Combo2.PlayOneShot (soundConnect3Combo2.clip);
				} else if (combo == 3) {
						soundConnect3Combo3.PlayOneShot (soundConnect3Combo3.clip);
				} else if (combo == 4) {
						soundConnect3Combo4.PlayOneShot (soundConnect3Combo4.clip);
				} else {
						soundConnect3Combo5.PlayOneShot (soundConnect3Combo5.clip);
				}
		}

		void PlayRowOrColumnBlast(Vector2 poz, int grL, int grD, bool horizontal, int numb)
		{
				// The horizontal flash uses x*70 + brojLRSym and y*70 + brojUDSym. The vertical
				// flash uses plain x*70 and y*70, so cell (3, 2) puts it at (210, 140).
				if (horizontal) {
					bljesakHorizontalna1.transform.localPosition = new Vector3 (poz.x * 70 + brojLRSym, poz.y * 70 + brojUDSym, 0);
					bljesakHorizontalna1.Play ();
				} else {
					bljesakVertikalna1.transform.localPosition = new Vector3 (poz.x * 70, poz.y * 70, 0);
					bljesakVertikalna1.Play ();
				}
		}
		
		/// <summary>
		/// Event handler for one snow-activity step. In order, it checks for game end, escalates at
		/// thresholds, and on an expired countdown clears the last row and shifts gems. It then
		/// updates the buff and debuff pools, chooses a prop per column, spawns a new row 0 when
		/// the countdown expired, and raises the board flags.
		/// </summary>
		private void FallSnowSlide( object sender,EventArgs d ){
			for( int i=0;i<brojKolona;i++){
				// A stone in row brojVrsta-1 ends the game before any other step, so that call
				// does no shift, spawn or flag update.
				if( glavnaMatrica[i,brojVrsta-1] != null ){
					if( glavnaMatrica[i,brojVrsta-1].tipLoptice.GemType == GemTypeEnum.Stone || 
						glavnaMatrica[i,brojVrsta-1].tipLoptice.GemType == GemTypeEnum.Stone2 ||
						glavnaMatrica[i,brojVrsta-1].tipLoptice.GemType == GemTypeEnum.Stone3 ){
							// 游戏结束
							AnimiranjeKrajaPobeda();
						return;
					}
				}
			}
			
			// The front threshold is removed once reached, so each entry fires once.
			// ActivitySnowTimes selects slogan sprite 13, 14, or 15 for the third and later.
			if (ActivitySnowNextReset.Count > 0 && movesSoFar >= ActivitySnowNextReset[0])
					{
					 ActivitySnowTimes++;
						ActivitySnowNextReset.RemoveAt (0);

						if(ActivitySnowTimes==1){
							comboSpriteRenderer.sprite = comboSprites [13];
							comboAnimator.Play ("animaSlogan");
							// The scaling compounds: after two escalations particle size is 1.5625
							// times and speed 2.25 times the start values.
							eff_xuehua.particleSystem.startSize *= 1.25f;
							eff_xuehua.particleSystem.startSpeed *= 1.50f;
						}else if(ActivitySnowTimes==2){
							comboSpriteRenderer.sprite = comboSprites [14];
							comboAnimator.Play ("animaSlogan");
							eff_xuehua.particleSystem.startSize *= 1.25f;
							eff_xuehua.particleSystem.startSpeed *= 1.50f;
						}else{
							comboSpriteRenderer.sprite = comboSprites [15];
							comboAnimator.Play ("animaSlogan");
							eff_xuehua.particleSystem.startSize *= 1.25f;
							eff_xuehua.particleSystem.startSpeed *= 1.50f;
						}					
						
						
						// The last ActivitySnowReset entry is never removed, so later countdowns
						// keep reusing it.
						if (ActivitySnowReset.Count > 1) {
								ActivitySnowReset.RemoveAt (0);
						}
				}
				
				// 倒计数结束，开始下落
				if(ActivitySnowSofar <=0 && ActivitySnowReset.Count>0 ){
					// Live gems in the last row are destroyed to make room. Destroy is deferred to
					// the end of the frame, so markedForDestroy can still be set on the script
					// afterwards; IsDead gems stay.
					for (int i = 0; i < brojKolona; i++) {
						if ( glavnaMatrica [i, brojVrsta - 1] != null &&
					!glavnaMatrica [i, brojVrsta - 1].tipLoptice.IsDead ()) {
						GemScript slo = glavnaMatrica [i, brojVrsta - 1];
						Destroy (slo.gameObject);
						slo.markedForDestroy = true;
					}
				}

				// Every gem gets a one-step Path to (i, j+1) and a +y direction; glavnaMatrica
				// itself is not rewritten here.
				for (int j = 0; j < brojVrsta; j++) {
						for (int i = 0; i < brojKolona; i++) {
								if (glavnaMatrica [i, j] != null) {
										GemScript g = glavnaMatrica [i, j];
										g.targetPolozajUmatrici = new Vector2 (i, j + 1);
										g.Path = new Vector2[1];
										g.krecemSe = true;
										g.smerKretanja.y = 1;
										int k = 0;
										g.Path [0] = new Vector2 (i, j + 1);
								}
						}
				}
					
			}
			
			//活动在指定的回合数后，会产生buff的改变
		    if(ActivitySnowTurn[0]!=0 && movesSoFar!=0 && ((movesSoFar % ActivitySnowTurn[0])==0)
					 &&ActivitySnowBuff.Count>0){
					// Every ActivitySnowTurn[0] moves, the last buff leaves the pool. A turn value
					// of 0 disables this, and movesSoFar 0 never triggers it.
					ActivitySnowBuff.RemoveAt(ActivitySnowBuff.Count-1);			
			}
					// These run on every call, outside the turn check. The buff chance drops and
					// is floored at ActivitySnowRange[0]. With 0.5, change 0.05 and range 0.3, it
					// reaches the floor on the fourth call.
					ActivitySnowPro[0] -= ActivitySnowProChange[0];
					ActivitySnowCount[0] -= ActivitySnowCountChange[0];
					if(ActivitySnowPro[0]<=ActivitySnowRange[0] ){
						ActivitySnowPro[0] = ActivitySnowRange[0];
					}
			if(ActivitySnowTurn[1]!=0 && movesSoFar!=0 && ((movesSoFar % ActivitySnowTurn[1])==0)
					 &&ActivitySnowDebuffAdd.Count>0){
						// Every ActivitySnowTurn[1] moves, the front queued debuff moves into the
						// active debuff pool.
						ActivitySnowDebuff.Add(ActivitySnowDebuffAdd[0]);			
						ActivitySnowDebuffAdd.RemoveAt(0);		
			}
						// The debuff chance rises on every call and is capped at
						// ActivitySnowRange[1]; ActivitySnowCount[1] has no cap.
						ActivitySnowPro[1] += ActivitySnowProChange[1];
					ActivitySnowCount[1] += ActivitySnowCountChange[1];
					if(ActivitySnowPro[1]>=ActivitySnowRange[1] ){
						ActivitySnowPro[1] = ActivitySnowRange[1];
					}
			
			
			// 开始生产下一轮
			int[] randomProps = new int[brojKolona];
			// Every column starts at prop 7, the value OfarbajSe receives when no buff or debuff
			// is drawn for it. normalProps holds the columns still free.
			List<int> normalProps = new List<int>();
			for( int i=0;i<brojKolona;i++){
				randomProps[i] = 7;
				normalProps.Add(i);
			}	
			// Makes ActivitySnowCount[0]-1 draws; a count of 1 or less makes none. A draw succeeds
			// when Range(0,100) is below Pro*100, so Pro 0.3 wins 30 of 100. A win puts a random
			// buff on a random free column and removes that column, so no column gets two props.
			for( int i=0;i<ActivitySnowCount[0]-1;i++){
				int pro = UnityEngine.Random.Range(0,100);
				if(pro < ActivitySnowPro[0]*100){
					if( normalProps.Count >0 && ActivitySnowBuff.Count>0){
						int buffIndex = UnityEngine.Random.Range(0,ActivitySnowBuff.Count);
						int normalIndex = UnityEngine.Random.Range(0,normalProps.Count);
						randomProps[normalProps[normalIndex]] = ActivitySnowBuff[buffIndex];
						normalProps.RemoveAt(normalIndex);
					}else{
						// 没有buff可提供就退出
						break;
					}
				}
			}
			// Debuffs only use columns the buff pass left free, so many buffs can crowd out
			// debuffs.
			for( int i=0;i<ActivitySnowCount[1]-1;i++){
				int pro = UnityEngine.Random.Range(0,100);
				if(pro < ActivitySnowPro[1]*100){
					if( normalProps.Count >0 && ActivitySnowDebuff.Count>0){
						int buffIndex = UnityEngine.Random.Range(0,ActivitySnowDebuff.Count);
						int normalIndex = UnityEngine.Random.Range(0,normalProps.Count);
						randomProps[normalProps[normalIndex]] = ActivitySnowDebuff[buffIndex];
						normalProps.RemoveAt(normalIndex);
					}else{
						// 没有buff可提供就退出
						break;
					}
				}
			}
			
			// 生成下一轮道具
			if(ActivitySnowSofar <=0 && ActivitySnowReset.Count>0){
				// Same condition as the shift block; nothing between them changes
				// ActivitySnowSofar or the ActivitySnowReset count. The countdown restarts from
				// the front entry and is shown in turnSoFar.
				ActivitySnowSofar = ActivitySnowReset[0];
				turnSoFar.text = ActivitySnowSofar.ToString();
				for( int i = 0;   i < brojKolona;i  ++ ){
					// Each new gem starts at grid (i, -1) and falls along a one-step path to row
					// 0. Its colour is a random entry among the first brojRazlBoja of
					// brojassembly, and its prop is that column's pick.
					GemScript g = ((GameObject)Instantiate(lopticaObjekat,  new Vector3( i, -1, 0 ),Quaternion.identity)).GetComponent<GemScript>();
					g.transform.parent = lopticeHolder;
					g.name = "Loptica(Clone)";
					g.polozajUmatrici = new Vector2( i,-1 );
					g.targetPolozajUmatrici = new Vector2( i,0 );
					g.krecemSe = true;
					g.Path = new Vector2[1];
					int tt=0;
					g.Path[tt] = new Vector2(i, 0);
					g.brzinaKretanja = brzinaPada;
					g.smerKretanja = Vector2.zero;
					g.ReSetPosAndScale(0);
					g.smerKretanja.y =1;
					g.OfarbajSe((int)brojassembly[ UnityEngine.Random.Range(0, brojRazlBoja) ], randomProps[i]);
					g.canDrop = true;
				}
				// 是否切换女孩动作
					for (int j = brojVrsta - 1; j >= 0; j--) {
						for (int k = brojKolona - 1; k >= 0; k--) {
							if (glavnaMatrica [k,j] != null) {
								if (glavnaMatrica [k,j].tipLoptice.GemType == GemTypeEnum.Stone || 
									glavnaMatrica [k,j].tipLoptice.GemType == GemTypeEnum.Stone2 ||
									glavnaMatrica [k,j].tipLoptice.GemType == GemTypeEnum.Stone3) {						
									if (j>=4) {
										ShowGirl(1);
										girl_act.loop = true;
										girl_act.AnimationName = "haipa";
										girl_act.Reset ();
										break;
									}
								}
							}						
						}
									
					}
			}
			
			// 接下来的操作开始
			checkForMoves = true;
			proveriLance = true;
			potezDozvoljen = false;
			readyToFall = true;
		}
	
}
