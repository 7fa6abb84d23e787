/*
 * Builds the board and HUD for an activity level from one table row of strings, then keeps a
 * rocket warning effect running. InitActivityTab resets round state and hides the constellation
 * progress and score widgets. It then fetches the level row and walks it with a single cursor,
 * valueID, so each field's position depends on the fields read before it: star thresholds, mode,
 * board size, gem layout, then mode data and prizes. Snow-slide and rocket modes add handlers to
 * the static EndOfMoveRocket event, and rocket mode also starts RocketEffIE, which reacts each
 * time the board settles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class InGameManager : MonoBehaviour {

	/// <summary>
	/// Needs IsActivity, IsEveryDay and LoadLevel set before it runs. If no table row is found, it
	/// returns after the HUD reset but before stars, board or mode data exist.
	/// </summary>
	private void InitActivityTab() {
		if (!InGameManager.IsActivity) {
			return;
		}

		EndOfSeccess = false;
        LevelSelectionScript.m_NewTeach = -1;
		NeedNextLevel = 0;
		NAllowGemDes = false;
		BombEnd = false;

		Player.Instance.ResetProperSkill();
        this.obj_Collect.SetActive(false);
        
		this.LabelText.text = LanguageManager.jindu_shengyubushu;
		GameObject outobj = GameObject.Find("xingzuocount");
		if (outobj != null)
		{
			outobj.SetActive(false);
		}
		outobj = GameObject.Find("xingzuojindu");
		if (outobj != null)
		{
			outobj.SetActive(false);
		}

		this.target.SetActive(true);
		this.target.animation.Play("target");

		this.toolBar.transform.localScale = Vector3.zero;
		this.sprite_objPoint.gameObject.SetActive(false);
		GameObject skillObj = GameObject.Find("ButtonProperSkill");
		skillObj.SetActive(false);
		this.XingzuoJindu.SetActive(false);
		this.obj_scoreText.SetActive(false);
		
		string content;
		// tmpCandy and collectCandy are the same array, so calling Init on tmpCandy entries fills
		// collectCandy. Slot i binds to the object named ButtonTarget0 followed by i+1, for
		// example ButtonTarget01 for slot 0.
		CandyForCollecting[] tmpCandy = new CandyForCollecting[this.CollectCandyCount];
		this.collectCandy = tmpCandy;
		// Copies into a fresh array, so item use during this level changes UseItemCount and not
		// Player.Instance.m_UseItemCount.
		this.UseItemCount = new int[Player.Instance.m_UseItemCount.Length];
		Array.Copy(Player.Instance.m_UseItemCount, this.UseItemCount, Player.Instance.m_UseItemCount.Length);
		for (int i = 0; i < this.CollectCandyCount; i++)
		{
			string handle = string.Format("ButtonTarget0{0}", i + 1);
			GameObject obj = GameObject.Find(handle);
			tmpCandy[i].Init(obj, this);
			tmpCandy[i].SetActive(false);
			
		}
		
		this.bringDownOnScreen = 0;
		for (int i = 0; i < this.CollectCandyCount; i++)
		{
			this.collectCandy[i].SetActive(false);
		}
		
		if(this.timeSoFar) {
			this.timeSoFar.text = string.Empty;
			this.timeSoFar.renderer.enabled = false;
		}
		if(this.turnSoFar) {
			this.turnSoFar.text = string.Empty;
			this.turnSoFar.color = new Color(1,1,1,1);
			this.turnSoFar.renderer.enabled = false;
		}
		if(this.scoreCapSoFar) {
			this.scoreCapSoFar.text = string.Empty;
			this.scoreCapSoFar.color = new Color(1,1,1,1);
			this.scoreCapSoFar.renderer.enabled = false;
		}
		if(this.scoreSoFar)
			this.scoreSoFar.text = "0";

		
		for (int k = 0; k < Player.Instance.SelectItemMaxCount; ++k)
		{
			this.m_ItemTools[k].SetProp(Player.Instance.GetSelectItem(k));
			// An item is locked only when its unlock level is nonzero and above the current level.
			// For example, unlock level 12 at LoadLevel 8 locks it, while unlock level 0 never
			// does.
			if(DataBaseManager.Instance.GetUseItemLock((int)this.m_ItemTools[k].GetPropType()) != 0 && 
				DataBaseManager.Instance.GetUseItemLock((int)this.m_ItemTools[k].GetPropType()) > LoadLevel)
			{
				this.m_ItemTools[k].Onlock.SetActive(true);
				this.m_ItemTools[k].m_locktext.text = LanguageManager.lockhuodong;
				this.m_ItemTools[k].m_Group.SetActive(false);
			}
			
			
		}
		
		
		
		
		
		string[] strValue;
		
		// Everyday levels and other activity levels come from different tables, but both rows are
		// parsed with the same field layout below.
		if (IsEveryDay)
		{
			if (!DataBaseManager.Instance.GetTabelLevelEveryDay(LoadLevel, out strValue))
			{
				UnityEngine.MonoBehaviour.print("NoActivityData");
				return;
			}
		}
		else
		{
			if (!DataBaseManager.Instance.GetActivityTableLevel(LoadLevel, out strValue))
			{
				UnityEngine.MonoBehaviour.print("NoActivityData");
				return;
			}
		}
		
		
		// The five skipped fields put the star thresholds at indices 5 to 7, the mode name at 8,
		// then columns, rows and colour count at 9 to 11. After that, valueID is 12.
		int valueID = 0;
		valueID++;		//dSkillId
		valueID++;		//iSkillID_Dn
		valueID++;		//NeedPoint
		valueID++;		//Sequence
		valueID++;		//Score Goal
		this.StarsLimit = new int[3];
		this.StarsLimit[0] = int.Parse(strValue[valueID++]);
		this.StarsLimit[1] = int.Parse(strValue[valueID++]);
		this.StarsLimit[2] = int.Parse(strValue[valueID++]);
        this.SetStarsPosition();
		
		
		// An unrecognised mode string leaves tipNivoa unchanged, and every later branch tests
		// tipNivoa.
		string fTipNivoa = strValue[valueID++];
		if (fTipNivoa == "StepByStep")
			{
				this.tipNivoa = GameTypes.ActivityStepByStep;
			}
			else if (fTipNivoa == "StepRocket")
			{
				this.tipNivoa = GameTypes.ActivityRocket;
			}
		else if (fTipNivoa == "StipEarth")
			{
				this.tipNivoa = GameTypes.ActivityEarth;
			}
		else if (fTipNivoa == "StepSnowSlide")
		{
			this.tipNivoa = GameTypes.ActivitySnowSlide;
		}
		
		this.brojKolona = int.Parse(strValue[valueID++]);
		this.brojVrsta = int.Parse(strValue[valueID++]);
		this.brojRazlBoja = int.Parse(strValue[valueID++]);
		
		// Half of the unused width or height of a nine-cell grid at 70 units per cell. For
		// example, 7 columns give (9-7)*0.5*70 = 70.
		this.brojLRSym = (9 - this.brojKolona) * 0.5f * 70;
		this.brojUDSym = (9 - this.brojVrsta) * 0.5f * 70;

		this.brojassembly = new GemColorEnum[this.brojRazlBoja];
		this.brojassembly[0] = (GemColorEnum)Player.Instance.m_constellation;
		// The palette starts with the constellation colour and is filled in enum order, skipping
		// that colour. For example, constellation 2 with 4 colours yields 0 and 1, skips 2, takes
		// 3, and gives the palette {2,0,1,3}.
		int ccc1 = 0, ccc2 = 0;
		for ( ; ccc2 < this.brojRazlBoja - 1; )
		{
			GemColorEnum rand;
			// Colours 0 to 5 and colours 6 and up form separate groups. Candidates start at the
			// first value of the constellation's group, and the fill stops if a candidate would
			// cross into the other group.
			if (Player.Instance.m_constellation >= 6)
			{
				rand = (GemColorEnum)(6 + ccc1++);
			}
			else
			{
				rand = (GemColorEnum)(0 + ccc1++);
			}
			if (this.brojassembly[0] != rand)
			{
				//判断是否需要水晶宝石
				if ((int)this.brojassembly[0] <= 5 && (int)rand > 5)
				{
					//需要火晶的情况下，不存在火晶宝石，则不进行存储
					break;
				}
				else
				{
					if ((int)this.brojassembly[0] > 5 && (int)rand <= 5)
					{
						//需要水晶的情况下，不存在水晶宝石，则不进行存储
						break;
					}
					else
					{
						this.brojassembly[++ccc2] = rand;
					}
				}	
				
			}
		}
		
		this.glavnaMatrica = new GemScript[this.brojKolona, this.brojVrsta];
		InGameManager.pomereneLoptice = new Vector2[this.brojVrsta * this.brojKolona];
		// glavnaMatrica must be allocated before ResetBack and before gems are stored in it.
		// pomereneLoptice is static and is resized for each new board.
		this.ResetBack();
		
		
		string fStepByStepOBJ = string.Empty;
		int h = 0;
		// Earth mode fills the board through FallEarth and never moves valueID past 12, so its
		// next field read is index 12.
		if (this.tipNivoa == GameTypes.ActivityEarth)
		{
			this.FallEarth();
		}
		else
		{
			// Rows are read top-first from the table but stored bottom-up: h=0 is the bottom
			// matrix row. With 7 rows, row strings sit at indices 12 to 18, and index 18 becomes
			// h=0.
			for (int i = this.brojVrsta - 1; i >= 0; --i)
			{
				if (this.tipNivoa == GameTypes.ActivityStepByStep)
				{
					// Step-by-step colour rows sit ten fields after their layout rows. With 7 rows
					// they occupy indices 22 to 28, and the first one read (index 28) pairs with
					// layout index 18.
					fStepByStepOBJ = strValue[this.brojVrsta + 33 - valueID];
				}
				
				content = strValue[this.brojVrsta + 23 - valueID];
				++valueID;
				
				
				for (int j = 0; j < this.brojKolona; ++j)
				{
					// The character 'N' leaves the cell empty (null). Any other character is
					// passed to OfarbajSe as the gem's type code.
					if (content[j] != 'N')
					{
						GemScript tmpScript = (Instantiate(this.lopticaObjekat, new Vector3(j, h, 0), Quaternion.identity) as GameObject).GetComponent<GemScript>();
						tmpScript.transform.parent = this.lopticeHolder;
						tmpScript.polozajUmatrici = new Vector2(j, h);
						tmpScript.targetPolozajUmatrici = new Vector2(j, h);
						tmpScript.krecemSe = false;
						tmpScript.brzinaKretanja = brzinaPada;
						tmpScript.smerKretanja = new Vector2(0, -1);
						tmpScript.Path = null;
						
						tmpScript.transform.name = "Loptica(Clone)";
						tmpScript.ReSetPosAndScale();
						int ofarbajINT;
						int za = 0;
						if (this.tipNivoa == GameTypes.ActivityStepByStep)
						{
							ofarbajINT = Gem.ConvertCharColorToNumber(fStepByStepOBJ[j]);
						}
						else
						{
							// Rerolls until fewer than two of the up to four neighbours (two to
							// the left, two below) share the candidate colour. This rules out a
							// ready-made run of three, and also rejects one match left plus one
							// below.
							do 
							{
								za = 0;
								ofarbajINT = UnityEngine.Random.Range(0, this.brojRazlBoja);
								if (j - 1 >= 0)//horizontal left
								{
									if (this.glavnaMatrica[j - 1, h] != null && 
										this.glavnaMatrica[j - 1, h].tipLoptice.GemColor == this.brojassembly[ofarbajINT])
										za++;
									if (j - 2 >= 0)
									{
										if (this.glavnaMatrica[j - 2, h] != null && 
											this.glavnaMatrica[j - 2, h].tipLoptice.GemColor == this.brojassembly[ofarbajINT])
											za++;
									}
								}
								
								if (h - 1 >= 0)//vertical below
								{
									if (this.glavnaMatrica[j, h - 1] != null && 
										this.glavnaMatrica[j, h - 1].tipLoptice.GemColor == this.brojassembly[ofarbajINT])
										za++;
									if (h - 2 >= 0)
									{
										if (this.glavnaMatrica[j, h - 2] != null && 
											this.glavnaMatrica[j, h - 2].tipLoptice.GemColor == this.brojassembly[ofarbajINT])
											za++;
									}
								}
							} while (za >= 2);
							
						}
						
						// Step-by-step colours come straight from the colour string. Random
						// colours are palette indices and must be mapped through brojassembly.
						if (this.tipNivoa == GameTypes.ActivityStepByStep)
						{
							tmpScript.OfarbajSe(ofarbajINT, content[j].ToString());
						}
						else
						{
							tmpScript.OfarbajSe((int)this.brojassembly[ofarbajINT], content[j].ToString());
						}
						
							
						this.glavnaMatrica[j, h] = tmpScript;
						// Marks that a contagious gem is present on this board.
						if (tmpScript.tipLoptice.GemType == GemTypeEnum.Contagious ||
							tmpScript.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
						{
							this.foundContagious = true;
						}
					}
					else
					{
						this.glavnaMatrica[j, h] = null;
					}
				}
				
				++h;
			}
			
			// Layout rows always reserve nine fields, so valueID ends at 21 whatever the row
			// count.
			for (int addss = 0; addss < 9 - this.brojVrsta; ++addss)
			{
				++valueID;
			}
		}
		
		
		// Every transfer position starts at -1.
		this.maybeHave = new GemScript[this.brojKolona, this.brojVrsta];
		this.transferEndPos = new int[this.brojKolona, this.brojVrsta];
		this.transferBeginPos = new int[this.brojKolona, this.brojVrsta];
		for (int i = 0; i < this.brojKolona; ++i)
		{
			for (int j = 0; j < this.brojVrsta; ++j)
			{
				this.transferEndPos[i, j] = -1;
				this.transferBeginPos[i, j] = -1;
			}
		}
		
		UILabel sbsBucket1 = GameObject.Find("scoreText11").GetComponent<UILabel>();
		UILabel activityTarget = GameObject.Find("scoreText22").GetComponent<UILabel>();
		sbsBucket1.enabled = false;
		activityTarget.enabled = false;
		
		//这些活动的不同模式需要的关卡数据也不一样
		if (this.tipNivoa == GameTypes.ActivityStepByStep)
		{
			// Skips index 21 and the colour rows already read above. With 7 rows, this leaves
			// valueID at 29.
			++valueID;
			for (int i = 0; i < this.brojVrsta; ++i)
			{
				++valueID;
			}
			this.turnSoFar.text = "∞";
			this.animaLunzi.SetActive(false);
			sbsBucket1.text = string.Empty;
			activityTarget.text = LanguageManager.sbsTarget02;
			this.label_huodongmubiao.text = LanguageManager.sbsTarget01;
			activityTarget.enabled = true;
		}
		else if (this.tipNivoa == GameTypes.ActivityEarth)
		{
			// Zero seconds means no countdown coroutine is started.
			InGameManager.secondsSoFar = InGameManager.startSeconds = int.Parse(strValue[valueID++]);
			if (InGameManager.secondsSoFar != 0)
			{
				this.StartCoroutine("gameCountDown");
			}
			this.turnSoFar.text = "∞";
		}
		else if (this.tipNivoa == GameTypes.ActivitySnowSlide)
		{
			sbsBucket1.text = string.Empty;
			activityTarget.text = LanguageManager.huodongXueTarget;
			activityTarget.enabled = true;
			this.LabelText.text = LanguageManager.huodongXueBushu;
			this.label_huodongmubiao.text = "0";
			this.animaLunzi.SetActive(false);
			this.eff_shangsheng.SetActive(true);
			// Two ';'-separated fields each hold a comma list followed by six floats: probability,
			// its change, count, its change, turn and range. Index 0 holds the buff settings and
			// index 1 the debuff settings. Two ';' integer lists follow: reset and next reset.
			int i = 0;
			movesSoFar = 0;
			this.rocketEndMove = true;
			// Adds the handler to a static event, so it runs after rocket moves end.
			InGameManager.EndOfMoveRocket += new EventHandler(this.FallSnowSlide);
			char[] separator = new char[]{';'};
			char[] dest = new char[]{','};
			this.ActivitySnowNextReset = new List<int>();
			this.ActivitySnowReset = new List<int>();
			this.ActivitySnowBuff = new List<int>();
			this.ActivitySnowDebuff = new List<int>();
			this.ActivitySnowDebuffAdd = new List<int>();
			this.ActivitySnowPro = new float[2];
			this.ActivitySnowProChange = new float[2];
			this.ActivitySnowCount = new float[2];
			this.ActivitySnowCountChange = new float[2];
			this.ActivitySnowTurn = new float[2];
			this.ActivitySnowRange = new float[2];
			this.ActivitySnowTimes = 0;
			string[] data1s = strValue[valueID++].Split(separator);
			string[] data1 = data1s[i++].Split(dest);
			for (int n1 = 0; n1 < data1.Length; ++n1)
			{
				this.ActivitySnowBuff.Add(int.Parse(data1[n1]));
			}
			this.ActivitySnowPro[0] = float.Parse(data1s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowProChange[0] = float.Parse(data1s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowCount[0] = float.Parse(data1s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowCountChange[0] = float.Parse(data1s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowTurn[0] = float.Parse(data1s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowRange[0] = float.Parse(data1s[i++], CultureInfo.InvariantCulture);
			
			i = 0;
			string[] data2s = strValue[valueID++].Split(separator);
			data1 = data2s[i++].Split(dest);
			for (int n1 = 0; n1 < data1.Length; ++n1)
			{
				// In the debuff list, the first number is the debuff itself and any further
				// numbers go to ActivitySnowDebuffAdd.
				if (n1 == 0)
				{
					this.ActivitySnowDebuff.Add(int.Parse(data1[n1]));
				}
				else
				{
					this.ActivitySnowDebuffAdd.Add(int.Parse(data1[n1]));
				}
				
			}
			this.ActivitySnowPro[1] = float.Parse(data2s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowProChange[1] = float.Parse(data2s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowCount[1] = float.Parse(data2s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowCountChange[1] = float.Parse(data2s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowTurn[1] = float.Parse(data2s[i++], CultureInfo.InvariantCulture);
			this.ActivitySnowRange[1] = float.Parse(data2s[i++], CultureInfo.InvariantCulture);
			
			string[] dataReset = strValue[valueID++].Split(separator);
			for (int n1 = 0; n1 < dataReset.Length; ++n1)
			{
				this.ActivitySnowReset.Add(int.Parse(dataReset[n1]));
			}
			string[] dataNextReset = strValue[valueID++].Split(separator);
			for (int n1 = 0; n1 < dataNextReset.Length; ++n1)
			{
				this.ActivitySnowNextReset.Add(int.Parse(dataNextReset[n1]));
			}
			// The first reset value becomes the starting counter shown in turnSoFar. This requires
			// the reset field to hold at least one number.
			this.ActivitySnowSofar = this.ActivitySnowReset[0];
			this.turnSoFar.text = this.ActivitySnowSofar.ToString();
		}
		else if (this.tipNivoa == GameTypes.ActivityRocket)
		{
			sbsBucket1.text = string.Empty;
			activityTarget.text = LanguageManager.huodongEmoTarget;
			activityTarget.enabled = true;
			this.LabelText.text = LanguageManager.jindu_xiayibo;
			this.label_emoShuliang.text = "0";
			this.animaLunzi.SetActive(false);
			this.ActivityRocketRNum = 0;
			
			this.ActivityRocketReset = new List<int>();
			this.ActivityRocketCount = new List<int>();
			this.ActivityRocketRange = new List<int[]>();
			this.ActivityRocketChange = new List<int>();
			this.ActivityRocketNext = new List<int>();
			this.ActivityRocketXiaochu = 0;
			
			movesSoFar = 0;
			char[] semicolons = new char[]{';'};
			// Rocket data is a ';' reset list, then a wave count n2, then n2 fields of the form
			// count;range;change;next (where range is a comma list), then the number of rockets to
			// place.
			string[] dataReset = strValue[valueID++].Split(semicolons);
			for (int n1 = 0; n1 < dataReset.Length; ++n1)
			{
				this.ActivityRocketReset.Add(int.Parse(dataReset[n1]));
			}
			
			int n2 = int.Parse(strValue[valueID++]);
			for (int n1 = 0; n1 < n2; ++n1)
			{
				char[] comma = new char[]{','};
				string[] dataRocket = strValue[valueID++].Split(semicolons);
				this.ActivityRocketCount.Add(int.Parse(dataRocket[0]));
				string[] rangeTemp = dataRocket[1].Split(comma);
				
				int[] datai = new int[rangeTemp.Length];
				for (int k = 0; k < rangeTemp.Length; ++k)
				{
					datai[k] = int.Parse(rangeTemp[k]);
				}
				this.ActivityRocketRange.Add(datai);
				this.ActivityRocketChange.Add(int.Parse(dataRocket[2]));
				this.ActivityRocketNext.Add(int.Parse(dataRocket[3]));
			}
			
			int emoNum = int.Parse(strValue[valueID++]);
			List<int> renew = new List<int>();
			for (int i = 0; i < this.brojKolona; ++i)
			{
				renew.Add(i);
			}
			// Picks distinct random columns in the bottom row. An unusable cell (empty, marked for
			// destroy, or not Normal) gives back its count through --i, but its column is still
			// removed. Placement therefore stops when the rockets are placed or the columns run
			// out.
			for (int i = 0; i < emoNum; ++i)
			{
				if (renew.Count <= 0)
				{
					break;
				}
				int index = UnityEngine.Random.Range(0, renew.Count);
				if(this.glavnaMatrica[renew[index], 0] != null && 
					!(this.glavnaMatrica[renew[index], 0].markedForDestroy) &&
					this.glavnaMatrica[renew[index], 0].tipLoptice.GemType == GemTypeEnum.Normal)
				{
					this.glavnaMatrica[renew[index], 0].SwitchToRocket();
				}
				else
				{
					--i;
				}
				renew.RemoveAt(index);
			}
			
			this.turnSoFar.enabled = true;
			if (this.ActivityRocketReset.Count > 0)
			{
				// movesSoFar was just set to 0, so this shows the first reset value, and only when
				// that value is positive.
				int tmpi = this.ActivityRocketReset[0] - movesSoFar;
				if (this.turnSoFar && tmpi>0)
				{
					this.turnSoFar.text = tmpi.ToString();
				}
			}
			else
			{
				this.turnSoFar.text = "~~";
			}
			
			
			this.rocketEndMove = true;
			// Adds the rocket wave handler to the static event, then starts the warning coroutine
			// once immediately.
			InGameManager.EndOfMoveRocket += new EventHandler(this.DoActivityRocketNext);
			this.StartCoroutine(this.RocketEffIE());
		}
		
		// Prize fields are optional and follow whatever the mode consumed. The pass prize takes
		// three separate fields, or one '&' list; the lose prize is one '&' list, which is passed
		// to the lose dialog.
		if (valueID < strValue.Length)
		{
			char[] sep = new char[]{'&'};
            if (IsActivity)
            {
                this.PassPrize = new string[3];
                this.PassPrize[0] = strValue[valueID++];
				this.PassPrize[1] = strValue[valueID++];
				this.PassPrize[2] = strValue[valueID++];
            }
            else
            {
                this.PassPrize = strValue[valueID++].Split(sep);
            }
			this.LosePrize = strValue[valueID++].Split(sep);
			this.dlgLose.SetItem(this.LosePrize);
		}
	}
	
	/// <summary>
	/// Event handler that starts another RocketEffIE coroutine.
	/// </summary>
	private void RocketEffMove(object sender, EventArgs d)
	{
		this.StartCoroutine(this.RocketEffIE());
	}
	
	/// <summary>
	/// Never ends. Each cycle waits for a still board, updates the rocket warnings, then waits for
	/// movement again, so warnings are refreshed once per settle.
	/// </summary>
	private IEnumerator RocketEffIE()
	{
		while (true) 
		{

			/*/
			 * 判断是否可以进行火箭鸟的冒烟运动
			 * 需要所有的加速宝石回到静态
			 * 需要目前游戏逻辑正常进行，即不在交换宝石，没有宝石被消除过程中
			 * /*/
			while (InGameManager.brojLopticaKojeSeKrecu.Count != 0 || !InGameManager.potezDozvoljen)
			{
				// A 0.001 second wait resumes on a later frame, so this polls about once per
				// frame.
				yield return new WaitForSeconds(0.001f);
			}
			/*/
			 * 可以进行火箭鸟冒烟的逻辑播放
			 * 遍历棋盘上可以已经被换为火箭鸟的宝石
			 * 如果处于棋盘上层的火箭鸟，冒烟逻辑继续
			 * 否则停止冒烟准备
			 * /*/
			for (int j = this.brojVrsta - 1; j >= 0; --j)
			{
				for (int i = this.brojKolona - 1; i >= 0; --i)
				{
					if (this.glavnaMatrica[i, j] != null && this.glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Rocket)
					{
						// Expects the warning particle system at this fixed child path under each
						// rocket gem.
						ParticleSystem eff_warning = this.glavnaMatrica[i, j].transform.GetChild(0).GetChild(0).transform.Find("weixian-tishi").particleSystem;
						
						// Only rockets in the top two rows warn. For example, with 9 rows, that
						// means rows 7 and 8.
						if (j >= this.brojVrsta - 2)
						{
							eff_warning.Play();
						}
						else
						{
							eff_warning.Stop();
						}
					}
				}
			}
			
			// Without this wait, the next cycle would find the board still settled and reapply the
			// warnings every frame.
			while (InGameManager.brojLopticaKojeSeKrecu.Count == 0)
			{
				yield return new WaitForSeconds(0.001f);
			}
		}
	}
	
	
	
	
}
