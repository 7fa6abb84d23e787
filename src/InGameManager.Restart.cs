/*
 * Restarts the current level as one coroutine. It clears the HUD and the per-attempt state, then
 * moves every live gem off the board into listaZaShuffle. Next it reads the level's table text
 * from DataBaseManager and rebuilds the grid, the goal counters and the timers from it. Activity
 * levels and normal levels use different table layouts, each parsed in a fixed line order through
 * one running cursor. The restarting flag blocks a second teardown while a restart is in progress.
 * The last step clears the play flags and calls checkForAvaiableMoves once the new board is in
 * place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class InGameManager : MonoBehaviour
{
	/// <summary>
	/// Being an IEnumerator, this does nothing unless it is started with StartCoroutine. It runs
	/// across several frames, pausing at the null and WaitForSeconds yields, so other Update code
	/// can see the board half torn down or half built in between.
	/// </summary>
	private IEnumerator RestartBoard()
	{
		elSingleton<Player>.Instance.ResetProperSkill();
		// The finished flag is cleared on each of the first CollectCandyCount goal slots before
		// the per-type setup below assigns their new types and counts.
		for (var l = 0; l < CollectCandyCount; l++) collectCandy [l].SetFinish (false);
		// Each HUD label is emptied and its renderer hidden here. The per-type setup further down
		// turns back on only the labels that the level type uses, with the same null guards.
		if (timeSoFar) {
			timeSoFar.text = string.Empty;
			timeSoFar.renderer.enabled = false;
		}
		if (turnSoFar) {
			turnSoFar.text = string.Empty;
			turnSoFar.renderer.enabled = false;
		}
		if (scoreCapSoFar) {
			scoreCapSoFar.text = string.Empty;
			scoreCapSoFar.renderer.enabled = false;
		}
		if (scoreSoFar) scoreSoFar.text = string.Empty;
		if (m_PassRecord) m_PassRecord.SetActive(false);
		// The counters and end-of-level flags go back to their start values before the restarting
		// guard below is checked. A second call made while a restart is running still performs
		// these resets, even though it then exits without touching the board.
		EndOfSeccess = false;
		NAllowGemDes = false;
		ResetEd = true;
		aktivneBombe = 0;
		BombEnd = false;
		tutorijalOnThisLevel = false;
		MySticalCount = 0;
		PrizeCount = 0;
		effect_zhipianluoxia.Stop ();
		effect_zhipianluoxia.gameObject.SetActive (false);
		girlAd.SetActive (false);
		effect_winStars.SetActive (false);
		ShowGirl(1);
		girl_act.AnimationName="zhanli";
		girl_act.Reset ();
		effect_girlWin.gameObject.SetActive (false);
		scoreSoFar.gameObject.SetActive (false);
		Spritemubiao.SetActive (false);
		UpdateScoreRate ();
		obj_xichengqi.SetActive (false);
		// Activity levels hide the toolbar by scaling it to zero rather than deactivating it.
		if (IsActivity) {
			toolBar.transform.localScale=Vector3.zero;
		}
		sprite_lunzi.spriteName="hud_8";
		// Each of the three ScoreStars entries must have a child named jindutiao_xingxing.
		// Transform.Find returns null for a missing child, and the chained gameObject access would
		// then throw.
		ScoreStars[0].transform.Find("jindutiao_xingxing").gameObject.SetActive(false);
		ScoreStars[1].transform.Find("jindutiao_xingxing").gameObject.SetActive(false);
		ScoreStars[2].transform.Find("jindutiao_xingxing").gameObject.SetActive(false);
		// Array.Copy gives this attempt its own array of item-use counts. Later changes to
		// UseItemCount do not write through to the Player's m_UseItemCount.
		UseItemCount = new int[elSingleton<Player>.Instance.m_UseItemCount.Length];
		Array.Copy (elSingleton<Player>.Instance.m_UseItemCount, UseItemCount, elSingleton<Player>.Instance.m_UseItemCount.Length);
		// m_ItemTools must hold at least SelectItemMaxCount entries, because each of that many
		// slots has UpdateNum called on it.
		for (int i = 0; i < elSingleton<Player>.Instance.SelectItemMaxCount; i++) {
			m_ItemTools[i].UpdateNum();
		}
		if(obj_huodongmubiao.activeSelf){
			obj_huodongmubiao.SetActive(false);
		}
		animiranjeDoKraja = false;
		// This guard keeps a second concurrent run from tearing the board down again. Only the
		// first caller gets past it. A call that finds restarting already true ends the coroutine
		// here.
		if (!restarting)
		{
			restarting = true;
			EnableMake();
			potezDozvoljen = false;
			bombOnScreen = 0;
			if(SoundManager.soundOn) GameObject.Find("soundShuffle").audio.Play();
			// Both end-of-move delegates are cleared here. The snow-slide and rocket activity
			// setups later add their handlers with +=, so clearing first keeps handlers from
			// stacking up over repeated restarts.
			EndOfMove = null;
			EndOfMoveRocket = null;
			bringDownOnScreen = 0;
			bringDownNumber = 0;
			restarting = true;
			shuffling = false;
			// The string form of StopCoroutine only stops coroutines that were started by the same
			// string name. shuffling is cleared on both sides of the stop.
			StopCoroutine("ShuffleBoard");
			shuffling = false;
			// Gems collected by the previous restart or shuffle are destroyed now. The ones moved
			// out in this run stay alive in the fresh list until the next time this code reaches
			// this point.
			if (listaZaShuffle != null)
			{
				foreach (GemScript g in listaZaShuffle)
				{
					if (g != null && g.gameObject != null) Destroy(g.gameObject);
				}
			}
			listaZaShuffle = new List<GemScript>();
			pozicijeZaShuffle = new List<Vector2>();
			// One frame passes between the state reset and the teardown of the board.
			yield return null;
		}
		else
		{
			yield break;
		}
		// Any type outside this list falls back to PointsTurns, but only for the reset below. The
		// activity types are listed as well, so the checks for ActivityEarth,
		// ActivitySnowSlide, ActivityRocket and ActivityStepByStep further down can match.
		switch (tipNivoa)
		{
		case GameTypes.PointsTime:
		case GameTypes.PointsTurns:
		case GameTypes.BringDownTime:
		case GameTypes.BringDownTurns:
		case GameTypes.CollectTime:
		case GameTypes.CollectTurns:
		case GameTypes.JellyTime:
		case GameTypes.JellyTurns:
		case GameTypes.RocketTurns:
		case GameTypes.RocketTime:
		case GameTypes.ActivityStepByStep:
		case GameTypes.ActivityEarth:
		case GameTypes.ActivitySnowSlide:
		case GameTypes.ActivityRocket:
			break;
		default:
			tipNivoa = GameTypes.PointsTurns;
			break;
		}
		// Every cell that holds a live gem is recorded with its position in listaZaShuffle and
		// pozicijeZaShuffle. The gem is sent off with MoveOutRestart and its cell is set to null.
		for (int i = 0; i < brojKolona; i++)
		{
			for (int j = 0; j < brojVrsta; j++)
			{
				// Gems already markedForDestroy are left alone, and so are Dead and
				// DeadMoveThrough gems, which keep their cells in glavnaMatrica. On normal levels
				// those cells are never overwritten, because the rebuild below skips the M, D and
				// N layout characters.
				if (glavnaMatrica[i, j] != null && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].tipLoptice.GemType != GemTypeEnum.Dead && glavnaMatrica[i, j].tipLoptice.GemType != GemTypeEnum.DeadMoveThrough)
				{
					pozicijeZaShuffle.Add(new Vector2(i, j));
					listaZaShuffle.Add(glavnaMatrica[i, j]);
					glavnaMatrica[i, j].MoveOutRestart();
					glavnaMatrica[i, j] = null;
				}
			}
		}

		// Jelly levels keep a second layer in jellyMatrica, and it is torn down the same way. Its
		// pieces are added to the same two lists after the main-grid gems.
		if (tipNivoa == GameTypes.JellyTime || tipNivoa == GameTypes.JellyTurns)
		{
			for (int i = 0; i < brojKolona; i++)
			{
				for (int j = 0; j < brojVrsta; j++)
				{
					if (jellyMatrica[i, j] != null && jellyMatrica[i, j].tipLoptice.GemType != GemTypeEnum.Dead && jellyMatrica[i, j].tipLoptice.GemType != GemTypeEnum.DeadMoveThrough)
					{
						pozicijeZaShuffle.Add(new Vector2(i, j));
						listaZaShuffle.Add(jellyMatrica[i, j]);
						jellyMatrica[i, j].MoveOutRestart();
						jellyMatrica[i, j] = null;
					}
				}
			}
		}
		// The countdown stops before the one-second pause, so the timer cannot tick or expire
		// while the board is empty.
		StopCoroutine("gameCountDown");
		yield return new WaitForSeconds(1f);
		// The score and its display reset only after the pause, once the old gems have been moved
		// out.
		score = 0;
		UpdateScoreRate();
		if (scoreSoFar)
		{
			scoreSoFar.text = score.ToString();
		}
		// tablaText receives one string per table line from the DataBaseManager call in the branch
		// taken. All the int.Parse calls below assume those lines are present and numeric.
		string[] tablaText;
		// The activity table layout: five header lines skipped, then the star limits at indices 5
		// to 7, one line skipped, then the grid size and the colour count at indices 9 to 11. The
		// cursor upos is therefore 12 when the layout rows begin.
		if (IsActivity) {
			int upos = 0;
			if (InGameManager.IsEveryDay) {
				elSingleton<DataBaseManager>.Instance.GetTabelLevelEveryDay(InGameManager.LoadLevel, out tablaText);
			} else {
				elSingleton<DataBaseManager>.Instance.GetActivityTableLevel(InGameManager.LoadLevel, out tablaText);
			}
			upos++;
			upos++;
			upos++;
			upos++;
			upos++;
			StarsLimit=new int[3];
			StarsLimit[0]=int.Parse(tablaText[upos++]);
			StarsLimit[1]=int.Parse(tablaText[upos++]);
			StarsLimit[2]=int.Parse(tablaText[upos++]);
			// SetStarsPosition runs only after all three StarsLimit values are parsed.
			SetStarsPosition();
			upos++;
			brojKolona = int.Parse(tablaText[upos++]);
			brojVrsta = int.Parse(tablaText[upos++]);
			brojRazlBoja = int.Parse(tablaText[upos++]);

			// These are half of the unused width and height out of a 9-cell board, at 70 units per
			// cell. With 7 columns: (9 - 7) * 0.5 * 70 = 70.
			brojLRSym=(9-brojKolona)*0.5f*70;
			brojUDSym=(9-brojVrsta)*0.5f*70;

			// Slot 0 of the palette is the player's m_constellation colour. The loop fills the
			// remaining brojRazlBoja - 1 slots in ascending order, from 6 upward when the
			// constellation is 6 or more and from 0 upward otherwise, skipping the constellation
			// colour itself. Example: constellation 2 with 4 colours gives {2, 0, 1, 3}.
			brojassembly = new GemColorEnum[brojRazlBoja];
			brojassembly [0] = (GemColorEnum)elSingleton<Player>.Instance.m_constellation;
			int ss = 0;
			int dsc = 0;
			while (dsc < brojRazlBoja - 1) {
				GemColorEnum cc;
				if (elSingleton<Player>.Instance.m_constellation >= 6) {
					cc = (GemColorEnum)(6+ss++);
				} else {
					cc = (GemColorEnum)(0+ss++);
				}

				if (brojassembly [0] == cc) {
					continue;
				}
				// The fill stops as soon as the next candidate would cross from the 0 to 5 range
				// into 6 and above, or the other way. Example: constellation 3 with 7 colours
				// gives 3, 0, 1, 2, 4, 5, then candidate 6 breaks the loop, and the last slot
				// keeps its default enum value.
				if (((int)brojassembly [0] <= 5) && ((int)cc > 5)) {
					break;
				}
				if (((int)brojassembly [0] > 5) && ((int)cc <= 5)) {
					break;
				}
				brojassembly [++dsc] = cc;
			}
			// The grid is reallocated at the table's size, so any gems the teardown left in the
			// old glavnaMatrica are no longer referenced from it.
			glavnaMatrica = new GemScript[brojKolona, brojVrsta];
			InGameManager.pomereneLoptice = new Vector2[brojVrsta * brojKolona];
			string stepBystep=string.Empty;
			// i is the board row being filled, counting up from 0, and j counts down from the top
			// so the loop runs once per row. Because the text index below shrinks as upos grows,
			// the bottom board row comes from the last layout line.
			int i = 0;
			int j = brojVrsta - 1;
			// ActivityEarth builds its board in FallEarth instead. It does not read the layout
			// rows and does not advance upos past them.
			if(tipNivoa==GameTypes.ActivityEarth){
				FallEarth();
			}else{
				while (j >= 0)
				{
					if(tipNivoa==GameTypes.ActivityStepByStep){
						// Step-by-step colour rows sit ten lines after the layout rows. With 9
						// rows and upos running from 12, this reads indices 30 down to 22.
						stepBystep=tablaText[brojVrsta+33-upos];
					}
					// With 9 rows, brojVrsta + 23 - upos reads indices 20 down to 12 as upos goes
					// from 12 to 20, so the top text line becomes the top board row.
					var toend = tablaText[brojVrsta+23-upos];
					upos++;
					for (int column = 0; column < brojKolona; column++)
					{
						// An 'N' in the layout leaves the cell null. Any other character creates a
						// gem, and that character is passed to OfarbajSe as its type.
						if (toend[column] != 'N')
						{
							// The gem is instantiated at its grid coordinates, then reset by
							// ReSetPosAndScale and moved to pozitionOutside. MoveBackRestart is
							// called only after polozajUmatrici holds the target cell.
							GemScript tempLoptica = (Instantiate(lopticaObjekat, new Vector3(column, i, 0), Quaternion.identity) as GameObject).GetComponent<GemScript>();
							tempLoptica.transform.parent = lopticeHolder;
							tempLoptica.polozajUmatrici = new Vector2(column, i);
							tempLoptica.targetPolozajUmatrici = new Vector2(column, i);
							tempLoptica.krecemSe = false;
							tempLoptica.brzinaKretanja = brzinaPada;
							tempLoptica.smerKretanja = new Vector2(0, -1);
							tempLoptica.Path = null;
							tempLoptica.name = "Loptica(Clone)";
							tempLoptica.ReSetPosAndScale(0);
							tempLoptica.transform.localPosition=pozitionOutside;
							tempLoptica.polozajUmatrici = new Vector2(column, i);
							tempLoptica.MoveBackRestart();
							int boja;
							int nadjeno;
							if(tipNivoa==GameTypes.ActivityStepByStep){
								boja=Gem.ConvertCharColorToNumber(stepBystep[column]);	
							}else{
								// The colour is redrawn while at least two of the up-to-four cells
								// already filled to the left and below hold a GemColor numerically
								// equal to the drawn number. Example: if the left neighbour and
								// the cell below both match, the count is 2 and the draw repeats.
								do
								{
									nadjeno = 0;
									boja = UnityEngine.Random.Range(0,brojRazlBoja);
									if (column - 1 >= 0)
									{
										if (glavnaMatrica[column - 1, i] != null && (int)glavnaMatrica[column - 1, i].tipLoptice.GemColor == boja) nadjeno++;
										if (column - 2 >= 0 && glavnaMatrica[column - 2, i] != null && (int)glavnaMatrica[column - 2, i].tipLoptice.GemColor == boja) nadjeno++;
									}
									if (i - 1 >= 0)
									{
										if (glavnaMatrica[column, i - 1] != null && (int)glavnaMatrica[column, i - 1].tipLoptice.GemColor == boja) nadjeno++;
										if (i - 2 >= 0 && glavnaMatrica[column, i - 2] != null && (int)glavnaMatrica[column, i - 2].tipLoptice.GemColor == boja) nadjeno++;
									}
								} while (nadjeno >= 2);
							}
							// Step-by-step gems use the colour number read from the table
							// directly. Other gems map the drawn index through the brojassembly
							// palette.
							if(tipNivoa==GameTypes.ActivityStepByStep){
								tempLoptica.OfarbajSe(boja, toend[column].ToString());
							}else{
								tempLoptica.OfarbajSe((int)brojassembly[boja], toend[column].ToString());
							}
							glavnaMatrica[column, i] = tempLoptica;
							// foundContagious is only ever set to true here, never cleared.
							if (tempLoptica.tipLoptice.GemType == GemTypeEnum.Contagious || tempLoptica.tipLoptice.GemType == GemTypeEnum.FrozenContagious) foundContagious = true;
						}
						else
						{
							glavnaMatrica[column, i] = null;
						}
					}

					j--;
					i++;
				}
				// upos is padded as if the board had 9 rows, so the next section always starts at
				// index 21 whatever the board height.
				for (int br = 0; br < (9 - brojVrsta); br++) upos++;
			}
			// The helper grids are rebuilt at the new size. Both transfer grids start at -1 in
			// every cell instead of the default 0.
			maybeHave = new GemScript[brojKolona, brojVrsta];
			transferEndPos = new int[brojKolona, brojVrsta];
			transferBeginPos = new int[brojKolona, brojVrsta];
			for (int ti = 0; ti < brojKolona; ti++)
			{
				for (int tj = 0; tj < brojVrsta; tj++)
				{
					transferEndPos[ti, tj] = -1;
					transferBeginPos[ti, tj] = -1;
				}
			}
			// Step-by-step skips one line plus one per row, the colour rows already read above,
			// and shows an endless move counter.
			if (tipNivoa == GameTypes.ActivityStepByStep) {
				upos++;
				for (int br = 0; br < brojVrsta; br++) upos++;
				turnSoFar.text="∞";
			} else if (tipNivoa == GameTypes.ActivityEarth) {
					// ActivityEarth reads its start seconds from the next line. A value of 0
					// leaves the countdown off.
					InGameManager.secondsSoFar = InGameManager.startSeconds = int.Parse (tablaText [upos++]);
					if (InGameManager.secondsSoFar != 0) {
						StartCoroutine ("gameCountDown");
					}
			} else if (tipNivoa == GameTypes.ActivitySnowSlide) {
				int sto=0;
				movesSoFar=0;
				rocketEndMove=true;
				// FallSnowSlide is subscribed after EndOfMoveRocket was cleared earlier in this
				// run, so there is exactly one subscription per restart.
				EndOfMoveRocket+=FallSnowSlide;
				char[] ssc=new char[]{';'};
				char[] ssf=new char[]{','};
				ActivitySnowBuff=new List<int>();
				ActivitySnowDebuff=new List<int>();
				ActivitySnowDebuffAdd=new List<int>();
				ActivitySnowPro=new float[2];
				ActivitySnowProChange=new float[2];
				ActivitySnowCount=new float[2];
				ActivitySnowCountChange=new float[2];
				ActivitySnowTurn=new float[2];
				ActivitySnowRange=new float[2];
				// The buff line splits on ';'. Its first field is a comma list of buff ids, and
				// the next six fields are invariant-culture floats stored in slot 0 of the six
				// snow arrays.
				var v1=tablaText[upos++].Split(ssc);
				var v2=v1[sto++].Split(ssf);
				for(int sad=0;sad<v2.Length;sad++){
					ActivitySnowBuff.Add(int.Parse(v2[sad]));
				}
				ActivitySnowPro[0]=float.Parse(v1[sto++], CultureInfo.InvariantCulture);
				ActivitySnowProChange[0]=float.Parse(v1[sto++], CultureInfo.InvariantCulture);
				ActivitySnowCount[0]=float.Parse(v1[sto++], CultureInfo.InvariantCulture);
				ActivitySnowCountChange[0]=float.Parse(v1[sto++], CultureInfo.InvariantCulture);
				ActivitySnowTurn[0]=float.Parse(v1[sto++], CultureInfo.InvariantCulture);
				ActivitySnowRange[0]=float.Parse(v1[sto++], CultureInfo.InvariantCulture);
				sto=0;
				// The debuff line has the same shape and fills slot 1. Its first comma value goes
				// to ActivitySnowDebuff and every later value to ActivitySnowDebuffAdd.
				var v3=tablaText[upos++].Split(ssc);
				v2=v3[sto++].Split(ssf);
				for(int sad=0;sad<v2.Length;sad++){
					if(sad==0){
						ActivitySnowDebuff.Add(int.Parse(v2[sad]));
					}else{
						ActivitySnowDebuffAdd.Add(int.Parse(v2[sad]));
					}
				}
				ActivitySnowPro[1]=float.Parse(v3[sto++], CultureInfo.InvariantCulture);
				ActivitySnowProChange[1]=float.Parse(v3[sto++], CultureInfo.InvariantCulture);
				ActivitySnowCount[1]=float.Parse(v3[sto++], CultureInfo.InvariantCulture);
				ActivitySnowCountChange[1]=float.Parse(v3[sto++], CultureInfo.InvariantCulture);
				ActivitySnowTurn[1]=float.Parse(v3[sto++], CultureInfo.InvariantCulture);
				ActivitySnowRange[1]=float.Parse(v3[sto++], CultureInfo.InvariantCulture);

			} else if (tipNivoa == GameTypes.ActivityRocket) {
				ActivityRocketReset=new List<int>();
				ActivityRocketCount=new List<int>();
				ActivityRocketRange=new List<int[]>();
				ActivityRocketChange=new List<int>();
				ActivityRocketNext=new List<int>();
				label_emoShuliang.text="0";
				ActivityRocketXiaochu=0;
				movesSoFar=0;
				char[] rrtt=new char[]{';'};
				// The reset list comes from fixed index 2, a header line the cursor skipped,
				// rather than from the cursor. It is a ';'-separated list of integers.
				var rsp=tablaText[2].Split(rrtt);
				for(int gsd=0;gsd<rsp.Length;gsd++){
					ActivityRocketReset.Add(int.Parse(rsp[gsd]));
				}

				int rrf=int.Parse(tablaText[upos++]);
				for(int ye=0;ye<rrf;ye++){

					char[] ttpp=new char[]{','};
					var rss=tablaText[upos++].Split(rrtt);
					ActivityRocketCount.Add(int.Parse(rss[0]));
					var rpp=rss[1].Split(ttpp);
					int[] listssr=new int[rpp.Length];
					for(int ppo=0;ppo<rpp.Length;ppo++){
						listssr[ppo]=int.Parse(rpp[ppo]);
					}
					ActivityRocketRange.Add(listssr);
					ActivityRocketChange.Add(int.Parse(rss[2]));
					ActivityRocketNext.Add(int.Parse(rss[3]));
				}
				int iChange=int.Parse(tablaText[upos++]);
				List<int> levo=new List<int>();
				for(int ii=0;ii<brojKolona;ii++){
					levo.Add(ii);
				}
				// Up to iChange distinct bottom-row columns are turned into rockets. A column
				// drawn without a live Normal gem does not count toward iChange (cd is
				// decremented), and every drawn column is removed from the candidates, so the loop
				// ends once the columns run out.
				for(int cd=0;cd<iChange;cd++){
					if(levo.Count<=0){

						break;
					}
					int rnd=UnityEngine.Random.Range(0,levo.Count);


					if(glavnaMatrica[levo[rnd],0]!=null && !glavnaMatrica[levo[rnd],0].markedForDestroy && glavnaMatrica[levo[rnd],0].tipLoptice.GemType==GemTypeEnum.Normal){
						glavnaMatrica[levo[rnd],0].SwitchToRocket();
					}else{
						cd--;
					}
					levo.RemoveAt(rnd);
				}
				turnSoFar.enabled=true;
				// movesSoFar was just set to 0, so the counter shows the first reset value when it
				// is positive. An empty reset list shows "~~" instead.
				if(ActivityRocketReset.Count>0){
					int kj=ActivityRocketReset[0]-movesSoFar;
					if (turnSoFar&& kj > 0) {
						turnSoFar.text = kj.ToString();
					}
				}else{
					turnSoFar.text="~~";
				}
				rocketEndMove=true;
				// As with the snow slide, this single += relies on EndOfMoveRocket having been
				// cleared earlier in the restart.
				EndOfMoveRocket += DoActivityRocketNext;
			}
			// Prize lines are optional and are read only while the cursor is still inside the
			// table. The lose prize line is split on '&' and handed to dlgLose.
			if(upos<tablaText.Length){
				char[] coush=new char[]{'&'};
				if(InGameManager.IsActivity){
					PassPrize=new string[3];
					PassPrize[0]=tablaText[upos++];
					PassPrize[1]=tablaText[upos++];
					PassPrize[2]=tablaText[upos++];
				}else{
					PassPrize=tablaText[upos++].Split(coush);
				}
				LosePrize=tablaText[upos++].Split(coush);
				dlgLose.SetItem(LosePrize);
			}
			// One frame passes before the shared finishing steps at the end of the coroutine.
			yield return null;
		} else {
			// The normal table layout: three header lines skipped, then the grid size and colour
			// count at indices 3 to 5. The cursor is 6 when the layout rows begin.
			elSingleton<DataBaseManager>.Instance.GetTableLevel(InGameManager.LoadLevel, out tablaText);
			int tablaTextLine = 0;
			tablaTextLine++;
			tablaTextLine++;
			tablaTextLine++;
			brojKolona = int.Parse(tablaText[tablaTextLine++]);
			brojVrsta = int.Parse(tablaText[tablaTextLine++]);
			brojRazlBoja = int.Parse(tablaText[tablaTextLine++]);

			// Same palette rule as the activity branch but without the range-crossing break. The
			// candidate keeps rising past 5 or 11 until every slot is filled.
			brojassembly = new GemColorEnum[brojRazlBoja];
			brojassembly [0] = (GemColorEnum)elSingleton<Player>.Instance.m_constellation;
			int d = 0;
			int colorIndex = 0;
			while (colorIndex < brojRazlBoja - 1) {
				GemColorEnum cc;
				if (elSingleton<Player>.Instance.m_constellation >= 6) {
					cc = (GemColorEnum)(6+d++);
				} else {
					cc = (GemColorEnum)(0+d++);
				}

				if (brojassembly [0] == cc) {
					continue;
				}
				brojassembly [++colorIndex] = cc;
			}
			// The layout index is brojVrsta + 11 - tablaTextLine. With 9 rows it reads indices 14
			// down to 6, and the step-by-step rows 14 lines later, 28 down to 20, so the top text
			// line becomes the top board row.
			int row = 0;
			for (int line = brojVrsta - 1; line >= 0; line--)
			{
				string toEnd = tablaText[brojVrsta + 11 - tablaTextLine];
				string stepBystep=string.Empty;
				if(InGameManager.IsActivity&&tipNivoa==GameTypes.ActivityStepByStep){
					stepBystep=tablaText[brojVrsta + 25 - tablaTextLine];
				}
				tablaTextLine++;
				for (int column = 0; column < brojKolona; column++)
				{
					// 'M', 'D' and 'N' get no new gem, so whatever the teardown left in those
					// cells of glavnaMatrica stays there.
					if (!(toEnd[column] == 'M' || toEnd[column] == 'D' || toEnd[column] == 'N'))
					{
						// Unlike the activity branch, the gem is instantiated directly at
						// pozitionOutside. polozajUmatrici points outside the board during
						// ReSetPosAndScale and is set to the target cell before MoveBackRestart.
						GemScript tempLoptica = (Instantiate(lopticaObjekat, pozitionOutside, Quaternion.identity) as GameObject).GetComponent<GemScript>();
						tempLoptica.transform.parent = lopticeHolder;
						tempLoptica.targetPolozajUmatrici = new Vector2(column, row);
						tempLoptica.krecemSe = false;
						tempLoptica.brzinaKretanja = brzinaPada;
						tempLoptica.smerKretanja = new Vector2(0, -1);
						tempLoptica.Path = null;
						tempLoptica.polozajUmatrici = new Vector2(pozitionOutside.x, pozitionOutside.y);
						tempLoptica.ReSetPosAndScale(0f);
						tempLoptica.transform.localPosition=pozitionOutside;
						tempLoptica.polozajUmatrici=new Vector2(column,row);
						tempLoptica.MoveBackRestart();
						tempLoptica.name = "Loptica(Clone)";

						int boja;
						if(InGameManager.IsActivity&&tipNivoa==GameTypes.ActivityStepByStep){
							boja=Gem.ConvertCharColorToNumber(stepBystep[column]);
						}else{
							// The first draw is always replaced inside the loop. Here boja is the
							// colour value taken from the palette, not an index, and the same rule
							// applies: redraw while two or more of the left and lower neighbours
							// share it.
							boja = (int)brojassembly[UnityEngine.Random.Range(0,brojRazlBoja)];
							int nadjeno = 0;
							do
							{
								nadjeno = 0;
								boja = (int)brojassembly[UnityEngine.Random.Range(0,brojRazlBoja)];
								if (column - 1 >= 0)
								{
									if (glavnaMatrica[column - 1, row] != null && (int)glavnaMatrica[column - 1, row].tipLoptice.GemColor == boja) nadjeno++;
									if (column - 2 >= 0 &&  glavnaMatrica[column - 2, row] != null && (int)glavnaMatrica[column - 2, row].tipLoptice.GemColor == boja) nadjeno++;
								}
								if (row - 1 >= 0)
								{
									if (glavnaMatrica[column, row - 1] != null && (int)glavnaMatrica[column, row - 1].tipLoptice.GemColor == boja) nadjeno++;
									if (row - 2 >= 0 &&  glavnaMatrica[column, row - 2] != null && (int)glavnaMatrica[column, row - 2].tipLoptice.GemColor == boja) nadjeno++;
								}

							} while (nadjeno >= 2);
						}
						tempLoptica.OfarbajSe(boja, toEnd[column].ToString());
						glavnaMatrica[column, row] = tempLoptica;
						if (tempLoptica.tipLoptice.GemType == GemTypeEnum.Contagious || tempLoptica.tipLoptice.GemType == GemTypeEnum.FrozenContagious) foundContagious = true;
					}
				}
				row++;
			}
			// Padding to a 9-row board puts the cursor at 15. After one skipped line, the star
			// limits sit at 16 to 18, and the per-type values start at 20.
			for (int br = 0; br < (9 - brojVrsta); br++) tablaTextLine++;
			tablaTextLine++;
			StarsLimit = new int[3];
			StarsLimit[0] = int.Parse(tablaText[tablaTextLine++]);
			StarsLimit[1] = int.Parse(tablaText[tablaTextLine++]);
			StarsLimit[2] = int.Parse(tablaText[tablaTextLine++]);
			tablaTextLine++;
			InGameManager.startStars = 1;
			// startStars is set to 1 just above, so this block runs. Each startStars block takes
			// levelScoreCap from StarsLimit at index startStars minus one, and reads the per-type
			// lines in the same order.
			if (InGameManager.startStars == 1) {
				if (tipNivoa == GameTypes.PointsTurns) {
					levelScoreCap = StarsLimit [0];
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
					if (scoreCapSoFar) {
						scoreCapSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.PointsTime) {
					levelScoreCap = StarsLimit [0];
					LabelText.text = LanguageManager.jindu_shengyushijian;
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
					if (scoreCapSoFar) {
						scoreCapSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.BringDownTurns) {
					// The parsed count is kept in bringDownNumber and also added onto the current
					// bringDownNumberToSpawn, then shown on the first goal slot.
					bringDownNumberToSpawn += (bringDownNumber = int.Parse (tablaText [tablaTextLine++]));
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetCollectType (CollectTypeEnum.DropDown);
					collectCandy [0].SetNum (bringDownNumber, true);
				}
				if (tipNivoa == GameTypes.BringDownTime) {
					bringDownNumberToSpawn += (bringDownNumber = int.Parse (tablaText [tablaTextLine++]));
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					LabelText.text = LanguageManager.jindu_shengyushijian;
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetCollectType (CollectTypeEnum.DropDown);
					collectCandy [0].SetNum (bringDownNumber, true);
				}
				// Each ';' entry is either a plain count, which keeps CollectTypeEnum.All, or a
				// count followed by one type character. Example: 15 followed by a letter passes
				// that letter to Gem.ReverseTypeFromToChar and sets the count to 15. Entry i goes
				// to collectCandy[i], so there must be no more entries than slots.
				if (tipNivoa == GameTypes.CollectTurns) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						int ma = 0;
						collectCandy [i].SetCollectType (CollectTypeEnum.All);
						if (int.TryParse (collectwhat [i], out ma)) {
							collectCandy [i].SetNum (ma, true);
						} else {
							var c = collectwhat [i] [collectwhat [i].Length - 1];
							collectCandy [i].SetCollectType (Gem.ReverseTypeFromToChar (c.ToString ()));
							collectCandy [i].SetNum (int.Parse (collectwhat [i].Remove (collectwhat [i].Length - 1)), true);
						}
					}
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.CollectTime) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					LabelText.text = LanguageManager.jindu_shengyushijian;
					for (int i = 0; i < collectwhat.Length; i++) {
						int tempp=0;
						collectCandy [i].SetCollectType (CollectTypeEnum.All);
						if (int.TryParse (collectwhat [i], out tempp)) {
							collectCandy [i].SetNum (tempp, true);
						} else {
							var c = collectwhat [i] [collectwhat [i].Length - 1];
							collectCandy [i].SetCollectType (Gem.ReverseTypeFromToChar(c.ToString()));
							collectCandy [i].SetNum (int.Parse (collectwhat [i].Remove (collectwhat [i].Length - 1)), true);
						}
					}
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
				}
				// Rocket goals are plain ';'-separated counts, one per goal slot, all of type
				// CollectTypeEnum.Rocket.
				if (tipNivoa == GameTypes.RocketTurns) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						collectCandy [i].SetCollectType (CollectTypeEnum.Rocket);
						collectCandy [i].SetNum (int.Parse (collectwhat [i]), true);
					}
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.RocketTime) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					LabelText.text = LanguageManager.jindu_shengyushijian;
					for (int i = 0; i < collectwhat.Length; i++) {
						collectCandy [i].SetCollectType (CollectTypeEnum.Rocket);
						collectCandy [i].SetNum (int.Parse (collectwhat [i]), true);
					}
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
				}
				// The jelly goal count is not set here. It comes from summing the jelly grid
				// further down.
				if (tipNivoa == GameTypes.JellyTurns) {
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetCollectType (CollectTypeEnum.Jelly);
				}
				if (tipNivoa == GameTypes.JellyTime) {
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					LabelText.text = LanguageManager.jindu_shengyushijian;
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetCollectType (CollectTypeEnum.Jelly);
				}
			} else if (InGameManager.startStars == 2) {
				if (tipNivoa == GameTypes.PointsTurns) {
					levelScoreCap = StarsLimit [1];
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
					if (scoreCapSoFar) {
						scoreCapSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.PointsTime) {
					levelScoreCap = StarsLimit [1];
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					if (scoreCapSoFar) {
						scoreCapSoFar.renderer.enabled = true;
					}
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.BringDownTurns) {
					bringDownNumberToSpawn += (bringDownNumber = int.Parse (tablaText [tablaTextLine++]));
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetNum (bringDownNumber, true);
					collectCandy [0].SetCollectType (CollectTypeEnum.DropDown);
				}
				if (tipNivoa == GameTypes.BringDownTime) {
					bringDownNumberToSpawn += (bringDownNumber = int.Parse (tablaText [tablaTextLine++]));
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetNum (bringDownNumber, true);
					collectCandy [0].SetCollectType (CollectTypeEnum.DropDown);
				}
				if (tipNivoa == GameTypes.CollectTurns) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						int tempp=0;
						collectCandy [i].SetCollectType (CollectTypeEnum.All);
						if (int.TryParse (collectwhat [i], out tempp)) {
							collectCandy [i].SetNum (tempp, true);
						} else {
							var c = collectwhat [i] [collectwhat [i].Length - 1];
							collectCandy [i].SetCollectType (Gem.ReverseTypeFromToChar (c.ToString ()));
							collectCandy [i].SetNum (int.Parse (collectwhat [i].Remove (collectwhat [i].Length - 1)), true);
						}
					}
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.CollectTime) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						int tempp=0;
						collectCandy [i].SetCollectType (CollectTypeEnum.All);
						if (int.TryParse (collectwhat [i], out tempp)) {
							collectCandy [i].SetNum (tempp, true);
						}else {
							var c = collectwhat [i] [collectwhat [i].Length - 1];
							collectCandy [i].SetCollectType (Gem.ReverseTypeFromToChar (c.ToString ()));
							collectCandy [i].SetNum (int.Parse (collectwhat [i].Remove (collectwhat [i].Length - 1)), true);
						}
					}
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.RocketTurns) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						collectCandy [i].SetCollectType (CollectTypeEnum.Rocket);
						collectCandy [i].SetNum (int.Parse (collectwhat [i]), true);
					}
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.RocketTime) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						collectCandy [i].SetCollectType (CollectTypeEnum.Rocket);
						collectCandy [i].SetNum (int.Parse (collectwhat [i]), true);
					}
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
				}
				if (tipNivoa == GameTypes.JellyTurns) {
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.JellyTime) {
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
						timeSoFar.text=string.Empty;
					}
				}
			} else if (InGameManager.startStars == 3) {
				if (tipNivoa == GameTypes.PointsTurns) {
					levelScoreCap = StarsLimit [2];
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					startMoves = movesSoFar;
					if (scoreCapSoFar) {
						scoreCapSoFar.renderer.enabled = true;
					}
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.PointsTime) {
					levelScoreCap = StarsLimit [2];
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					if (scoreCapSoFar) {
						scoreCapSoFar.renderer.enabled = true;
						scoreCapSoFar.text=string.Empty;
					}
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.BringDownTurns) {
					bringDownNumberToSpawn += (bringDownNumber = int.Parse (tablaText [tablaTextLine++]));
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
						turnSoFar.text=string.Empty;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetNum (bringDownNumber, true);
					collectCandy [0].SetCollectType (CollectTypeEnum.DropDown);
				}
				if (tipNivoa == GameTypes.BringDownTime) {
					bringDownNumberToSpawn += (bringDownNumber = int.Parse (tablaText [tablaTextLine++]));
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					collectCandy [0].SetActive (true);
					collectCandy [0].SetNum (bringDownNumber, true);
					collectCandy [0].SetCollectType (CollectTypeEnum.DropDown);
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
					}
				}
				if (tipNivoa == GameTypes.CollectTurns) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						int tempp=0;
						collectCandy [i].SetCollectType (CollectTypeEnum.All);
						if (int.TryParse (collectwhat [i], out tempp)) {
							collectCandy [i].SetNum (tempp, true);
						} else {
							var c = collectwhat [i] [collectwhat [i].Length - 1];
							collectCandy [i].SetCollectType (Gem.ReverseTypeFromToChar (c.ToString ()));
							collectCandy [i].SetNum (int.Parse (collectwhat [i].Remove (collectwhat [i].Length - 1)), true);
						}
					}
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
						turnSoFar.text=string.Empty;
					}
				}
				if (tipNivoa == GameTypes.CollectTime) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						int tempp=0;
						collectCandy [i].SetCollectType (CollectTypeEnum.All);
						if (int.TryParse (collectwhat [i], out tempp)) {
							collectCandy [i].SetNum (tempp, true);
						} else {
							var c = collectwhat [i] [collectwhat [i].Length - 1];
							collectCandy [i].SetCollectType (Gem.ReverseTypeFromToChar (c.ToString ()));
							collectCandy [i].SetNum (int.Parse (collectwhat [i].Remove (collectwhat [i].Length - 1)), true);
						}
					}
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
						timeSoFar.text=string.Empty;
					}
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
				}
				if (tipNivoa == GameTypes.RocketTurns) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						collectCandy [i].SetCollectType (CollectTypeEnum.Rocket);
						collectCandy [i].SetNum (int.Parse (collectwhat [i]), true);
					}
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
						turnSoFar.text=string.Empty;
					}
				}
				if (tipNivoa == GameTypes.RocketTime) {
					char[] ch = new char[] {
						';'
					};
					string[] collectwhat = tablaText [tablaTextLine++].Split (ch);
					for (int i = 0; i < collectwhat.Length; i++) {
						collectCandy [i].SetCollectType (CollectTypeEnum.Rocket);
						collectCandy [i].SetNum (int.Parse (collectwhat [i]), true);
					}
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
						timeSoFar.text=string.Empty;
					}
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
				}
				if (tipNivoa == GameTypes.JellyTurns) {
					movesSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startMoves = movesSoFar;
					if (turnSoFar) {
						turnSoFar.renderer.enabled = true;
						turnSoFar.text=string.Empty;
					}
				}
				if (tipNivoa == GameTypes.JellyTime) {
					InGameManager.secondsSoFar = int.Parse (tablaText [tablaTextLine++]);
					InGameManager.startSeconds = InGameManager.secondsSoFar;
					if (timeSoFar) {
						timeSoFar.renderer.enabled = true;
						timeSoFar.text=string.Empty;
					}
					collectCandy [0].SetActive (true);
					collectCandy [0].SetCollectType (CollectTypeEnum.Jelly);
				}
			}
			// The seconds are shown as zero-padded minutes and seconds. Example: 125 seconds gives
			// minutes 2 and seconds 5, shown as "02:05".
			if (timeSoFar && timeSoFar.renderer.enabled)
			{
				StringBuilder sb = new StringBuilder();
				int minutes = InGameManager.secondsSoFar / 60;
				int seconds = InGameManager.secondsSoFar % 60;
				if (minutes < 10)
				{
					sb.Append("0").Append(minutes);
				}
				else
				{
					sb.Append(minutes);
				}
				if (seconds < 10)
				{
					sb.Append(":").Append("0").Append(seconds);
				}
				else
				{
					sb.Append(":").Append(seconds);
				}
				if (timeSoFar) timeSoFar.text = sb.ToString();
				timeSoFar.color = new Color(1, 1, 1, 1);
			}
			// Only the label enabled by the type setup above gets the move count, with its colour
			// reset to opaque white.
			if (turnSoFar&& turnSoFar.renderer.enabled) {
				turnSoFar.text = movesSoFar.ToString();
				turnSoFar.color = new Color(1, 1, 1, 1);
			}
			UpdateScoreRate();
			if (scoreCapSoFar && scoreCapSoFar.renderer.enabled) scoreCapSoFar.text = levelScoreCap.ToString();
			// totalSoFar starts each attempt at totalCollect.
			totalSoFar = totalCollect;
			// The jelly grid follows the per-type lines, one digit per column. A nonzero digit d
			// creates a jelly piece, passes 12 + d to OfarbajSe, and adds d to totalJelly.
			// Example: a row 0120 adds 3.
			if (tipNivoa == GameTypes.JellyTime || tipNivoa == GameTypes.JellyTurns)
			{
				totalJelly = 0;
				jellyMatrica = new GemScript[brojKolona, brojVrsta];
				// jellyRow starts at the top row and moves down as lines are read, so the first
				// jelly line maps to the top board row.
				for (int jellyRow = brojVrsta - 1, jellyLine = brojVrsta - 1; jellyLine >= 0; jellyLine--)
				{
					string toEnd = tablaText[tablaTextLine++];
					for (int column = 0; column < brojKolona; column++)
					{
						char sfb = toEnd[column];
						if (sfb.ToString()!="0")
						{
							GemScript tempLoptica = (Instantiate(lopticaObjekat, pozitionOutside, Quaternion.identity) as GameObject).GetComponent<GemScript>();
							tempLoptica.transform.parent = lopticeHolder;
							tempLoptica.polozajUmatrici = new Vector2(column, jellyRow);
							tempLoptica.targetPolozajUmatrici = new Vector2(column, jellyRow);
							tempLoptica.krecemSe = false;
							tempLoptica.brzinaKretanja = brzinaPada;
							tempLoptica.smerKretanja = new Vector2(0, -1);
							tempLoptica.Path = null;
							sfb = toEnd[column];
							tempLoptica.OfarbajSe(13, 12 + int.Parse(sfb.ToString()));
							tempLoptica.name = "Jelly";
							// With its collider off and layer 2, Unity's built-in Ignore Raycast
							// layer, the jelly object is kept out of raycasts. The depth of 1 on
							// both sprites sets its draw order among the NGUI widgets.
							tempLoptica.gameObject.collider.enabled = false;
							UIWidget glis=tempLoptica.sprtRenderer[0].transform.GetComponent<UIWidget>();
							glis.depth=1;
							glis=tempLoptica.sprtRenderer[1].transform.GetComponent<UIWidget>();
							glis.depth=1;
							tempLoptica.ReSetPosAndScale(0);
							tempLoptica.gameObject.layer = 2;
							jellyMatrica[column, jellyRow] = tempLoptica;
							char canberra = toEnd[column];
							totalJelly += int.Parse(canberra.ToString());
							tempLoptica.MoveBackRestart();
						}
					}
					// The goal counter is updated after every row with the running total. Its
					// final value is the sum over the whole grid.
					startJelly = totalJelly;
					collectCandy[0].SetNum(totalJelly, true);
					jellyRow--;
				}
				for (int br = 0; br < (9 - brojVrsta); br++) tablaTextLine++;
			}
			// The bring-down grid marks, for each column, a start row with 'S' and an end row with
			// 'E'. Like the jelly grid, the first line is the top row, and the section is padded
			// to 9 lines.
			if (tipNivoa == GameTypes.BringDownTurns || tipNivoa == GameTypes.BringDownTime)
			{
				int brojac = 0;
				for (int dropRow = brojVrsta - 1, dropLine = brojVrsta - 1; dropLine >= 0; dropLine--)
				{
					string toEnd = tablaText[tablaTextLine++];
					for (int column = 0; column < brojKolona; column++)
					{
						if (toEnd[column] == 'S')
						{
							bringDownStartPos[column] = dropRow;
						}
						else if (toEnd[column] == 'E')
						{
							bringDownEndPos[column] = dropRow;
							brojac++;
						}
					}
					dropRow--;
				}
				for (int br = 0; br < (9 - brojVrsta); br++) tablaTextLine++;
			}
			// Each value from here on is optional and is read only while lines remain. A drop-rate
			// value that does not parse falls back to 0.
			if (tablaText.Length > tablaTextLine)
			{
				if (!float.TryParse(tablaText[tablaTextLine++], NumberStyles.Float, CultureInfo.InvariantCulture, out verovatnocaPadanja))
				{
					verovatnocaPadanja = 0.0f;
				}
				if (tablaText.Length > tablaTextLine)
				{
					// An unparsable bomb rate or bomb default re-enables play and ends the
					// coroutine at once. UseBuff, the countdown start and the available-move check
					// at the end are then skipped.
					if (!float.TryParse(tablaText[tablaTextLine++], NumberStyles.Float, CultureInfo.InvariantCulture, out bombDropRate))
					{
						bombDropRate = 0.0f;
						restarting = false;
						potezDozvoljen = true;
						endOfGame = false;
						Debug.Log(1111112222);
						yield break;
					}
					if (tablaText.Length > tablaTextLine)
					{
						if (!int.TryParse(tablaText[tablaTextLine++], out bombDefault))
						{
							bombDefault = 0;
							restarting = false;
							potezDozvoljen = true;
							endOfGame = false;
							Debug.Log(1111112222);
							yield break;
						}
						if (tablaText.Length > tablaTextLine)
						{
							// Each bomb line holds two characters per column, and "00" means no
							// bomb. Example: "0005" leaves column 0 alone and calls
							// ActivateBomb(5) on column 1. The cell must hold a gem, because
							// ActivateBomb is called on it directly.
							int bombRow = 0;
							for (int bombLine = brojVrsta - 1; bombLine >= 0; bombLine--)
							{
								string toEnd = tablaText[tablaTextLine++];
								for (int column = 0; column < brojKolona; column++)
								{
									if ((toEnd[2 * column] + string.Empty + toEnd[2 * column + 1]).ToString() != "00")
									{
										glavnaMatrica[column, bombLine].ActivateBomb(int.Parse(toEnd[2 * column] + string.Empty + toEnd[2 * column + 1]));
									}
								}
								bombRow++;
							}
							for (int br = 0; br < (9 - brojVrsta); br++) tablaTextLine++;
						}
						// Rocket positions are '$'-separated x:y pairs. The last piece after the
						// final '$' is ignored, and a y of "-1" is stored as -1. Example:
						// "3:-1$5:2$" gives (3, -1) and (5, 2).
						char[] pozi = new char[] {
							'$'		
						};
						string[] val = tablaText [tablaTextLine++].Split (pozi);
						rocketPositions = new Vector2[brojKolona];
						for (int x1 = 0; x1 < (val.Length - 1); x1++) {
							char[] throws = new char[] {
								':'
							};
							char[] throws2 = new char[] {
								':'
							};
							rocketPositions [x1] = new Vector2 (float.Parse (val [x1].Split (throws) [0], CultureInfo.InvariantCulture), (val [x1].Split (throws2) [1] == "-1") ? -1 : float.Parse (val [x1].Split (new char[] {
								':'
							}) [1], CultureInfo.InvariantCulture));
						}
						// The rocket helper flags reset only when a rocket-rate line is present.
						// The chameleon rate follows in the next optional line.
						if (tablaText.Length > tablaTextLine) {
							if (!float.TryParse (tablaText [tablaTextLine++], NumberStyles.Float, CultureInfo.InvariantCulture, out rocketRate)) {
								rocketRate = 0.0f;
							}
							setRocket = false;
							speedUpRocket = 0.0f;
							rocketTurnHelper = false;
							if (tablaText.Length > tablaTextLine) {
								if (!float.TryParse (tablaText [tablaTextLine++], NumberStyles.Float, CultureInfo.InvariantCulture, out chameleonRate)) {
									chameleonRate = 0.0f;
								}
							}
						}
					}
				}
			}
			// Up to five trailing lines are stepped over without being read.
			if (tablaText.Length > tablaTextLine)
			{
				tablaTextLine++;
				tablaTextLine++;
			}
			if(tablaText.Length>tablaTextLine){
				tablaTextLine++;
				tablaTextLine++;
				tablaTextLine++;
			}
			// Normal levels pause a second before play resumes, while activity levels yielded only
			// one frame.
			yield return new WaitForSeconds(1f);
		}
		StartCoroutine(UseBuff());
		// Activity levels skip this start. ActivityEarth already started its own countdown above.
		if (IsTimeMission() && !InGameManager.IsActivity)
		{
			StartCoroutine("gameCountDown");
		}
		sprite_ditu.color=new Color(1,1,1,1);
		numberOfSpecial = 0;
		// The play flags are cleared only after the board is fully rebuilt. Clearing restarting
		// lets the next restart through the guard near the top.
		EnableMake();
		restarting = false;
		potezDozvoljen = true;
		endOfGame = false;
		proveriLance = true;
		win = false;
		onlyOnce = false;
		// The available-move check runs last, once glavnaMatrica holds the new layout.
		checkForAvaiableMoves();
	}
}
