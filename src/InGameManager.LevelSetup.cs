/*
 * Builds the play board and level state for the level number in InGameManager.LoadLevel from a
 * table of string lines that DataBaseManager loads. A second table can overlay it when the teach
 * condition holds. One cursor, num, walks the level table in a fixed order: grid size and color
 * count, nine reserved board rows, transfer pairs, three star limits, the level type and its
 * fields, then per-type grids, drop rates, bomb rows, rocket data and optional trailing fields.
 * The color list brojassembly is built first because the random board fill and the collect-target
 * colors both index into it, and glavnaMatrica must be filled before bomb rows are applied to its
 * cells. Player singleton state and UI objects found by name are set up along the way, and the
 * method ends by starting the UseBuff coroutine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
	/// <summary>
	/// Resets flags, takes a life through the LifeManager object and then parses the level. If the
	/// level table or the needed teach table is missing, it prints a message and returns with no
	/// board built, after the life has been taken and the HUD reset.
	/// </summary>
	private void InicijalizujTablu()
	{

		// Clears the end and bomb flags and NeedNextLevel so none of that earlier state carries
		// into this board.
		this.EndOfSeccess = false;
		InGameManager.NeedNextLevel = 0;
		LevelSelectionScript.m_NewTeach = -1;
		this.NAllowGemDes = false;
		this.BombEnd = false;
		// SendMessage calls ReduceLife on the components of the object named LifeManager; every
		// call of this method that gets here charges it once, including calls that return early
		// below.
		GameObject.Find("LifeManager").SendMessage("ReduceLife");
		this.LabelText.text = LanguageManager.jindu_shengyubushu;
		// Skill energy and the proper skill are reset before the conditional grant below, so the
		// reset can never wipe out that grant.
		this.UpdateSkillEnergy();
		elSingleton<Player>.Instance.ResetProperSkill();
		// The proper skill is granted only when the player's m_ProperSkillLevel equals this level
		// and GetLevelStars returns -1 for it. For example, level 12 with -1 stars grants it,
		// while the same level with 0 or more stars does not.
		if ((int)elSingleton<Player>.Instance.m_ProperSkillLevel == InGameManager.LoadLevel && elSingleton<DataBaseManager>.Instance.GetLevelStars(InGameManager.LoadLevel) == -1)
		{
			elSingleton<Player>.Instance.GiveProperSkill();
		}
		GemScript gemScript;
		string text2;
		// Three increments start the read cursor at index 3, so this method never reads indices 0
		// to 2 of the level table; columns, rows and color count come from indices 3, 4 and 5.
		int num = 0;
		num++;
		num++;
		num++;
		// A local set of target widgets bound to objects named ButtonTarget01, ButtonTarget02 and
		// so on. They are hidden now and filled from the active collectCandy entries near the end
		// of the method.
		InGameManager.CandyForCollecting[] array = new InGameManager.CandyForCollecting[CollectCandyCount];
		for (int i = 0; i < CollectCandyCount; i++)
		{
			string name = string.Format("ButtonTarget0{0}", i + 1);
			array[i].Init(GameObject.Find(name), this);
			array[i].SetActive(false);
		}
		this.bringDownOnScreen = 0;
		// Every collect target is hidden, so only those that the level-type blocks below turn on
		// stay visible.
		for (int j = 0; j < CollectCandyCount; j++)
		{
			this.collectCandy[j].SetActive(false);
		}
		// Each HUD text is emptied and hidden. The level-type blocks re-enable only the ones their
		// type uses, and the later formatting steps check renderer.enabled to decide what to fill
		// in.
		if (this.timeSoFar != null)
		{
			this.timeSoFar.text = string.Empty;
			this.timeSoFar.renderer.enabled = false;
		}
		if (this.turnSoFar != null)
		{
			this.turnSoFar.text = string.Empty;
			this.turnSoFar.color = new Color(1f, 1f, 1f, 1f);
			this.turnSoFar.renderer.enabled = false;
		}
		if (this.scoreCapSoFar != null)
		{
			this.scoreCapSoFar.text = string.Empty;
			this.turnSoFar.color = new Color(1f, 1f, 1f, 1f);
			this.scoreCapSoFar.renderer.enabled = false;
		}
		if (this.scoreSoFar != null)
		{
			this.scoreSoFar.text = "0";
		}
		// A selected item slot is locked when its unlock level is non-zero and the level just
		// before it has no stars (GetLevelStars at or below 0); an unlock level of 5 checks the
		// stars of level 4. A locked slot shows the lock label with the ItemUseLock entry at k + 1
		// and hides its group.
		for (int k = 0; k < elSingleton<Player>.Instance.SelectItemMaxCount; k++)
		{
			this.m_ItemTools[k].SetProp(elSingleton<Player>.Instance.GetSelectItem(k));
			bool flag = elSingleton<DataBaseManager>.Instance.GetLevelStars(elSingleton<DataBaseManager>.Instance.GetUseItemLock((int)this.m_ItemTools[k].GetPropType()) - 1) <= 0;
			if (elSingleton<DataBaseManager>.Instance.GetUseItemLock((int)this.m_ItemTools[k].GetPropType()) != 0 && flag)
			{
				this.m_ItemTools[k].Onlock.SetActive(true);
				this.m_ItemTools[k].m_locktext.text = LanguageManager.locklevel.Replace("#", elSingleton<DataBaseManager>.Instance.ItemUseLock[k + 1].ToString());
				this.m_ItemTools[k].m_Group.SetActive(false);
			}
		}
		string[] array2;
		// array2 holds the level table lines, and every later read indexes into it through the
		// cursor num.
		if (!elSingleton<DataBaseManager>.Instance.GetTableLevel(InGameManager.LoadLevel, out array2))
		{
			MonoBehaviour.print(string.Format("Tables/TableLevel{0}", InGameManager.LoadLevel) + "Not exits");
			return;
		}
		string[] array3 = null;
		int num2 = 1;
		// The teach condition used throughout: elGameConfig.Get finds no "tutorijalNivo" entry for
		// this level, IsTeachLevel() is true and IsActivity is false. When it holds, the teach
		// table array3 must load or setup stops. When it does not hold, array3 stays null, and
		// each later read of array3 sits behind the same condition.
		if (!elGameConfig.Get("tutorijalNivo" + InGameManager.LoadLevel, ref num2) && this.IsTeachLevel() && !InGameManager.IsActivity && !elSingleton<DataBaseManager>.Instance.GetTutorijalTableLevel(InGameManager.LoadLevel, out array3))
		{
			MonoBehaviour.print("NoTeachData");
			return;
		}
		// The level gets its own copy of the player's use counts, so changes made to UseItemCount
		// during play leave the player's array as it was.
		this.UseItemCount = new int[elSingleton<Player>.Instance.m_UseItemCount.Length];
		Array.Copy(elSingleton<Player>.Instance.m_UseItemCount, this.UseItemCount, elSingleton<Player>.Instance.m_UseItemCount.Length);
		if (!elGameConfig.Get("tutorijalNivo" + InGameManager.LoadLevel, ref num2) && this.IsTeachLevel() && !InGameManager.IsActivity && array3[0] != string.Empty)
		{
			string[] array4 = array3[0].Split(new char[]
			{
				';'
			});
			for (int l = 0; l < array4.Length; l++)
			{
				string[] array5 = array4[l].Split(new char[]
				{
					','
				});
				for (int m = 0; m < elSingleton<Player>.Instance.SelectItemMaxCount; m++)
				{
					if ((int)this.m_ItemTools[m].GetPropType() == int.Parse(array5[0]))
					{
						this.m_ItemTools[m].AddItem(true, int.Parse(array5[1]));
					}
				}
			}
		}
		// Columns, rows and color count are read from indices 3, 4 and 5, which leaves the cursor
		// at 6, where the reserved board rows start.
		this.brojKolona = int.Parse(array2[num++]);
		this.brojVrsta = int.Parse(array2[num++]);
		this.brojRazlBoja = int.Parse(array2[num++]);
		// These offsets centre a board smaller than 9 by 9 cells of 70 units. Seven columns give
		// (9 - 7) * 0.5 * 70 = 70, and a full 9 give 0. Both offsets are added to every marker
		// position placed below.
		this.brojLRSym = (float)(9 - this.brojKolona) * 0.5f * 70f;
		this.brojUDSym = (float)(9 - this.brojVrsta) * 0.5f * 70f;
		// num3 records a teach color displaced by the player's constellation; -1 means the
		// constellation was already among the teach colors and nothing is replaced.
		int num3 = 0;
		if (!elGameConfig.Get("tutorijalNivo" + InGameManager.LoadLevel, ref num2) && this.IsTeachLevel() && !InGameManager.IsActivity && array3[2] != string.Empty)
		{
			string[] array6 = array3[2].Split(new char[]
			{
				','
			});
			this.brojRazlBoja = array6.Length;
			this.brojassembly = new GemColorEnum[this.brojRazlBoja];
			for (int n = 0; n < array6.Length; n++)
			{
				this.brojassembly[n] = (GemColorEnum)Gem.ConvertCharColorToNumber(array6[n][0]);
				if ((int)this.brojassembly[n] == elSingleton<Player>.Instance.m_constellation)
				{
					num3 = -1;
				}
			}
			if (num3 != -1 && this.brojassembly.Length > 0)
			{
				num3 = (int)this.brojassembly[0];
				this.brojassembly[0] = (GemColorEnum)elSingleton<Player>.Instance.m_constellation;
			}
		}
		else
		{
			// Without teach data, slot 0 holds the player's constellation. The other slots are
			// filled in ascending order, starting from 6 when the constellation is 6 or more and
			// from 0 otherwise, skipping the constellation. Constellation 2 with 4 colors gives
			// [2, 0, 1, 3]; constellation 7 with 3 colors gives [7, 6, 8].
			this.brojassembly = new GemColorEnum[this.brojRazlBoja];
			this.brojassembly[0] = (GemColorEnum)elSingleton<Player>.Instance.m_constellation;
			int num4 = 0;
			int num5 = 0;
			while (num5 < this.brojRazlBoja - 1)
			{
				GemColorEnum gemColorEnum;
				if (elSingleton<Player>.Instance.m_constellation >= 6)
				{
					gemColorEnum = (GemColorEnum)(6 + num4++);
				}
				else
				{
					gemColorEnum = (GemColorEnum)(0 + num4++);
				}
				if (this.brojassembly[0] != gemColorEnum)
				{
					this.brojassembly[++num5] = gemColorEnum;
				}
			}
		}
		// glavnaMatrica is indexed [column, row], with row 0 at the bottom; pomereneLoptice gets
		// one slot per cell.
		this.glavnaMatrica = new GemScript[this.brojKolona, this.brojVrsta];
		InGameManager.pomereneLoptice = new Vector2[this.brojVrsta * this.brojKolona];
		this.ResetBack();
		string text = string.Empty;
		int num6 = 0;
		// Rows are built from y = 0 upward while the table index counts down. With num starting at
		// 6, row y reads array2[11 + brojVrsta - num], so for 7 rows y = 0 reads index 12 and the
		// top row reads index 6. Teach rows are read the same way from array3, from index 2 +
		// brojVrsta down to 3.
		int num7 = this.brojVrsta - 1;
		while (num7 >= 0)
		{
			if (!elGameConfig.Get("tutorijalNivo" + InGameManager.LoadLevel, ref num2) && this.IsTeachLevel() && !InGameManager.IsActivity)
			{
				text = array3[8 + this.brojVrsta - num];
			}
			text2 = array2[11 + this.brojVrsta - num];
			num++;
			for (int num8 = 0; num8 < this.brojKolona; num8++)
			{
				// 'N' leaves the cell null. Any other character makes a gem, and that character is
				// passed to OfarbajSe as its second argument.
				if (text2[num8] != 'N')
				{
					// Each gem starts at rest on its own cell, with the fall speed, a downward
					// direction and no path.
					gemScript = ((UnityEngine.Object.Instantiate(this.lopticaObjekat, new Vector3((float)num8, (float)num6, 0f), Quaternion.identity) as GameObject).GetComponent<GemScript>() as GemScript);
					gemScript.transform.parent = this.lopticeHolder;
					gemScript.polozajUmatrici = new Vector2((float)num8, (float)num6);
					gemScript.targetPolozajUmatrici = new Vector2((float)num8, (float)num6);
					gemScript.krecemSe = false;
					gemScript.brzinaKretanja = InGameManager.brzinaPada;
					gemScript.smerKretanja = new Vector2(0f, -1f);
					gemScript.Path = null;
					gemScript.transform.name = "Loptica(Clone)";
					gemScript.ReSetPosAndScale(0f);
					int num9 = 0;
					int num10;
					// Teach boards take colors straight from the teach row; cells of the displaced
					// color num3 are painted in the player's constellation instead.
					if (!elGameConfig.Get("tutorijalNivo" + InGameManager.LoadLevel, ref num2) && this.IsTeachLevel() && !InGameManager.IsActivity)
					{
						num10 = Gem.ConvertCharColorToNumber(text[num8]);
						if (num10 == num3)
						{
							num10 = elSingleton<Player>.Instance.m_constellation;
						}
					}
					else
					{
						// In the random fill, a color index is redrawn while the two cells to the
						// left and the two cells below hold that color at least twice in total.
						// Rows fill bottom-up and columns left to right, so these neighbours
						// already exist. One matching cell on the left plus one below also counts
						// as 2 and forces a redraw.
						do
						{
							num9 = 0;
							num10 = UnityEngine.Random.Range(0, this.brojRazlBoja);
							if (num8 - 1 >= 0)
							{
								if (this.glavnaMatrica[num8 - 1, num6] != null && this.glavnaMatrica[num8 - 1, num6].tipLoptice.GemColor == this.brojassembly[num10])
								{
									num9++;
								}
								if (num8 - 2 >= 0 && this.glavnaMatrica[num8 - 2, num6] != null && this.glavnaMatrica[num8 - 2, num6].tipLoptice.GemColor == this.brojassembly[num10])
								{
									num9++;
								}
							}
							if (num6 - 1 >= 0)
							{
								if (this.glavnaMatrica[num8, num6 - 1] != null && this.glavnaMatrica[num8, num6 - 1].tipLoptice.GemColor == this.brojassembly[num10])
								{
									num9++;
								}
								if (num6 - 2 >= 0 && this.glavnaMatrica[num8, num6 - 2] != null && this.glavnaMatrica[num8, num6 - 2].tipLoptice.GemColor == this.brojassembly[num10])
								{
									num9++;
								}
							}
						}
						while (num9 >= 2);
					}
					// Teach colors in num10 are already color numbers, while random ones are
					// indexes into brojassembly and are mapped through it.
					if (!elGameConfig.Get("tutorijalNivo" + InGameManager.LoadLevel, ref num2) && this.IsTeachLevel() && !InGameManager.IsActivity)
					{
						gemScript.OfarbajSe(num10, text2[num8].ToString());
					}
					else
					{
						gemScript.OfarbajSe((int)this.brojassembly[num10], text2[num8].ToString());
					}
					this.glavnaMatrica[num8, num6] = gemScript;
					// foundContagious is set when any placed gem has the Contagious or
					// FrozenContagious type; this method never clears it.
					if (gemScript.tipLoptice.GemType == GemTypeEnum.Contagious || gemScript.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
					{
						this.foundContagious = true;
					}
				}
				else
				{
					this.glavnaMatrica[num8, num6] = null;
				}
			}
			num7--;
			num6++;
		}
		// The board block always takes nine table lines. Moving the cursor past the unused rows
		// leaves it at index 15 whatever brojVrsta is.
		for (int num11 = 0; num11 < 9 - this.brojVrsta; num11++)
		{
			num++;
		}
		// For each cell, transferBeginPos and transferEndPos hold the index of a transfer pair
		// that begins or ends there; -1 means none.
		this.maybeHave = new GemScript[this.brojKolona, this.brojVrsta];
		this.transferEndPos = new int[this.brojKolona, this.brojVrsta];
		this.transferBeginPos = new int[this.brojKolona, this.brojVrsta];
		for (int num12 = 0; num12 < this.brojKolona; num12++)
		{
			for (int num13 = 0; num13 < this.brojVrsta; num13++)
			{
				this.transferEndPos[num12, num13] = -1;
				this.transferBeginPos[num12, num13] = -1;
			}
		}
		// The transfer line (index 15) keeps the text from the first '[' to the last ']', drops
		// all brackets and splits on ','. Each pair uses six numbers: begin column, begin row,
		// begin flag, end column, end row and end flag. Rows are flipped with brojVrsta - 1 - row
		// to match the bottom-up board. A flag of 1 places a prefab from Resources at column * 70
		// + brojLRSym, row * 70 + brojUDSym, and the pair index num16 links the begin cell to the
		// end cell.
		string text3 = array2[num++];
		if (text3 != string.Empty)
		{
			char[] separator = new char[]
			{
				','
			};
			int num14 = text3.IndexOf("[");
			int num15 = text3.LastIndexOf("]");
			string value = text3.Substring(num14 + 1, num15 - num14);
			value = value.Replace("[", string.Empty);
			value = value.Replace("]", string.Empty);
			string[] array7 = value.Split(separator);
			int num16 = 0;
			int num17 = 0;
			while (num17 < array7.Length)
			{
				int num18 = int.Parse(array7[num17++]);
				int num19 = this.brojVrsta - 1 - int.Parse(array7[num17++]);
				int num20 = int.Parse(array7[num17++]);
				this.transferBeginPos[num18, num19] = num16;
				if (num20 == 1)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("GamePrefab/chukou") as GameObject) as GameObject;
					gameObject.transform.parent = this.lopticeHolder;
					gameObject.transform.localPosition = new Vector3((float)(num18 * 70) + this.brojLRSym, (float)(num19 * 70) + this.brojUDSym, 0f);
					gameObject.transform.localScale = Vector3.one;
				}
				num18 = int.Parse(array7[num17++]);
				num19 = this.brojVrsta - 1 - int.Parse(array7[num17++]);
				num20 = int.Parse(array7[num17++]);
				this.transferEndPos[num18, num19] = num16;
				if (num20 == 1)
				{
					GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("GamePrefab/rukou") as GameObject) as GameObject;
					gameObject2.transform.parent = this.lopticeHolder;
					gameObject2.transform.localPosition = new Vector3((float)(num18 * 70) + this.brojLRSym, (float)(num19 * 70) + this.brojUDSym, 0f);
					gameObject2.transform.localScale = Vector3.one;
				}
				num16++;
			}
		}
		// Star limits come from indices 16, 17 and 18, and the level type name from index 19. For
		// point levels the first limit also becomes the score cap.
		this.StarsLimit = new int[3];
		this.StarsLimit[0] = int.Parse(array2[num++]);
		this.StarsLimit[1] = int.Parse(array2[num++]);
		this.StarsLimit[2] = int.Parse(array2[num++]);
		this.SetStarsPosition();
		// Each known type name picks a GameTypes value and shows either the time sprite or the
		// step sprite; an unknown name falls back to PointsTurns and leaves the sprites as they
		// were.
		string text4 = array2[num++];
		if (text4 != null)
		{

			if (((text4 == "ScoreInTurns"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = false;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = true;
				this.tipNivoa = GameTypes.PointsTurns;
			} else if (((text4 == "ScoreInTime"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = true;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = false;
				this.tipNivoa = GameTypes.PointsTime;
			} else
			if (((text4 == "BringDownInTurns"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = false;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = true;
				this.tipNivoa = GameTypes.BringDownTurns;
			} else
			if (((text4 == "BringDownInTime"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = true;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = false;
				this.tipNivoa = GameTypes.BringDownTime;
			} else
			if (((text4 == "CollectInTurns"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = false;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = true;
				this.tipNivoa = GameTypes.CollectTurns;
			} else
			if (((text4 == "CollectInTime"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = true;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = false;
				this.tipNivoa = GameTypes.CollectTime;
			} else
			if (((text4 == "JellyInTurns"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = false;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = true;
				this.tipNivoa = GameTypes.JellyTurns;
			} else
			if (((text4 == "JellyInTime"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = true;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = false;
				this.tipNivoa = GameTypes.JellyTime;
			} else
			if (((text4 == "RocketInTurns"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = false;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = true;
				this.tipNivoa = GameTypes.RocketTurns;
			} else
			if (((text4 == "RocketInTime"))){
				GameObject.Find("SpriteTime").GetComponent<UISprite>().enabled = true;
				GameObject.Find("SpriteStep").GetComponent<UISprite>().enabled = false;
				this.tipNivoa = GameTypes.RocketTime;
			}else {
				this.tipNivoa = GameTypes.PointsTurns;
			}
		}
		else
		{
			this.tipNivoa = GameTypes.PointsTurns;
		}

		// Each type block reads its own fields in a fixed order starting at index 20, so where the
		// cursor ends after these blocks depends on the type. Turn types read a move count into
		// movesSoFar and startMoves; time types read seconds into secondsSoFar and startSeconds
		// and switch LabelText to the time label.
		InGameManager.startStars = 1;
		if (InGameManager.startStars == 1)
		{
			if (this.tipNivoa == GameTypes.PointsTurns)
			{
				this.levelScoreCap = this.StarsLimit[0];
				this.scoreSoFar.color = new Color(0f, 1f, 1f);
				InGameManager.movesSoFar = int.Parse(array2[num++]);
				this.obj_Collect.SetActive(false);
				InGameManager.startMoves = InGameManager.movesSoFar;
				if (this.scoreCapSoFar != null)
				{
					this.scoreCapSoFar.renderer.enabled = true;
				}
				if (this.turnSoFar != null)
				{
					this.turnSoFar.renderer.enabled = true;
				}
			}
			if (this.tipNivoa == GameTypes.PointsTime)
			{
				this.LabelText.text = LanguageManager.jindu_shengyushijian;
				this.levelScoreCap = this.StarsLimit[0];
				this.scoreSoFar.color = new Color(0f, 1f, 1f);
				InGameManager.secondsSoFar = int.Parse(array2[num++]);
				this.obj_Collect.SetActive(false);
				InGameManager.startSeconds = InGameManager.secondsSoFar;
				if (this.timeSoFar != null)
				{
					this.timeSoFar.renderer.enabled = true;
				}
				if (this.scoreCapSoFar != null)
				{
					this.scoreCapSoFar.renderer.enabled = true;
				}
			}
			// Bring-down levels read the count to bring down, then the moves. The count is added
			// to bringDownNumberToSpawn rather than assigned, and it is shown on the first collect
			// target.
			if (this.tipNivoa == GameTypes.BringDownTurns)
			{
				this.sprite_objPoint.gameObject.SetActive(false);
				this.obj_scoreText.transform.parent = this.sprite_objPoint02.transform;
				this.obj_scoreText.transform.localPosition = new Vector3(0f, -19f, 0f);
				this.scoreSoFar.color = new Color(0f, 0.45f, 1f);
				this.bringDownNumber = int.Parse(array2[num++]);
				this.bringDownNumberToSpawn += this.bringDownNumber;
				this.startBringDown = this.bringDownNumber;
				InGameManager.movesSoFar = int.Parse(array2[num++]);
				InGameManager.startMoves = InGameManager.movesSoFar;
				if (this.turnSoFar != null)
				{
					this.turnSoFar.renderer.enabled = true;
				}
				this.collectCandy[0].SetCollectType(CollectTypeEnum.DropDown);
				this.collectCandy[0].SetActive(true);
				this.collectCandy[0].SetNum(this.bringDownNumber, true);
			}
			if (this.tipNivoa == GameTypes.BringDownTime)
			{
				this.LabelText.text = LanguageManager.jindu_shengyushijian;
				this.sprite_objPoint.gameObject.SetActive(false);
				this.obj_scoreText.transform.parent = this.sprite_objPoint02.transform;
				this.obj_scoreText.transform.localPosition = new Vector3(0f, -19f, 0f);
				this.scoreSoFar.color = new Color(0f, 0.45f, 1f);
				this.bringDownNumber = int.Parse(array2[num++]);
				this.bringDownNumberToSpawn += this.bringDownNumber;
				InGameManager.secondsSoFar = int.Parse(array2[num++]);
				this.startBringDown = this.bringDownNumber;
				InGameManager.startSeconds = InGameManager.secondsSoFar;
				if (this.timeSoFar != null)
				{
					this.timeSoFar.renderer.enabled = true;
				}
				this.collectCandy[0].SetCollectType(CollectTypeEnum.DropDown);
				this.collectCandy[0].SetActive(true);
				this.collectCandy[0].SetNum(this.bringDownNumber, true);
			}
			// Targets are separated by ';'. A purely numeric entry counts any gem
			// (CollectTypeEnum.All). Otherwise the last character is turned into a type by
			// Gem.ReverseTypeFromToChar and the rest is the count, so "15X" gives count 15 with
			// the type for 'X'. Each target then gets a random color from brojassembly, redrawn
			// until it differs from the color of every earlier target.
			if (this.tipNivoa == GameTypes.CollectTurns)
			{
				this.sprite_objPoint.gameObject.SetActive(false);
				this.obj_scoreText.transform.parent = this.sprite_objPoint02.transform;
				this.obj_scoreText.transform.localPosition = new Vector3(0f, -19f, 0f);
				this.scoreSoFar.color = new Color(0f, 0.45f, 1f);
				char[] separator2 = new char[]
				{
					';'
				};
				string[] array8 = array2[num++].Split(separator2);
				bool flag2 = false;
				for (int num24 = 0; num24 < array8.Length; num24++)
				{
					int num25 = 0;
					this.collectCandy[num24].SetActive(true);
					this.collectCandy[num24].SetCollectType(CollectTypeEnum.All);
					if (int.TryParse(array8[num24], out num25))
					{
						this.collectCandy[num24].SetNum(num25, true);
					}
					else
					{
						this.collectCandy[num24].SetCollectType(Gem.ReverseTypeFromToChar(array8[num24][array8[num24].Length - 1].ToString()));
						this.collectCandy[num24].SetNum(int.Parse(array8[num24].Remove(array8[num24].Length - 1)), true);
					}
					do
					{
						flag2 = false;
						this.collectCandy[num24].SetColor(this.brojassembly[(int)Gem.RandomEnum<GemColorEnum>(0, this.brojRazlBoja)]);
						for (int num26 = 0; num26 < num24; num26++)
						{
							if (this.collectCandy[num24].GetColor() == this.collectCandy[num26].GetColor())
							{
								flag2 = true;
								break;
							}
						}
					}
					while (flag2);
				}
				InGameManager.movesSoFar = int.Parse(array2[num++]);
				InGameManager.startMoves = InGameManager.movesSoFar;
				if (this.turnSoFar != null)
				{
					this.turnSoFar.renderer.enabled = true;
				}
			}
			// Rocket targets are counts separated by ';', each placed on its own collect target of
			// type Rocket.
			if (this.tipNivoa == GameTypes.RocketTurns)
			{
				this.sprite_objPoint.gameObject.SetActive(false);
				this.obj_scoreText.transform.parent = this.sprite_objPoint02.transform;
				this.obj_scoreText.transform.localPosition = new Vector3(0f, -19f, 0f);
				this.scoreSoFar.color = new Color(0f, 0.45f, 1f);
				char[] separator3 = new char[]
				{
					';'
				};
				string[] array9 = array2[num++].Split(separator3);
				for (int num27 = 0; num27 < array9.Length; num27++)
				{
					this.collectCandy[num27].SetActive(true);
					this.collectCandy[num27].SetCollectType(CollectTypeEnum.Rocket);
					this.collectCandy[num27].SetNum(int.Parse(array9[num27]), true);
				}
				InGameManager.movesSoFar = int.Parse(array2[num++]);
				InGameManager.startMoves = InGameManager.movesSoFar;
				if (this.turnSoFar != null)
				{
					this.turnSoFar.renderer.enabled = true;
				}
			}
			if (this.tipNivoa == GameTypes.RocketTime)
			{
				this.LabelText.text = LanguageManager.jindu_shengyushijian;
				char[] separator4 = new char[]
				{
					';'
				};
				string[] array10 = array2[num++].Split(separator4);
				for (int num28 = 0; num28 < array10.Length; num28++)
				{
					this.collectCandy[num28].SetActive(true);
					this.collectCandy[num28].SetCollectType(CollectTypeEnum.Rocket);
					this.collectCandy[num28].SetNum(int.Parse(array10[num28]), true);
				}
				if (this.timeSoFar != null)
				{
					this.timeSoFar.renderer.enabled = true;
				}
				InGameManager.secondsSoFar = int.Parse(array2[num++]);
				InGameManager.startSeconds = InGameManager.secondsSoFar;
			}
			// Parses targets the same way as CollectTurns, then reads seconds instead of moves.
			if (this.tipNivoa == GameTypes.CollectTime)
			{
				this.LabelText.text = LanguageManager.jindu_shengyushijian;
				this.sprite_objPoint.gameObject.SetActive(false);
				this.obj_scoreText.transform.parent = this.sprite_objPoint02.transform;
				this.obj_scoreText.transform.localPosition = new Vector3(0f, -19f, 0f);
				this.scoreSoFar.color = new Color(0f, 0.45f, 1f);
				char[] separator5 = new char[]
				{
					';'
				};
				string[] array11 = array2[num++].Split(separator5);
				bool flag3 = false;
				for (int num29 = 0; num29 < array11.Length; num29++)
				{
					this.collectCandy[num29].SetActive(true);
					int num30 = 0;
					this.collectCandy[num29].SetCollectType(CollectTypeEnum.All);
					if (int.TryParse(array11[num29], out num30))
					{
						this.collectCandy[num29].SetNum(num30, true);
					}
					else
					{
						this.collectCandy[num29].SetCollectType(Gem.ReverseTypeFromToChar(array11[num29][array11[num29].Length - 1].ToString()));
						this.collectCandy[num29].SetNum(int.Parse(array11[num29].Remove(array11[num29].Length - 1)), true);
					}
					do
					{
						flag3 = false;
						this.collectCandy[num29].SetColor(this.brojassembly[(int)Gem.RandomEnum<GemColorEnum>(0, this.brojRazlBoja)]);
						for (int num31 = 0; num31 < num29; num31++)
						{
							if (this.collectCandy[num29].GetColor() == this.collectCandy[num31].GetColor())
							{
								flag3 = true;
								break;
							}
						}
					}
					while (flag3);
				}
				if (this.timeSoFar != null)
				{
					this.timeSoFar.renderer.enabled = true;
				}
				InGameManager.secondsSoFar = int.Parse(array2[num++]);
				InGameManager.startSeconds = InGameManager.secondsSoFar;
			}
			// Jelly levels read only a move or second count here; the jelly grid itself is read
			// after the bring-down grid below.
			if (this.tipNivoa == GameTypes.JellyTurns)
			{
				this.sprite_objPoint.gameObject.SetActive(false);
				this.obj_scoreText.transform.parent = this.sprite_objPoint02.transform;
				this.obj_scoreText.transform.localPosition = new Vector3(0f, -19f, 0f);
				this.scoreSoFar.color = new Color(0f, 0.45f, 1f);
				InGameManager.movesSoFar = int.Parse(array2[num++]);
				InGameManager.startMoves = InGameManager.movesSoFar;
				if (this.turnSoFar != null)
				{
					this.turnSoFar.renderer.enabled = true;
				}
			}
			if (this.tipNivoa == GameTypes.JellyTime)
			{
				this.LabelText.text = LanguageManager.jindu_shengyushijian;
				this.sprite_objPoint.gameObject.SetActive(false);
				this.obj_scoreText.transform.parent = this.sprite_objPoint02.transform;
				this.obj_scoreText.transform.localPosition = new Vector3(0f, -19f, 0f);
				this.scoreSoFar.color = new Color(0f, 0.45f, 1f);
				InGameManager.secondsSoFar = int.Parse(array2[num++]);
				InGameManager.startSeconds = InGameManager.secondsSoFar;
				if (this.timeSoFar != null)
				{
					this.timeSoFar.renderer.enabled = true;
				}
			}
		}
		// The timer shows minutes and seconds, each padded to two digits: 125 seconds splits into
		// 2 and 5 and shows "02:05", and 600 shows "10:00".
		if (this.timeSoFar != null && this.timeSoFar.renderer.enabled)
		{
			InGameManager.startSeconds = InGameManager.secondsSoFar;
			StringBuilder stringBuilder2 = new StringBuilder();
			int num54 = InGameManager.secondsSoFar / 60;
			int num55 = InGameManager.secondsSoFar % 60;
			if (num54 < 10)
			{
				stringBuilder2.Append("0").Append(num54);
			}
			else
			{
				stringBuilder2.Append(num54);
			}
			if (num55 < 10)
			{
				stringBuilder2.Append(":").Append("0").Append(num55);
			}
			else
			{
				stringBuilder2.Append(":").Append(num55);
			}
			if (this.timeSoFar != null)
			{
				this.timeSoFar.text = stringBuilder2.ToString();
			}
		}
		// The turn text shows the move count, and startMoves is set again so it matches movesSoFar
		// for whichever type set them.
		if (this.turnSoFar != null && this.turnSoFar.renderer.enabled)
		{
			InGameManager.startMoves = InGameManager.movesSoFar;
			this.turnSoFar.text = InGameManager.movesSoFar.ToString();
		}
		// scoreCapSoFar shows the cap only if a points block enabled its renderer.
		if (this.scoreCapSoFar.renderer.enabled)
		{
			this.scoreCapSoFar.text = this.levelScoreCap.ToString();
		}
		this.UpdateScoreRate();
		// Bring-down levels read another nine-line grid, with the first line read as the top row.
		// 'S' marks the start row and 'E' the end row for its column. Only one of each is kept per
		// column, because a later, lower line overwrites an earlier one.
		if (this.tipNivoa == GameTypes.BringDownTurns || this.tipNivoa == GameTypes.BringDownTime)
		{
			this.bringDownStartPos = new int[this.brojKolona];
			this.bringDownEndPos = new int[this.brojKolona];
			int num56 = 0;
			for (int num57 = 0; num57 < this.brojKolona; num57++)
			{
				this.bringDownEndPos[num57] = -1;
				this.bringDownStartPos[num57] = -1;
			}
			int num58 = 0;
			int num59 = this.brojVrsta - 1;
			while (num59 >= 0)
			{
				text2 = array2[num++];
				for (int num60 = 0; num60 < this.brojKolona; num60++)
				{
					if (text2[num60] == 'S')
					{
						this.bringDownStartPos[num60] = num59;
					}
					else if (text2[num60] == 'E')
					{
						this.bringDownEndPos[num60] = num59;
						num56++;
					}
				}
				num59--;
				num58++;
			}
			for (int num61 = 0; num61 < 9 - this.brojVrsta; num61++)
			{
				num++;
			}
			// A drop marker goes into every column that has an end row, half a cell below that
			// row; end row 0 sits at -0.5 * 70 + brojUDSym.
			for (int num62 = 0; num62 < this.brojKolona; num62++)
			{
				if (this.bringDownEndPos[num62] > -1)
				{
					GameObject gameObject3 = UnityEngine.Object.Instantiate(this.znakZaDrop) as GameObject;
					gameObject3.transform.parent = this.localHolder.transform;
					gameObject3.transform.localPosition = new Vector3((float)(num62 * 70) + this.brojLRSym, ((float)this.bringDownEndPos[num62] - 0.5f) * 70f + this.brojUDSym, 0f);
				}
			}
		}
		// For collect and rocket levels, totalCollect sums the counts on every collectCandy entry,
		// and totalSoFar starts equal to it.
		this.totalCollect = 0;
		if (this.tipNivoa == GameTypes.CollectTime || this.tipNivoa == GameTypes.CollectTurns)
		{
			for (int num63 = 0; num63 < this.collectCandy.Length; num63++)
			{
				this.totalCollect += this.collectCandy[num63].GetNum();
			}
		}
		if (this.tipNivoa == GameTypes.RocketTurns || this.tipNivoa == GameTypes.RocketTime)
		{
			for (int num64 = 0; num64 < this.collectCandy.Length; num64++)
			{
				this.totalCollect += this.collectCandy[num64].GetNum();
			}
		}
		this.totalSoFar = this.totalCollect;
		// Jelly levels read a nine-line grid of digits, top row first, where '0' means none. Any
		// other digit d makes a gem with its collider off, layer 2 and widget depth 1, stores it
		// in jellyMatrica, paints it with OfarbajSe(13, 12 + d) and adds d to totalJelly. For
		// example, '2' paints with 14 and adds 2.
		if (this.tipNivoa == GameTypes.JellyTime || this.tipNivoa == GameTypes.JellyTurns)
		{
			this.jellyMatrica = new GemScript[this.brojKolona, this.brojVrsta];
			int num65 = this.brojVrsta - 1;
			int num66 = this.brojVrsta - 1;
			while (num66 >= 0)
			{
				text2 = array2[num++];
				for (int num67 = 0; num67 < this.brojKolona; num67++)
				{
					char c = text2[num67];
					if (c.ToString() != "0")
					{
						gemScript = (UnityEngine.Object.Instantiate(this.lopticaObjekat, new Vector3((float)num67, (float)num65, 0f), Quaternion.identity) as GameObject).GetComponent<GemScript>();
						gemScript.name = "Jelly";
						gemScript.gameObject.layer = 2;
						gemScript.transform.parent = this.lopticeHolder;
						gemScript.polozajUmatrici = new Vector2((float)num67, (float)num65);
						gemScript.targetPolozajUmatrici = new Vector2((float)num67, (float)num65);
						gemScript.krecemSe = false;
						gemScript.brzinaKretanja = InGameManager.brzinaPada;
						gemScript.smerKretanja = new Vector2(0f, -1f);
						gemScript.Path = null;
						UIWidget component = gemScript.sprtRenderer[0].transform.GetComponent<UIWidget>();
						component.depth = 1;
						component = gemScript.sprtRenderer[1].transform.GetComponent<UIWidget>();
						component.depth = 1;
						gemScript.gameObject.collider.enabled = false;
						c = text2[num67];
						gemScript.OfarbajSe(13, 12 + int.Parse(c.ToString()));
						this.jellyMatrica[num67, num65] = gemScript;
						c = text2[num67];
						this.totalJelly += int.Parse(c.ToString());
						gemScript.ReSetPosAndScale(0f);
					}
				}
				num66--;
				num65--;
			}
			for (int num68 = 0; num68 < 9 - this.brojVrsta; num68++)
			{
				num++;
			}
			// startJelly keeps the starting total, and the first collect target shows that total
			// as a Jelly target.
			this.startJelly = this.totalJelly;
			this.collectCandy[0].SetActive(true);
			this.collectCandy[0].SetCollectType(CollectTypeEnum.Jelly);
			this.collectCandy[0].SetNum(this.totalJelly, true);
		}
		// verovatnocaPadanja falls back to 0 when its line is not a number, but the bomb rate and
		// default that follow use Parse and throw on bad text.
		if (!float.TryParse(array2[num++], NumberStyles.Number, CultureInfo.InvariantCulture, out this.verovatnocaPadanja))
		{
			this.verovatnocaPadanja = 0f;
		}
		this.bombDropRate = float.Parse(array2[num++], CultureInfo.InvariantCulture);
		this.bombDefault = int.Parse(array2[num++]);
		// Bomb rows give two characters per column, top row first. "00" means no bomb; any other
		// pair is parsed and passed to ActivateBomb on the gem already in glavnaMatrica. For
		// example, "0712" activates 7 on column 0 and 12 on column 1.
		int num69 = 0;
		int num70 = this.brojVrsta - 1;
		while (num70 >= 0)
		{
			text2 = array2[num++];
			for (int num71 = 0; num71 < this.brojKolona; num71++)
			{
				if ((text2[2 * num71] + string.Empty + text2[2 * num71 + 1]).ToString() != "00")
				{
					this.glavnaMatrica[num71, num70].ActivateBomb(int.Parse(text2[2 * num71] + string.Empty + text2[2 * num71 + 1]));
				}
			}
			num70--;
			num69++;
		}
		// The bomb rows form another nine-line block, so the cursor is again moved past the unused
		// rows.
		for (int num72 = 0; num72 < 9 - this.brojVrsta; num72++)
		{
			num++;
		}
		char[] separator14 = new char[]
		{
			'$'
		};
		// Rocket positions are "x:y" entries separated by '$'. The piece after the last '$' is
		// ignored, a y of "-1" is stored as -1 without parsing, and rocketPositions has one slot
		// per column.
		string[] array20 = array2[num++].Split(separator14);
		this.rocketPositions = new Vector2[this.brojKolona];
		for (int num73 = 0; num73 < array20.Length - 1; num73++)
		{
			char[] separator15 = new char[]
			{
				':'
			};
			char[] separator16 = new char[]
			{
				':'
			};
			this.rocketPositions[num73] = new Vector2(float.Parse(array20[num73].Split(separator15)[0], CultureInfo.InvariantCulture), (!(array20[num73].Split(separator16)[1] == "-1")) ? float.Parse(array20[num73].Split(new char[]
			{
				':'
			})[1], CultureInfo.InvariantCulture) : -1f);
		}
		this.rocketRate = float.Parse(array2[num++], CultureInfo.InvariantCulture);
		this.chameleonRate = float.Parse(array2[num++], CultureInfo.InvariantCulture);
		// Time levels start the gameCountDown coroutine by name.
		if (this.IsTimeMission())
		{
			base.StartCoroutine("gameCountDown");
		}
		// proveriLance and onlyOnce are set before checkForAvaiableMoves runs on the finished
		// board.
		this.proveriLance = true;
		this.onlyOnce = false;
		this.checkForAvaiableMoves();
		Resources.UnloadUnusedAssets();
		// The remaining fields are optional and read only while the cursor is still inside the
		// table: first a "rate;max" pair, then prize data as "ids;rate;max" with the ids separated
		// by ','.
		if (num < array2.Length)
		{
			string text5 = array2[num++];
			if (text5 != string.Empty)
			{
				char[] separator17 = new char[]
				{
					';'
				};
				string[] array21 = text5.Split(separator17);
				this.MySticalJilv = float.Parse(array21[0], CultureInfo.InvariantCulture);
				this.MySticalMax = int.Parse(array21[1]);
			}
		}
		if (num < array2.Length)
		{
			string text6 = array2[num++];
			if (text6 != string.Empty)
			{
				char[] separator18 = new char[]
				{
					','
				};
				char[] separator19 = new char[]
				{
					';'
				};
				string[] array22 = text6.Split(separator19);
				string[] array23 = array22[0].Split(separator18);
				this.PrizeItemId = new List<int>();
				for (int num76 = 0; num76 < array23.Length; num76++)
				{
					this.PrizeItemId.Add(int.Parse(array23[num76]));
				}
				this.PrizeJilv = float.Parse(array22[1], CultureInfo.InvariantCulture);
				this.PrizeMax = int.Parse(array22[2]);
			}
		}
		// For pass and lose prizes, activity levels take three separate lines for PassPrize, while
		// other levels split one line on '&'. LosePrize always comes from one line split on '&'
		// and is handed to dlgLose.
		if (num < array2.Length)
		{
			char[] separator20 = new char[]
			{
				'&'
			};
			if (InGameManager.IsActivity)
			{
				this.PassPrize = new string[3];
				this.PassPrize[0] = array2[num++];
				this.PassPrize[1] = array2[num++];
				this.PassPrize[2] = array2[num++];
			}
			else
			{
				this.PassPrize = array2[num++].Split(separator20);
			}
			this.LosePrize = array2[num++].Split(separator20);
			this.dlgLose.SetItem(this.LosePrize);
		}
		// Under the teach condition, the last teach line keeps the text between the first '[' and
		// the last ']' and removes the brackets. It then takes the first whitespace-separated
		// token and splits it on ';' into up to three teach entries, after which BackEmpty is
		// shown.
		if (!elGameConfig.Get("tutorijalNivo" + InGameManager.LoadLevel, ref num2) && this.IsTeachLevel() && !InGameManager.IsActivity)
		{
			string text7 = array3[array3.Length - 1];
			if (text7 != string.Empty)
			{
				char[] separator21 = new char[]
				{
					';'
				};
				int num77 = text7.IndexOf("[");
				int num78 = text7.LastIndexOf("]");
				string value2 = text7.Substring(num77 + 1, num78 - num77);
				value2 = value2.Replace("[", string.Empty);
				value2 = value2.Replace("]", string.Empty);
				string[] array24 = value2.Split(new char[0]);
				string[] array25 = array24[0].Split(separator21);
				if (array25.Length > 0)
				{
					this.m_TeachOne = array25[0];
				}
				if (array25.Length > 1)
				{
					this.m_TeachTwo = array25[1];
				}
				if (array25.Length > 2)
				{
					this.m_TeachThree = array25[2];
				}
				this.BackEmpty.SetActive(true);
			}
		}
		// Active collect targets are copied into the local ButtonTarget widgets at the same index,
		// with their count, color and type.
		int num79 = 0;
		for (int num80 = 0; num80 < CollectCandyCount; num80++)
		{
			if (this.collectCandy[num80].GetActive())
			{
				num79++;
				array[num80].SetActive(true);
				array[num80].SetNum(this.collectCandy[num80].GetNum(), true);
				array[num80].SetColor(this.collectCandy[num80].GetColor());
				array[num80].SetCollectType(this.collectCandy[num80].GetCollectType());
			}
		}
		// The widgets are spread around targetPx1 and targetPx2: one sits midway, two sit on the
		// two points, and three are spaced half the gap apart. With 100 and 200, three widgets go
		// to 50, 150 and 250.
		if (num79 == 1)
		{
			array[0].SetX(this.targetPx1 + (this.targetPx2 - this.targetPx1) / 2f);
		}
		else if (num79 == 2)
		{
			array[0].SetX(this.targetPx1);
			array[1].SetX(this.targetPx2);
		}
		else if (num79 == 3)
		{
			array[0].SetX(this.targetPx1 - (this.targetPx2 - this.targetPx1) / 2f);
			array[1].SetX(this.targetPx1 + (this.targetPx2 - this.targetPx1) / 2f);
			array[2].SetX(this.targetPx2 + (this.targetPx2 - this.targetPx1) / 2f);
		}
		UILabel component2 = GameObject.Find("scoreText11").GetComponent<UILabel>();
		UILabel component3 = GameObject.Find("scoreText22").GetComponent<UILabel>();
		component2.enabled = false;
		component3.enabled = false;
		// Point levels fill the target text with array2[16], the first star limit line, and hide
		// the score cap text enabled earlier.
		if (this.tipNivoa == GameTypes.PointsTurns || this.tipNivoa == GameTypes.PointsTime)
		{
			component2.text = LanguageManager.targetText.Replace("#", array2[16]);
			component3.text = string.Empty;
			component2.enabled = true;
			this.scoreCapSoFar.renderer.enabled = false;
		}
		if (this.tipNivoa == GameTypes.CollectTime || this.tipNivoa == GameTypes.CollectTurns)
		{
			component2.text = string.Empty;
			component3.text = LanguageManager.target1Text;
			component3.enabled = true;
		}
		if (this.tipNivoa == GameTypes.JellyTime || this.tipNivoa == GameTypes.JellyTurns)
		{
			component2.text = string.Empty;
			component3.text = LanguageManager.target2Text;
			component3.enabled = true;
		}
		// Bring-down levels put array2[20], the bring-down count their type block read, into the
		// target text.
		if (this.tipNivoa == GameTypes.BringDownTime || this.tipNivoa == GameTypes.BringDownTurns)
		{
			component2.text = string.Empty;
			component3.text = LanguageManager.target3Text.Replace("#", array2[20]);
			component3.enabled = true;
		}
		this.target.SetActive(false);
		base.StartCoroutine(this.UseBuff());
	}
}
