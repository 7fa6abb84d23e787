/*
 * Handles board input and tutorials: it turns screen taps into hit objects, selects gems, and
 * either commits a swap or bounces the two gems back. Committed swaps update move counters and the
 * character's animations, while an idle coroutine rotates the character's poses. Selection runs in
 * two calls on `selektujemLopticu`, isStart true then false, which share `selektovanaLoptica`;
 * (-1,-1) means nothing is selected. The activity tutorial highlights gems and polls
 * `HaveTeachGem` until a successful swap or `CloseTeach` clears it. It then waits for
 * `brojLopticaKojeSeKrecu` to empty and `potezDozvoljen` to return before the next step.
 */
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
	/// <summary>
	/// Returns true only when the cell holds a gem not marked for destroy; x and y are not
	/// range-checked, so they must lie inside the matrix.
	/// </summary>
	private bool proveriPozicijuUMatrici(int x, int y)
	{
		if (glavnaMatrica[x, y] == null)
		{
			return false;
		}
		if (glavnaMatrica[x, y].markedForDestroy)
		{
			return false;
		}
		return true;
	}

	private GameObject RaycastFunct(Vector3 v)
	{
		RaycastHit hitInfo;
		Ray ray = m_Camera.camera.ScreenPointToRay(v + Vector3.forward * 10f);
		int layerMask = 4097;
		// Any hit on an object not named "buyLife", and any miss, clears `kupovinaSrca`, so the
		// flag survives only a tap that lands on that object.
		if (Physics.Raycast(ray, out hitInfo, 500f, layerMask))
		{
			if (kupovinaSrca && hitInfo.transform.name != "buyLife")
			{
				kupovinaSrca = false;
			}
			return hitInfo.transform.gameObject;
		}
		if (kupovinaSrca)
		{
			kupovinaSrca = false;
		}
		return null;
	}

	/// <summary>
	/// Activates at most one of the three figures; any idx other than 1, 2 or 3 hides all of them.
	/// </summary>
	public void ShowGirl(int idx)
	{
		girl_normal.SetActive(idx == 1);
		girl_normal2.SetActive(idx == 2);
		girl_win.SetActive(idx == 3);
	}

	/// <summary>
	/// Runs forever once started, advancing `GirlRelaxTime` at most once per second. It pauses at
	/// one-second steps after the game ends, and frame by frame during a tutorial or while
	/// `girl_act` shows "haipa".
	/// </summary>
	private IEnumerator GirlRelax()
	{
		while (true)
		{
			if (endOfGame)
			{
				yield return new WaitForSeconds(1f);
				continue;
			}
			if (tutorijalActive)
			{
				yield return null;
				continue;
			}
			if (girl_act.gameObject.activeSelf && girl_act.AnimationName == "haipa")
			{
				yield return null;
				continue;
			}
			// A value already at 6 or more only waits a frame; the counter is advanced solely
			// below.
			if (GirlRelaxTime >= 6)
			{
				yield return null;
				continue;
			}
			GirlRelaxTime++;
			// From 0, six idle one-second ticks reach 6, reset to 0 and change pose, so a change
			// comes about every six seconds; each second-phase call to `selektujemLopticu` sets
			// the counter back to 0.
			if (GirlRelaxTime >= 6)
			{
				GirlRelaxTime = 0;
				// Toggles `girl_act2` between "heshui" and "xiuxian01"; only when it shows neither
				// does the change effect play and one of the two get picked at random.
				if (girl_act2.gameObject.activeSelf && girl_act2.AnimationName == "heshui")
				{
					ShowGirl(2);
					girl_act2.AnimationName = "xiuxian01";
				}
				else if (girl_act2.gameObject.activeSelf && girl_act2.AnimationName == "xiuxian01")
				{
					ShowGirl(2);
					girl_act2.AnimationName = "heshui";
				}
				else
				{
					eff_grilChange.Play();
					ShowGirl(2);
					// The integer overload excludes the upper bound, so this yields 0 or 1.
					int rand1 = UnityEngine.Random.Range(0, 2);
					if (rand1 == 0)
					{
						girl_act2.AnimationName = "heshui";
					}
					else
					{
						girl_act2.AnimationName = "xiuxian01";
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// With isStart true, records the tapped cell if its gem can move. With isStart false, treats
	/// the cell as the swap target. Returns true when a new selection is stored or a swap is
	/// committed, and false otherwise.
	/// </summary>
	public bool selektujemLopticu(Vector2 selekcija, bool isStart)
	{
		if (endOfGame)
		{
			return false;
		}
		if (!onece)
		{
			onece = true;
		}
		if (isStart)
		{
			if (selekcija == Vector2.one * -1f)
			{
				selektovanaLoptica = new Vector2(-1f, -1f);
				return false;
			}
			if (glavnaMatrica[(int)selekcija.x, (int)selekcija.y] != null)
			{
				if (glavnaMatrica[(int)selekcija.x, (int)selekcija.y].markedForDestroy)
				{
					return false;
				}
				// Frozen, frozen-bomb, stone-like and contagious gems cannot start a selection.
				if (glavnaMatrica[(int)selekcija.x, (int)selekcija.y].tipLoptice.GemType != GemTypeEnum.FrozenKillerBomb && glavnaMatrica[(int)selekcija.x, (int)selekcija.y].tipLoptice.GemType != GemTypeEnum.Frozen && !glavnaMatrica[(int)selekcija.x, (int)selekcija.y].tipLoptice.IsLikeStone() && glavnaMatrica[(int)selekcija.x, (int)selekcija.y].tipLoptice.GemType != GemTypeEnum.Contagious && glavnaMatrica[(int)selekcija.x, (int)selekcija.y].tipLoptice.gemType != GemTypeEnum.FrozenContagious)
				{
					selektovanaLoptica = selekcija;
					return true;
				}
				return false;
			}
			return false;
		}
		// Assumes the target cell holds a gem, since `gemScript` is used without a null check.
		GirlRelaxTime = 0;
		GemScript gemScript = glavnaMatrica[(int)selekcija.x, (int)selekcija.y];
		if (gemScript.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb || gemScript.tipLoptice.GemType == GemTypeEnum.Frozen || gemScript.tipLoptice.IsLikeStone() || gemScript.tipLoptice.GemType == GemTypeEnum.Contagious)
		{
			selektovanaLoptica = new Vector2(-1f, -1f);
			return false;
		}
		// Orthogonal neighbours are exactly 1 apart; a diagonal neighbour is about 1.41, so
		// (2,3)→(3,4) re-selects instead of swapping. With no prior selection, (-1,-1) to (0,0) is
		// also 1.41, so the tap becomes the selection. The SwapSoFar tool bypasses this.
		if (Vector2.Distance(selektovanaLoptica, selekcija) > 1f && m_PropToolsState != PropToolsEnum.SwapSoFar)
		{
			gemScript.SelektujSe(false);
			selektovanaLoptica = selekcija;
			return true;
		}
		// Under the swap tools, a pair with identical colour and type is refused: both are
		// deselected and the target becomes the new selection without spending a move.
		if (m_PropToolsState == PropToolsEnum.SwapSoFar || m_PropToolsState == PropToolsEnum.SwapBorder)
		{
			if (selektovanaLoptica.x != -1f && selektovanaLoptica.y != -1f)
			{
				GemScript gemScript2 = glavnaMatrica[(int)selektovanaLoptica.x, (int)selektovanaLoptica.y];
				if (gemScript.tipLoptice.GemColor == gemScript2.tipLoptice.GemColor && gemScript.tipLoptice.GemType == gemScript2.tipLoptice.GemType)
				{
					gemScript2.SelektujSe(false);
					gemScript.SelektujSe(false);
					selektovanaLoptica = selekcija;
					return false;
				}
			}
		}
		// `checkLanac` decides the outcome: true commits the swap and spends a move, false plays
		// the error sound and bounces both gems back.
		if (checkLanac(selekcija, selektovanaLoptica))
		{
			// `EndOfMove` fires only for ordinary swaps, not tool swaps.
			if (EndOfMove != null && m_PropToolsState == PropToolsEnum.None)
			{
				EndOfMove(null, null);
			}
			// Clearing `HaveTeachGem` is what releases the wait loop in `TutorialActivityTeach`;
			// tip animations are stopped on every live gem.
			if (HaveTeachGem)
			{
				HaveTeachGem = false;
				for (int i = 0; i < brojKolona; i++)
				{
					for (int j = 0; j < brojVrsta; j++)
					{
						if (!(glavnaMatrica[i, j] == null) && !glavnaMatrica[i, j].markedForDestroy)
						{
							glavnaMatrica[i, j].StopAnimTip();
						}
					}
				}
			}
			rocketEndMove = false;
			setRocket = true;
			shuffleInThisMove = false;
			destroyedContagious = false;
			onlyOnce = false;
			// `AquarTime` absorbs moves first: with AquarTime 2 and movesSoFar 10, two moves leave
			// 10 and the third makes 9.
			if (IsTurnMission() && m_PropToolsState == PropToolsEnum.None && movesSoFar > 0)
			{
				if (AquarTime > 0)
				{
					AquarTime--;
				}
				else
				{
					movesSoFar--;
				}
				if ((bool)turnSoFar)
				{
					turnSoFar.text = movesSoFar.ToString();
					turnSoFar.animation.Play("animaScoreNor");
				}
				// At five or fewer moves the warning figure, sprite and counter tint switch on and
				// `girl_act` plays "haipa", which also holds `GirlRelax` paused. At zero the
				// "animturns" clip stops and the scale resets.
				if (movesSoFar <= 5)
				{
					if (!girlAd.activeSelf)
					{
						girlAd.SetActive(true);
						girlAd.animation.Play();
						girlKeletonAnima.AnimationName = "haipa";
						girlKeletonAnima.Reset();
					}
					sprite_lunzi.spriteName = "hud_9";
					turnSoFar.color = new Color(1f, 0.92156863f, 0.015686275f, 1f);
					if (girl_act.AnimationName != "haipa")
					{
						ShowGirl(1);
						eff_grilChange.Play();
						girl_act.loop = true;
						girl_act.AnimationName = "haipa";
						girl_act.Reset();
					}
					turnSoFar.animation.Play();
					if (movesSoFar <= 0)
					{
						turnSoFar.animation.Stop("animturns");
						turnSoFar.transform.localScale = Vector3.one;
					}
				}
				else
				{
					// The integer range gives 1 to 99, so 40 of 99 outcomes pick "yinyue" and the
					// rest "zhanli".
					int girlRandRelax = UnityEngine.Random.Range(1, 100);
					ShowGirl(1);
					if (girlRandRelax <= 40)
					{
						ShowGirl(1);
						girl_act.loop = true;
						girl_act.AnimationName = "yinyue";
						girl_act.Reset();
					}
					else
					{
						ShowGirl(1);
						girl_act.loop = true;
						girl_act.AnimationName = "zhanli";
						girl_act.Reset();
					}
				}
			}
			else if (tipNivoa == GameTypes.ActivitySnowSlide)
			{
				movesSoFar++;
				ActivitySnowSofar--;
				if (ActivitySnowSofar > 0)
				{
					turnSoFar.animation.Play("animaScoreNor");
					turnSoFar.text = ActivitySnowSofar.ToString();
				}
				int girlRandRelax2 = UnityEngine.Random.Range(1, 100);
				ShowGirl(1);
				if (girlRandRelax2 <= 40)
				{
					girl_act.loop = true;
					girl_act.AnimationName = "yinyue";
					girl_act.Reset();
				}
				else
				{
					girl_act.loop = true;
					girl_act.AnimationName = "zhanli";
					girl_act.Reset();
				}
			}
			else if (tipNivoa == GameTypes.ActivityRocket)
			{
				movesSoFar++;
				if (ActivityRocketReset.Count > 0)
				{
					// Shows moves left until the first reset entry: entry 12 with movesSoFar 9
					// shows 3. A result of zero or less leaves the label unchanged, and an empty
					// list shows "~~".
					int left = ActivityRocketReset[0] - movesSoFar;
					if ((bool)turnSoFar && left > 0)
					{
						turnSoFar.text = left.ToString();
					}
				}
				else
				{
					turnSoFar.text = "~~";
				}
				int girlRandRelax3 = UnityEngine.Random.Range(1, 100);
				ShowGirl(1);
				if (girlRandRelax3 <= 40)
				{
					girl_act.loop = true;
					girl_act.AnimationName = "yinyue";
					girl_act.Reset();
				}
				else
				{
					girl_act.loop = true;
					girl_act.AnimationName = "zhanli";
					girl_act.Reset();
				}
			}
			// Every StartRain-th committed move subscribes `DoRainPrize` to `EndOfMoveRocket`;
			// StartRain 3 triggers on moves 3, 6, 9.
			if (StartRain > 0)
			{
				RainTurn++;
				if (RainTurn % StartRain == 0)
				{
					EndOfMoveRocket += DoRainPrize;
				}
			}
			// Both cells are recorded in `pomereneLoptice` and `brojLopticaKojeSeKrecu`, so later
			// passes check them for chains and wait for their motion.
			brojPomerenihLoptica = 0;
			objectToCheck1 = new Vector2(selektovanaLoptica.x, selektovanaLoptica.y);
			objectToCheck2 = new Vector2(selekcija.x, selekcija.y);
			Vector2 direction3 = Vector2.zero;
			GemScript gemScript3 = glavnaMatrica[(int)selektovanaLoptica.x, (int)selektovanaLoptica.y];
			gemScript3.Path = null;
			gemScript.Path = null;
			gemScript3.targetPolozajUmatrici = selekcija;
			gemScript3.krecemSe = true;
			gemScript3.brzinaKretanja = brzinaRokade;
			gemScript.targetPolozajUmatrici = selektovanaLoptica;
			gemScript.krecemSe = true;
			gemScript.brzinaKretanja = brzinaRokade;
			// SwapSoFar may join distant cells, so the full offset is used: (1,1)→(4,1) gives
			// (3,0). Other swaps clamp each axis to -1, 0 or 1.
			if (m_PropToolsState == PropToolsEnum.SwapSoFar)
			{
				direction3.x = selekcija.x - selektovanaLoptica.x;
				direction3.y = selekcija.y - selektovanaLoptica.y;
			}
			else
			{
				if (selekcija.x > selektovanaLoptica.x)
				{
					direction3.x = 1f;
				}
				else if (selekcija.x < selektovanaLoptica.x)
				{
					direction3.x = -1f;
				}
				if (selekcija.y > selektovanaLoptica.y)
				{
					direction3.y = 1f;
				}
				else if (selekcija.y < selektovanaLoptica.y)
				{
					direction3.y = -1f;
				}
			}
			// The two gems move in opposite directions toward each other's cell.
			gemScript.smerKretanja = -direction3;
			gemScript3.smerKretanja = direction3;
			// The matrix slots swap at once while the gems animate toward `targetPolozajUmatrici`,
			// so matrix reads after this see the post-swap layout.
			glavnaMatrica[(int)selektovanaLoptica.x, (int)selektovanaLoptica.y] = gemScript;
			glavnaMatrica[(int)selekcija.x, (int)selekcija.y] = gemScript3;
			pomereneLoptice[brojPomerenihLoptica] = selektovanaLoptica;
			brojPomerenihLoptica++;
			brojLopticaKojeSeKrecu.Add(glavnaMatrica[(int)selektovanaLoptica.x, (int)selektovanaLoptica.y]);
			pomereneLoptice[brojPomerenihLoptica] = selekcija;
			brojPomerenihLoptica++;
			brojLopticaKojeSeKrecu.Add(glavnaMatrica[(int)selekcija.x, (int)selekcija.y]);
			gemScript3.SelektujSe(false);
			selektovanaLoptica = new Vector2(-1f, -1f);
			// Blocks further input and flags the moved cells for the small chain check.
			potezDozvoljen = false;
			proveriLanceSmall = true;
			return true;
		}
		// Failed swap: the matrix is left unchanged. Each gem gets a two-point Path to the other's
		// cell and back, with `lanacUspesan` false.
		if (SoundManager.soundOn)
		{
			soundReplaceWrong.PlayOneShot(soundReplaceWrong.clip);
		}
		potezDozvoljen = false;
		Vector2 direction = Vector2.zero;
		GemScript gemScript5 = glavnaMatrica[(int)selektovanaLoptica.x, (int)selektovanaLoptica.y];
		gemScript = glavnaMatrica[(int)selekcija.x, (int)selekcija.y];
		gemScript5.SelektujSe(false);
		gemScript.SelektujSe(false);
		gemScript5.brzinaKretanja = brzinaRokade;
		gemScript.brzinaKretanja = brzinaRokade;
		gemScript.krecemSe = true;
		gemScript.lanacUspesan = false;
		gemScript.Path = new Vector2[2]
		{
			new Vector2(gemScript5.polozajUmatrici.x, gemScript5.polozajUmatrici.y),
			new Vector2(gemScript.polozajUmatrici.x, gemScript.polozajUmatrici.y)
		};
		gemScript5.krecemSe = true;
		gemScript5.lanacUspesan = false;
		gemScript5.Path = new Vector2[2]
		{
			new Vector2(gemScript.polozajUmatrici.x, gemScript.polozajUmatrici.y),
			new Vector2(gemScript5.polozajUmatrici.x, gemScript5.polozajUmatrici.y)
		};
		if (selekcija.x > selektovanaLoptica.x)
		{
			direction.x = 1f;
		}
		else if (selekcija.x < selektovanaLoptica.x)
		{
			direction.x = -1f;
		}
		if (selekcija.y > selektovanaLoptica.y)
		{
			direction.y = 1f;
		}
		else if (selekcija.y < selektovanaLoptica.y)
		{
			direction.y = -1f;
		}
		gemScript.smerKretanja = -direction;
		gemScript5.smerKretanja = direction;
		brojLopticaKojeSeKrecu.Add(gemScript);
		brojLopticaKojeSeKrecu.Add(gemScript5);
		selektovanaLoptica = new Vector2(-1f, -1f);
		// Input returns through `DozvoliPotez` after brzinaPada×240 seconds; for example,
		// brzinaPada 0.01 gives 2.4 s.
		Invoke("DozvoliPotez", brzinaPada * 4f * 60f);
		return false;
	}

	/// <summary>
	/// Stops the tip animation on up to two hint cells; each position is reset to (-1,-1) even when
	/// its cell is empty.
	/// </summary>
	private void StopAnimiranjeHinta()
	{
		if (animirana1 != Vector2.one * -1f)
		{
			if (glavnaMatrica[(int)animirana1.x, (int)animirana1.y] != null)
			{
				glavnaMatrica[(int)animirana1.x, (int)animirana1.y].StopAnimTip();
			}
			animirana1 = Vector2.one * -1f;
		}
		if (animirana2 != Vector2.one * -1f)
		{
			if (glavnaMatrica[(int)animirana2.x, (int)animirana2.y] != null)
			{
				glavnaMatrica[(int)animirana2.x, (int)animirana2.y].StopAnimTip();
			}
			animirana2 = Vector2.one * -1f;
		}
	}

	/// <summary>
	/// Keeps the first and last '|' segments and drops a middle segment whose key before ':' equals
	/// that of the segment before it in the input. "a:1|a:2|b:3|c:4" becomes "a:1|b:3|c:4". Input
	/// with no '|' comes back doubled, e.g. "x" gives "x|x".
	/// </summary>
	private string testRemoveDuplicate(string putanja)
	{
		StringBuilder stringBuilder = new StringBuilder();
		char[] separator = new char[1] { '|' };
		string[] array = putanja.Split(separator);
		stringBuilder.Append(array[0]).Append("|");
		for (int i = 1; i < array.Length - 1; i++)
		{
			char[] separator2 = new char[1] { ':' };
			char[] separator3 = new char[1] { ':' };
			if (array[i - 1].Split(separator2)[0] != array[i].Split(separator3)[0])
			{
				stringBuilder.Append(array[i]).Append("|");
			}
		}
		stringBuilder.Append(array[array.Length - 1]);
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Hides every tutorial panel and overlay and clears `HaveTeachGem`, which also ends the
	/// tutorial's wait for a swap.
	/// </summary>
	public void CloseTeach(GameObject obj = null)
	{
		TeachBian4xiao.SetActive(false);
		TeachDian4xiao.SetActive(false);
		TeachZaoqiu.SetActive(false);
		TeachJiaohuan1.SetActive(false);
		TeachJiaohuan2.SetActive(false);
		TeachJizhong.SetActive(false);
		Teachdiaoluo01.SetActive(false);
		Teachdiaoluo02.SetActive(false);
		Teachdiaoluo03.SetActive(false);
		Teachbox.SetActive(false);
		Teachjineng.SetActive(false);
		Teach22list.SetActive(false);
		Teach5xiaolist.SetActive(false);
		TeachTxiaolist.SetActive(false);
		Teach4xiaolist.SetActive(false);
		Teachdaoju1.SetActive(false);
		Teachdaoju2.SetActive(false);
		Teachdaoju3.SetActive(false);
		Teachdaoju4.SetActive(false);
		Teachdaoju5.SetActive(false);
		Sprite3xiaoheng.SetActive(false);
		Teachyindaobushu.SetActive(false);
		Teachyindaomubiao.SetActive(false);
		TeachThreeXiao.SetActive(false);
		TeachForeXiao.SetActive(false);
		TeachForeXiao2.SetActive(false);
		TeachFiveXiao.SetActive(false);
		TeachFiveXiao2.SetActive(false);
		TeachTXiao.SetActive(false);
		TeachTXiao2.SetActive(false);
		TeachTeshu.SetActive(false);
		TeachJelly.SetActive(false);
		HaveTeachGem = false;
		m_YindaoBack.SetActive(false);
		BackEmpty.SetActive(false);
	}

	public void DoTeachItem(GameObject obj)
	{
		if (obj.name.Contains("yindaotools"))
		{
			// Parses the text after the first 12 characters as a number; 2, 4 and 5 skip item use,
			// and any other n calls `DoButtonUseItem(n - 1)`, so 3 uses index 2.
			int num = int.Parse(obj.name.Remove(0, 12));
			if (num != 2 && num != 5 && num != 4)
			{
				DoButtonUseItem(num - 1);
			}
			GameObject x = GameObject.Find("yindao_dianji");
			UnityEngine.Object.Destroy(x);
			BackEmpty.SetActive(false);
		}
		else if (obj.name.Contains("yindaojineng"))
		{
			DoButtonProperSkill(null);
		}
		else if (obj.name.Contains("yindaobian4xiao"))
		{
			DoPropSwitchTo(string.Empty);
		}
		CloseTeach();
	}

	/// <summary>
	/// Activities teach only on level 1; normal levels teach on 1–6 and the listed higher levels.
	/// </summary>
	public bool IsTeachLevel()
	{
		if (IsActivity)
		{
			if (LoadLevel == 1)
			{
				return true;
			}
		}
		else if (LoadLevel <= 6 || LoadLevel == 8 || LoadLevel == 9 || LoadLevel == 10 || LoadLevel == 11 || LoadLevel == 12 || LoadLevel == 14 || LoadLevel == 16 || LoadLevel == 18 || LoadLevel == 22 || LoadLevel == 24)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts a tutorial when no completion flag is stored for the level, it is a teach level and
	/// the level was not reset. Activity tutorials also skip daily levels.
	/// </summary>
	public void NeedDoTeach()
	{
		HaveTeachGem = false;
		BackEmpty.SetActive(false);
		int tmp = 0;
		if (!elGameConfig.Get("tutorijalNivo" + LoadLevel, ref tmp) && IsTeachLevel() && !IsActivity && !ResetEd)
		{
			StartCoroutine("TutorialTeach");
		}
		else if (!elGameConfig.Get("tutorijalActivity" + LoadLevel, ref tmp) && IsTeachLevel() && IsActivity && !IsEveryDay && !ResetEd)
		{
			StartCoroutine("TutorialActivityTeach");
		}
		else if (!IsActivity)
		{
			// Non-activity levels without a tutorial apply a bonus tier by destiny count: up to 2
			// starts rain, 3–4 sets a mystical chance, more sets a prize item. The play count
			// rises for each such level.
			if (elSingleton<Player>.Instance.GetNeedDestiny(0))
			{
				if (elSingleton<Player>.Instance.GetDestinyCount() <= 2)
				{
					DoRain("4,6,15,20;5;1;2");
				}
				else if (elSingleton<Player>.Instance.GetDestinyCount() <= 4)
				{
					MySticalJilv = 0.1f;
					MySticalMax = 1;
				}
				else
				{
					PrizeItemId = new List<int>();
					PrizeItemId.Add(2);
					PrizeJilv = 0.1f;
					PrizeMax = 1;
				}
			}
			elSingleton<Player>.Instance.AddPlayCount();
		}
	}

	/// <summary>
	/// Walks the tutorial entries in order: for each non-empty entry it highlights the listed gems,
	/// waits until a successful swap or `CloseTeach` clears `HaveTeachGem`, and restores the board.
	/// </summary>
	private IEnumerator TutorialActivityTeach()
	{
		string[] TeachArray;
		elSingleton<DataBaseManager>.Instance.GetAcitivityTeachTable(LoadLevel, out TeachArray);
		tutorijalOnThisLevel = true;
		tutorijalActive = true;
		HaveTeachGem = true;
		BackEmpty.SetActive(true);
		int j = 0;
		while (j < TeachArray.Length)
		{
			if (TeachArray[j] != null && TeachArray[j] != string.Empty)
			{
				// Only level 1 shows the guide dialog. Entry index 0–6 picks its text, arrow pose
				// and hand path, and indexes past 6 keep the previous positions.
				if (LoadLevel == 1)
				{
					Sprite3xiaoheng.SetActive(true);
					GameObject tutText = Sprite3xiaoheng.transform.Find("tutText").gameObject;
					GameObject obj_jiantou = Sprite3xiaoheng.transform.Find("jiantou").gameObject;
					TweenPosition obj_shou = Sprite3xiaoheng.transform.Find("shou").GetComponent<TweenPosition>();
					if ((bool)tutText)
					{
						GameObject teachTex = tutText.transform.Find("TeachText").gameObject;
						string txtSw = string.Empty;
						switch (j)
						{
						case 0:
							txtSw = LanguageManager.guideText45;
							obj_jiantou.transform.localPosition = new Vector3(-169f, 70f, 300f);
							obj_jiantou.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
							obj_shou.from = new Vector3(-127f, 41f, 300f);
							obj_shou.to = new Vector3(-194f, 41f, 300f);
							break;
						case 1:
							txtSw = LanguageManager.guideText46;
							obj_jiantou.transform.localPosition = new Vector3(2f, 101f, 300f);
							obj_jiantou.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
							obj_shou.from = new Vector3(22f, 41f, 300f);
							obj_shou.to = new Vector3(22f, 108f, 300f);
							break;
						case 2:
							txtSw = LanguageManager.guideText47;
							obj_jiantou.transform.localPosition = new Vector3(170f, 69f, 300f);
							obj_jiantou.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
							obj_shou.from = new Vector3(230f, 41f, 300f);
							obj_shou.to = new Vector3(160f, 41f, 300f);
							break;
						case 3:
							txtSw = LanguageManager.guideText48;
							obj_jiantou.transform.localPosition = new Vector3(-175f, -140f, 300f);
							obj_jiantou.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
							obj_shou.from = new Vector3(-125f, -168f, 300f);
							obj_shou.to = new Vector3(-194f, -168f, 300f);
							break;
						case 4:
							txtSw = LanguageManager.guideText49;
							obj_jiantou.transform.localPosition = new Vector3(2f, -41f, 300f);
							obj_jiantou.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
							obj_shou.from = new Vector3(22f, -92f, 300f);
							obj_shou.to = new Vector3(22f, 28f, 300f);
							break;
						case 5:
							txtSw = LanguageManager.guideText50;
							obj_jiantou.transform.localPosition = new Vector3(2f, -174f, 300f);
							obj_jiantou.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
							obj_shou.from = new Vector3(22f, -236f, 300f);
							obj_shou.to = new Vector3(22f, -164f, 300f);
							break;
						case 6:
							txtSw = LanguageManager.guideText51;
							obj_jiantou.transform.localPosition = new Vector3(168f, -140f, 300f);
							obj_jiantou.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
							obj_shou.from = new Vector3(232f, -174f, 300f);
							obj_shou.to = new Vector3(152f, -174f, 300f);
							break;
						}
						if ((bool)teachTex)
						{
							teachTex.GetComponent<UILabel>().text = txtSw;
						}
						// A brief wait comes before the dialog's opening animation.
						yield return new WaitForSeconds(0.002f);
						tutText.animation.Play("duihuatanchuang_kai");
					}
				}
				else
				{
					HaveTeachGem = false;
				}
				// Brackets are stripped and the rest read as x,y pairs with y flipped as 8 − y:
				// "[2,3,3,3]" marks (2,5) and (3,5).
				TeachArray[j] = TeachArray[j].Replace("[", string.Empty);
				TeachArray[j] = TeachArray[j].Replace("]", string.Empty);
				char[] separator = new char[1] { ',' };
				string[] array = TeachArray[j].Split(separator);
				int TransId = 0;
				BackEmpty.SetActive(true);
				int i = 0;
				while (i < array.Length)
				{
					int x = int.Parse(array[i++]);
					int y = 8 - int.Parse(array[i++]);
					if ((bool)glavnaMatrica[x, y])
					{
						TransId++;
						// Only the first two occupied cells get the spinning ring, the teach flag
						// and z −10, and only these set `HaveTeachGem`. Every occupied listed cell
						// gets the frame and depth 31.
						if (TransId <= 2)
						{
							GameObject prefab = (GameObject)Resources.Load("GamePrefab/baiquan_xuanzhuan_xunhuan");
							GameObject Obj = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
							Obj.name = "baiquan_xuanzhuan_xunhuan";
							Obj.transform.parent = glavnaMatrica[x, y].transform;
							Obj.transform.localPosition = new Vector3(0f, 0f, 0f);
							HaveTeachGem = true;
							glavnaMatrica[x, y].m_IsTeach = true;
							glavnaMatrica[x, y].transform.localPosition = new Vector3(glavnaMatrica[x, y].transform.localPosition.x, glavnaMatrica[x, y].transform.localPosition.y, -10f);
						}
						// Markers stay as children after a step, so later steps re-activate an
						// existing frame instead of adding another.
						if (!glavnaMatrica[x, y].transform.Find("tubiao_biankuang"))
						{
							GameObject prefab2 = (GameObject)Resources.Load("GamePrefab/tubiao_biankuang");
							GameObject Obj2 = (GameObject)UnityEngine.Object.Instantiate(prefab2, Vector3.zero, Quaternion.identity);
							Obj2.name = "tubiao_biankuang";
							Obj2.transform.parent = glavnaMatrica[x, y].transform;
							Obj2.transform.localPosition = new Vector3(0f, 0f, 0f);
							Obj2.transform.localScale = Vector3.one;
						}
						else
						{
							glavnaMatrica[x, y].transform.Find("tubiao_biankuang").gameObject.SetActive(true);
						}
						UISprite tween = glavnaMatrica[x, y].sprtRenderer[0];
						tween.depth = 31;
						tween = glavnaMatrica[x, y].sprtRenderer[1];
						tween.depth = 31;
					}
				}
				while (HaveTeachGem)
				{
					yield return new WaitForSeconds(0.001f);
				}
				CloseTeach();
				// Resets every gem to depth 4 and hides both markers so the next step starts from
				// a plain board.
				for (int i2 = 0; i2 < brojKolona; i2++)
				{
					for (int j2 = 0; j2 < brojVrsta; j2++)
					{
						if ((bool)glavnaMatrica[i2, j2])
						{
							glavnaMatrica[i2, j2].m_IsTeach = false;
							UISprite tween = glavnaMatrica[i2, j2].sprtRenderer[0];
							tween.depth = 4;
							tween = glavnaMatrica[i2, j2].sprtRenderer[1];
							tween.depth = 4;
							Transform obj = glavnaMatrica[i2, j2].transform.Find("baiquan_xuanzhuan_xunhuan");
							if ((bool)obj)
							{
								obj.gameObject.SetActive(false);
							}
							obj = glavnaMatrica[i2, j2].transform.Find("tubiao_biankuang");
							if ((bool)obj)
							{
								obj.gameObject.SetActive(false);
							}
						}
					}
				}
			}
			// Runs even for empty entries: the next step waits until all moving gems stop and
			// input is allowed again.
			while (brojLopticaKojeSeKrecu.Count != 0 || !potezDozvoljen)
			{
				yield return new WaitForSeconds(0.01f);
			}
			j++;
		}
		// Clearing `tutorijalActive` lets `GirlRelax` resume counting.
		BackEmpty.SetActive(false);
		tutorijalActive = false;
		HaveTeachGem = false;
	}
}
