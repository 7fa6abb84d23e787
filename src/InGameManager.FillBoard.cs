/*
 * Refills empty board cells after removals. Each cell that proveriPozicijuUMatrici does not
 * exclude and that has no claim yet is searched with TransferToFindPathToFall3. Then either an
 * existing gem is pulled along the returned path, or, when the result holds NemaLoptice and
 * FallRevive allows it, a new gem is instantiated above the board. Claims made during the fill
 * live in maybeHave, not glavnaMatrica, and a visited grid keeps a cell from being searched twice;
 * the scan repeats until no open, unclaimed, unvisited cell remains. New gems get a colour from
 * brojassembly and a kind from a chain of weighted rolls, with extra rules for bring-down levels
 * and the tutorial; afterwards per-fill counters are reset, flagged bombs rearmed, and either
 * UnistiPonovo starts or the check flags are raised.
 */
using UnityEngine;

public partial class InGameManager : MonoBehaviour {
	/// <summary>
	/// Takes no arguments and returns nothing; all results are side effects on glavnaMatrica,
	/// maybeHave, overTable, the gems set moving and the static fall counters. It expects overTable
	/// to start zeroed for the spawn heights below, and the reset near the end of this method
	/// provides that for the next call.
	/// </summary>
	private void PopuniTablu2()
	{
		// While a restart is in progress nothing is created or moved and none of the end flags are
		// raised.
		if (this.restarting)
		{
			return;
		}
		// Alternates animacija between 0 and 1 on every fill that gets past the restart check; for
		// example 1 becomes (1 + 1) % 2 = 0.
		InGameManager.animacija = (InGameManager.animacija + 1) % 2;
		// moveEnd is static on GemScript, so this one assignment is seen by every gem, not only
		// the ones moved below.
		GemScript.moveEnd = true;
		this.proveriRupe = false;
		// brojPomerenihLoptica is set to 0 here and not changed again in this method, so the
		// pomereneLoptice writes below use index 0.
		InGameManager.brojPomerenihLoptica = 0;
		int num = 0;
		int num2 = 0;
		// num is still 0 at this point, so the num == 0 test sets targetDirection to 1, and that
		// is the value every TransferToFindPathToFall3 call in the scan receives.
		int targetDirection = 1;
		if (num == 8)
		{
			targetDirection = -1;
		}
		else if (num == 0)
		{
			targetDirection = 1;
		}
		else if (Random.Range(0, 100) > 50)
		{
			targetDirection = -1;
		}
		// Visited grid for this fill: a cell is marked when its path search runs, and only
		// unmarked again when its gem is taken over by a later path, which reopens it for
		// searching.
		bool[,] array = new bool[this.brojKolona, this.brojVrsta];
		for (int i = 0; i < this.brojKolona; i++)
		{
			for (int j = 0; j < this.brojVrsta; j++)
			{
				array[i, j] = false;
			}
		}
		// Drops every claim left from a previous fill, since a non-null maybeHave entry makes the
		// scan skip that cell.
		for (int k = 0; k < this.brojVrsta; k++)
		{
			num = 0;
			while (num < this.brojKolona)
			{
				this.maybeHave[num, k] = null;
				num++;
			}
		}
		// Starts true so at least one full pass runs.
		bool flag = true;
		// Each pass scans the whole grid; passes repeat while the check at the bottom still finds
		// an open, unclaimed, unvisited cell, which happens when a taken-over gem released a cell
		// the scan had already passed.
		while (flag)
		{
			// Rows run from y = 0 upward while new gems start at y >= brojVrsta, so the cells
			// farthest from the spawn rows are searched first.
			for (int l = 0; l < this.brojVrsta; l++)
			{
				num = 0;
				for (; num < this.brojKolona; num++)
				{
					// A cell is skipped when proveriPozicijuUMatrici returns true for it, when a
					// gem already claims it in this fill, or when its search already ran; the
					// end-of-pass check uses the same three tests.
					if (this.proveriPozicijuUMatrici(num, l) || this.maybeHave[num, l] != null || array[num, l])
					{
						continue;
					}
					num2++;
					bool flag2 = false;
					bool flag3 = true;
					// Marked before the search, so a search that finds nothing usable (DEADEND, or
					// NemaLoptice with FallRevive false) still counts as done and does not keep
					// the outer loop running.
					array[num, l] = true;
					// The result is a '|'-separated list of 'x:y' segments: the first names the
					// source cell (for NemaLoptice only its x is used, as the spawn column), the
					// rest are waypoints. NemaLoptice or DEADEND anywhere in the string selects
					// the spawn or give-up case.
					string text = this.TransferToFindPathToFall3(num, l, targetDirection);
					string[] array2 = text.Split(new char[]
					{
						'|'
					});
					// A usable path exists; clearing flag3 is what stops the spawn block below
					// from also running for this cell.
					if (!text.Contains("NemaLoptice") && !text.Contains("DEADEND"))
					{
						num2--;
						flag3 = false;
						// Source cell from the first segment; int.Parse throws FormatException if
						// a part is not a plain integer, and a segment without ':' makes the [1]
						// index throw IndexOutOfRangeException.
						Vector2 vector = new Vector2((float)int.Parse(array2[0].Split(new char[]
						{
							':'
						})[0]), (float)int.Parse(array2[0].Split(new char[]
						{
							':'
						})[1]));
						GemScript gemScript = this.glavnaMatrica[(int)vector.x, (int)vector.y];
						Vector2[] array3 = null;
						// An empty glavnaMatrica slot at the source means the gem there was
						// already moved in this fill and now sits in maybeHave at its claimed
						// target, because this method never writes targets into glavnaMatrica.
						// That gem is taken over: its claim is dropped and its old path kept as a
						// prefix, so the new path continues from the cell it was heading to.
						if (!gemScript)
						{
							gemScript = this.maybeHave[(int)vector.x, (int)vector.y];
							this.maybeHave[(int)vector.x, (int)vector.y] = null;
							// Unmarking the released cell lets it be searched again, later in this
							// pass or in another pass of the outer loop.
							array[(int)vector.x, (int)vector.y] = false;
							array3 = new Vector2[gemScript.Path.Length];
							// Taken out of the moving list here so the Add at the end of the move
							// branch does not register it a second time.
							InGameManager.brojLopticaKojeSeKrecu.Remove(gemScript);
							for (int m = 0; m < array3.Length; m++)
							{
								array3[m] = gemScript.Path[m];
							}
						}
						// The claim is recorded even when the gem does not move (stone-like case
						// below), so this cell is not searched again.
						this.maybeHave[num, l] = gemScript;
						// Stone-like gems stay where they are, except on ActivitySnowSlide levels,
						// where only the Dead type stays put.
						if (!gemScript.tipLoptice.IsLikeStone() || (this.tipNivoa == GameTypes.ActivitySnowSlide && gemScript.tipLoptice.gemType != GemTypeEnum.Dead))
						{
							gemScript.targetPolozajUmatrici = new Vector2((float)num, (float)l);
							int num3 = 0;
							// A fresh path needs array2.Length slots, one per waypoint after the
							// first segment plus the final target; a taken-over gem also needs
							// room for its old path, hence the extra array3.Length.
							if (array3 == null)
							{
								gemScript.Path = new Vector2[array2.Length];
							}
							else
							{
								gemScript.Path = new Vector2[array3.Length + array2.Length];
								for (int n = 0; n < array3.Length; n++)
								{
									gemScript.Path[num3++] = array3[n];
								}
							}
							// Waypoints are copied from segment 1 on, parsed with the invariant
							// culture so a '.' decimal point reads the same on every locale.
							// Example: text "3:5|3:4|3:3" for target (3,2) gives Path = (3,4),
							// (3,3), and the next line's (3,2).
							for (int num4 = 1; num4 < array2.Length; num4++)
							{
								gemScript.Path[num3] = new Vector2(float.Parse(array2[num4].Split(new char[]
								{
									':'
								})[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(array2[num4].Split(new char[]
								{
									':'
								})[1], System.Globalization.CultureInfo.InvariantCulture));
								num3++;
							}
							// The last slot is the only one not filled from the path string and
							// always receives the target, so every path ends at the cell maybeHave
							// claims for the gem.
							gemScript.Path[gemScript.Path.Length - 1] = new Vector2((float)num, (float)l);
							gemScript.krecemSe = true;
							// Every gem moved or spawned in this fill gets the same shared
							// brzinaPada speed.
							gemScript.brzinaKretanja = InGameManager.brzinaPada;
							gemScript.smerKretanja = Vector2.zero;
							// The first-step direction per axis is the sign of Path[0] minus
							// polozajUmatrici, giving -1, 0 or 1; in the example above a gem at
							// (3,5) heading for (3,4) gets (0,-1). For a taken-over gem Path[0] is
							// still the start of its old path, since polozajUmatrici is not
							// changed here.
							if (gemScript.Path[0].x > gemScript.polozajUmatrici.x)
							{
								gemScript.smerKretanja.x = 1f;
							}
							else if (gemScript.Path[0].x < gemScript.polozajUmatrici.x)
							{
								gemScript.smerKretanja.x = -1f;
							}
							if (gemScript.Path[0].y > gemScript.polozajUmatrici.y)
							{
								gemScript.smerKretanja.y = 1f;
							}
							else if (gemScript.Path[0].y < gemScript.polozajUmatrici.y)
							{
								gemScript.smerKretanja.y = -1f;
							}
							// Clears the source slot so glavnaMatrica no longer holds the gem at
							// its old cell; a later path starting from here finds it through
							// maybeHave instead.
							this.glavnaMatrica[int.Parse(array2[0].Split(new char[]
							{
								':'
							})[0]), int.Parse(array2[0].Split(new char[]
							{
								':'
							})[1])] = null;
							InGameManager.pomereneLoptice[InGameManager.brojPomerenihLoptica] = new Vector2((float)num, (float)l);
							// Registers the gem as moving; the stone-like case above skips both
							// this and the clearing of its source slot.
							InGameManager.brojLopticaKojeSeKrecu.Add(gemScript);
						}
					}
					// flag2 stays false, and flag3 is still true only when no usable path was
					// found; with DEADEND excluded, this block runs for NemaLoptice results and
					// only when FallRevive returns true.
					if (!flag2 && flag3 && !text.Contains("DEADEND") && this.FallRevive())
					{
						// overTable counts spawns per column in this fill. num5 keeps the count
						// from before the increment, while the start height uses the count after
						// it: with brojVrsta = 9, the first gem in a column gets num5 = 0 and
						// starts at y = 9, the second gets num5 = 1 and starts at y = 10, so they
						// queue above the board instead of overlapping.
						int num5 = this.overTable[int.Parse(array2[0].Split(new char[]
						{
							':'
						})[0])]++;
						// The 'as GameObject' cast yields null if lopticaObjekat is not a
						// GameObject, and the chained GetComponent call then throws
						// NullReferenceException.
						GemScript component = (Object.Instantiate(this.lopticaObjekat, new Vector3((float)int.Parse(array2[0].Split(new char[]
						{
							':'
						})[0]), (float)(this.brojVrsta + this.overTable[int.Parse(array2[0].Split(new char[]
						{
							':'
						})[0])] - 1), 0f), Quaternion.identity) as GameObject).GetComponent<GemScript>();
						component.transform.parent = this.lopticeHolder;
						component.transform.name = "Loptica(Clone)";
						// polozajUmatrici matches the spawn position, so the direction tests below
						// compare against where the gem really starts.
						component.polozajUmatrici = new Vector2((float)int.Parse(array2[0].Split(new char[]
						{
							':'
						})[0]), (float)(this.brojVrsta + this.overTable[int.Parse(array2[0].Split(new char[]
						{
							':'
						})[0])] - 1));
						// The new gem claims its target just as a moved gem does, so a later path
						// that starts at this cell can take it over through maybeHave.
						this.maybeHave[num, l] = component;
						component.targetPolozajUmatrici = new Vector2((float)num, (float)l);
						component.krecemSe = true;
						component.Path = new Vector2[array2.Length];
						int num6 = 0;
						// Waypoints are copied from segment 1 on with 1 added to each y; as with
						// moved gems, the final slot is left for the target set on the next
						// statement.
						for (int num7 = 1; num7 < array2.Length; num7++)
						{
							component.Path[num6++] = new Vector2(float.Parse(array2[num7].Split(new char[]
							{
								':'
							})[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(array2[num7].Split(new char[]
							{
								':'
							})[1], System.Globalization.CultureInfo.InvariantCulture) + 1f);
						}
						component.Path[component.Path.Length - 1] = new Vector2((float)num, (float)l);
						component.brzinaKretanja = InGameManager.brzinaPada;
						component.smerKretanja = Vector2.zero;
						component.ReSetPosAndScale(0f);
						// Same sign rule as for moved gems; a gem straight above its target column
						// whose Path[0] is one row lower gets (0,-1).
						if (component.Path[0].x > component.polozajUmatrici.x)
						{
							component.smerKretanja.x = 1f;
						}
						else if (component.Path[0].x < component.polozajUmatrici.x)
						{
							component.smerKretanja.x = -1f;
						}
						if (component.Path[0].y > component.polozajUmatrici.y)
						{
							component.smerKretanja.y = 1f;
						}
						else if (component.Path[0].y < component.polozajUmatrici.y)
						{
							component.smerKretanja.y = -1f;
						}
						// On bring-down levels the kind choice adds the 'A' case.
						// bringFromPrevious counts ordinary spawns since the last 'A' gem and is
						// reset to 0 each time one is made.
						if (this.tipNivoa == GameTypes.BringDownTime || this.tipNivoa == GameTypes.BringDownTurns)
						{
							// An 'A' gem is only possible while bringDownNumberToSpawn is positive
							// and fewer than bringDownNumber are on screen; otherwise the ordinary
							// roll runs and bringFromPrevious still grows.
							if (this.bringDownNumberToSpawn > 0 && this.bringDownNumber - this.bringDownOnScreen > 0)
							{
								// With none on screen the 'A' attempt needs no random draw.
								if (this.bringDownOnScreen == 0 && this.bringDownNumber - this.bringDownOnScreen > 0)
								{
									// bringDownStartPos is indexed by the target column num, not
									// the spawn column from the path; a -1 entry sends the gem to
									// the ordinary roll instead.
									if (this.bringDownStartPos[num] != -1)
									{
										// The string overload of OfarbajSe with "A" makes the
										// bring-down gem; its colour is still drawn from
										// brojassembly.
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], "A");
										this.bringFromPrevious = 0;
									}
									else
									{
										// The ordinary roll tries kinds in turn. Each weighted
										// test draws Random.Range(0, brojRazlBoja + rate) and
										// passes when the draw reaches brojRazlBoja, so the chance
										// is rate / (brojRazlBoja + rate): with 5 colours and
										// verovatnocaPadanja = 1 that is 1/6, about 17%. A zero
										// rate skips its test, and a failed test falls through to
										// the next kind.
										if (this.verovatnocaPadanja != 0f)
										{
											if (Random.Range(0f, this.brojRazlBoja + this.verovatnocaPadanja) >= this.brojRazlBoja)
											{
												// Kind 15 ends the chain; no later kind is tried for
												// this gem.
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 15);
											}
											else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
											{
												// The bomb test only runs while bombOnScreen is
												// under 2 and uses the same ratio rule; kind 17 is
												// paired with ActivateBomb(bombDefault).
												if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
												{
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
													component.ActivateBomb(this.bombDefault);
												}
												else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
												{
													// chameleonRate above 99 forces kind 20 without a
													// draw; otherwise it is the same ratio test, and
													// kind 20 is paired with ActivateChameleon.
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
													component.ActivateChameleon();
												}
												else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
												{
													// MySticalJilv is compared as a fraction: a draw
													// from Random.Range(0f, 1000f) passes when at most
													// MySticalJilv * 1000, so 0.05 passes for draws up
													// to 50, about 5%. It also needs MySticalCount below
													// MySticalMax.
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
												}
												else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
												{
													// PrizeJilv uses the same fraction test, capped by
													// PrizeCount against PrizeMax.
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
												}
												else
												{
													// Kind 0 when every earlier test fails or is
													// switched off.
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
												}
											}
											else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
											{
												// Reached when the verovatnocaPadanja draw fails and
												// bombs are off or already at 2 on screen; the chain
												// resumes at the chameleon test.
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
												component.ActivateChameleon();
											}
											else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
											}
											else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
											}
											else
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
											}
										}
										else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
										{
											// With verovatnocaPadanja at zero the chain starts at
											// the bomb test.
											if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
												component.ActivateBomb(this.bombDefault);
											}
											else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
												component.ActivateChameleon();
											}
											else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
											}
											else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
											}
											else
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
											}
										}
										else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
										{
											// With neither verovatnocaPadanja nor bombs available
											// the chain starts at the chameleon test.
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
											component.ActivateChameleon();
										}
										else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
										}
										else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
										}
										else
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
										}
										// Every spawn that is not an 'A' gem raises
										// bringFromPrevious, which feeds the chance used in the
										// next branch.
										this.bringFromPrevious++;
									}
								}
								else if (Random.Range(0, 100) < 5f + this.bringFromPrevious / 10f - this.bringDownOnScreen * 2f && this.bringFromPrevious > 30 && this.bringDownNumber - this.bringDownOnScreen > 0)
								{
									// Reached when 'A' gems are already on screen. The chance,
									// from an integer draw over 0..99, is 5 + bringFromPrevious /
									// 10 - 2 * bringDownOnScreen percent and only applies once
									// bringFromPrevious exceeds 30: with 40 spawns since the last
									// one and 1 on screen, 5 + 4 - 2 = 7, so draws 0..6 pass,
									// about 7%.
									if (this.bringDownStartPos[num] != -1)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], "A");
										this.bringFromPrevious = 0;
									}
									else
									{
										// Same ordinary roll as in the branch above, used when
										// this target column's bringDownStartPos is -1.
										if (this.verovatnocaPadanja != 0f)
										{
											if (Random.Range(0f, this.brojRazlBoja + this.verovatnocaPadanja) >= this.brojRazlBoja)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 15);
											}
											else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
											{
												if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
												{
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
													component.ActivateBomb(this.bombDefault);
												}
												else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
												{
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
													component.ActivateChameleon();
												}
												else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
												{
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
												}
												else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
												{
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
												}
												else
												{
													component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
												}
											}
											else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
												component.ActivateChameleon();
											}
											else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
											}
											else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
											}
											else
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
											}
										}
										else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
										{
											if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
												component.ActivateBomb(this.bombDefault);
											}
											else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
												component.ActivateChameleon();
											}
											else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
											}
											else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
											}
											else
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
											}
										}
										else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
											component.ActivateChameleon();
										}
										else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
										}
										else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
										}
										else
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
										}
										this.bringFromPrevious++;
									}
								}
								else
								{
									// The chance failed or too few spawns have passed, so the
									// ordinary roll runs and bringFromPrevious keeps growing.
									if (this.verovatnocaPadanja != 0f)
									{
										if (Random.Range(0f, this.brojRazlBoja + this.verovatnocaPadanja) >= this.brojRazlBoja)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 15);
										}
										else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
										{
											if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
												component.ActivateBomb(this.bombDefault);
											}
											else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
												component.ActivateChameleon();
											}
											else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
											}
											else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
											}
											else
											{
												component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
											}
										}
										else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
											component.ActivateChameleon();
										}
										else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
										}
										else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
										}
										else
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
										}
									}
									else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
									{
										if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
											component.ActivateBomb(this.bombDefault);
										}
										else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
											component.ActivateChameleon();
										}
										else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
										}
										else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
										}
										else
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
										}
									}
									else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
										component.ActivateChameleon();
									}
									else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
									}
									else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
									}
									else
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
									}
									this.bringFromPrevious++;
								}
							}
							else
							{
								// Nothing left to spawn or bringDownNumber already reached on
								// screen: ordinary roll, and the counter still grows.
								if (this.verovatnocaPadanja != 0f)
								{
									if (Random.Range(0f, this.brojRazlBoja + this.verovatnocaPadanja) >= this.brojRazlBoja)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 15);
									}
									else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
									{
										if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
											component.ActivateBomb(this.bombDefault);
										}
										else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
											component.ActivateChameleon();
										}
										else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
										}
										else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
										}
										else
										{
											component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
										}
									}
									else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
										component.ActivateChameleon();
									}
									else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
									}
									else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
									}
									else
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
									}
								}
								else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
								{
									if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
										component.ActivateBomb(this.bombDefault);
									}
									else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
										component.ActivateChameleon();
									}
									else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
									}
									else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
									}
									else
									{
										component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
									}
								}
								else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
									component.ActivateChameleon();
								}
								else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
								}
								else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
								}
								else
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
								}
								this.bringFromPrevious++;
							}
						}
						else if (this.verovatnocaPadanja != 0f)
						{
							// Levels other than BringDownTime and BringDownTurns use only the
							// ordinary roll and leave bringFromPrevious unchanged.
							if (Random.Range(0f, this.brojRazlBoja + this.verovatnocaPadanja) >= this.brojRazlBoja)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 15);
							}
							else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
							{
								if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
									component.ActivateBomb(this.bombDefault);
								}
								else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
									component.ActivateChameleon();
								}
								else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
								}
								else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
								}
								else
								{
									component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
								}
							}
							else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
								component.ActivateChameleon();
							}
							else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
							}
							else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
							}
							else
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
							}
						}
						else if (this.bombDropRate != 0f && this.bombOnScreen < 2)
						{
							if (Random.Range(0f, this.brojRazlBoja + this.bombDropRate) >= this.brojRazlBoja)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 17);
								component.ActivateBomb(this.bombDefault);
							}
							else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
								component.ActivateChameleon();
							}
							else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
							}
							else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
							}
							else
							{
								component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
							}
						}
						else if ((this.chameleonRate != 0f && Random.Range(0f, this.brojRazlBoja + this.chameleonRate) >= this.brojRazlBoja) || this.chameleonRate > 99f)
						{
							component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 20);
							component.ActivateChameleon();
						}
						else if (this.MySticalJilv > 0f && Random.Range(0f, 1000f) <= this.MySticalJilv * 1000f && this.MySticalCount < this.MySticalMax)
						{
							component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 25);
						}
						else if (this.PrizeJilv > 0f && Random.Range(0f, 1000f) <= this.PrizeJilv * 1000f && this.PrizeCount < this.PrizeMax)
						{
							component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 26);
						}
						else
						{
							component.OfarbajSe((int)this.brojassembly[Random.Range(0, this.brojRazlBoja)], 0);
						}
						// In the tutorial the random colour is replaced by the next colour in
						// brojassembly order: with brojRazlBoja = 4, TeachGemColorIdx values 0 to
						// 4 pick indices 0, 1, 2, 3, 0.
						if (this.tutorijalActive)
						{
							component.SetColor(this.brojassembly[this.TeachGemColorIdx++ % this.brojRazlBoja]);
						}

						// Unlike moved gems, the stored y here is num5, the gem's place in its
						// column's spawn queue, not the target row.
						InGameManager.pomereneLoptice[InGameManager.brojPomerenihLoptica] = new Vector2((float)num, (float)num5);
						InGameManager.brojLopticaKojeSeKrecu.Add(component);
					}
				}
			}
			// Assume the fill is done, then look for any cell still open, unclaimed and unvisited;
			// finding one runs another pass.
			flag = false;
			for (int num8 = 0; num8 < this.brojVrsta; num8++)
			{
				num = 0;
				while (num < this.brojKolona)
				{
					if (!this.proveriPozicijuUMatrici(num, num8) && this.maybeHave[num, num8] == null && !array[num, num8])
					{
						flag = true;
					}
					num++;
				}
			}
		}
		// Per-fill counters go back to zero after the scan.
		this.CheckNullNum = 0;
		this.previousLoptice = 0f;
		// A fresh zeroed overTable makes the next fill's first spawn in each column start at y =
		// brojVrsta again.
		this.overTable = new int[this.brojKolona];
		// Bombs flagged destroyBombAgain and not already markedForDestroy get krecemSe set and
		// their flag cleared, so each flagged bomb is rearmed once.
		for (int num9 = 0; num9 < this.brojVrsta; num9++)
		{
			num = 0;
			while (num < this.brojKolona)
			{
				if (this.glavnaMatrica[num, num9] && this.glavnaMatrica[num, num9].destroyBombAgain && !this.glavnaMatrica[num, num9].markedForDestroy && this.glavnaMatrica[num, num9].tipLoptice.GemType == GemTypeEnum.Bomb)
				{
					this.glavnaMatrica[num, num9].destroyBombAgain = false;
					this.glavnaMatrica[num, num9].krecemSe = true;
				}
				num++;
			}
		}
		// With destroyAgain set, the UnistiPonovo coroutine is started by name and the method
		// returns, so the three flags below are not raised on this path.
		if (InGameManager.destroyAgain)
		{
			base.StartCoroutine("UnistiPonovo");
			return;
		}
		// Raised only on the path without destroyAgain, after the fill has set every gem moving.
		this.checkForMoves = true;
		this.proveriLance = true;
		InGameManager.readyToFall = true;
	}
}
