/*
 * Runs the end-of-level win sequence as one coroutine: it plays celebration effects, spends
 * leftover moves by handing random normal or chameleon gems to MarkCandy, then sets off remaining
 * special gems one at a time until the board settles. It then records the high score, applies the
 * destiny score bonus and, if the score is still under the first star limit outside activities,
 * hands over to AnimiranjeKrajaFail. Otherwise it fills the win dialog with stars, prize items and
 * a random fragment award, and saves the level result. JieSuaning stays true from the start until
 * either exit, and animiranjeDoKraja is set at both exits.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class InGameManager : MonoBehaviour
{

	/// <summary>
	/// Each await in this coroutine holds the sequence, so the order of effects, board settling,
	/// saving and dialog setup follows the yield points below.
	/// </summary>
	IEnumerator PomocnoAnimiranjeKrajaPobeda()
	{
		// Rebuilt on every pass of the leftover-moves loop, so each random pick comes from the
		// board as it stands after the previous MarkCandy.
		List<Vector2> CanUsePos = new List<Vector2>();
		int CanUseNum = 0;
		JieSuaning = true;
		turnSoFar.animation.Stop ();
		turnSoFar.transform.localScale = Vector3.one;
		effect_zhipianluoxia.gameObject.SetActive (true);
		effect_zhipianluoxia.Play ();
		// Daily levels show slogan sprite 16 without the fireworks sound; every other mode shows
		// sprite 4 and plays it when sound is on.
		if(InGameManager.IsEveryDay)
		{
			comboSpriteRenderer.sprite = comboSprites[16];
			comboAnimator.Play ("animaSlogan");
		}
		else
		{
			comboSpriteRenderer.sprite = comboSprites[4];
			comboAnimator.Play ("animaSlogan");
			if(SoundManager.soundOn)
				GameObject.Find ("soundyanhua").audio.Play ();
		}

		effect_winStars.SetActive (true);

		// Step-by-step activities also end the face and swap the treasure box to its opened
		// sprite.
		if(tipNivoa == GameTypes.ActivityStepByStep)
		{
			EndFace(true);
			UISprite uisprite = obj_xunbaoxiangzi.GetComponent<UISprite>();
			uisprite.spriteName = "hud_xiangzidakai";
			effect_kaixiangzi.particleSystem.Play();			

		}

		// Rocket activities keep the girl out of the first victory animation; every other mode
		// loops "shengli2".
		if(tipNivoa != GameTypes.ActivityRocket)
		{
			eff_grilChange.Play ();
			girl_act.loop = true;
			ShowGirl(1);
			girl_act.AnimationName = "shengli2";
			girl_act.Reset ();
		}

		effect_kaixiangzi2.gameObject.SetActive(true);
		effect_kaixiangzi2.particleSystem.Play ();

		yield return new WaitForSeconds (3.5f);

		// A zero-second WaitForSeconds still suspends until a later frame, so these lines add
		// frame delays rather than time.
		yield return new WaitForSeconds (0.0f);
		yield return new WaitForSeconds (0.0f);
		yield return new WaitForSeconds (0.0f);

		if (IsTurnMission ()) {
			yield return new WaitForSeconds (0.0f);

			// The extra one-second pause is only used when the lightning combo with "shengli1" is
			// shown, that is, outside activities with moves still left.
			float pauzaKombo = 0.0f;
			if(movesSoFar >= 0)
			{
				if(!IsActivity && movesSoFar == 0)
				{
					comboSpriteRenderer.sprite = comboSprites[8];
					comboAnimator.Play("animaSlogan");		
				}
				else
				{
					if(!IsActivity)
					{
						comboSpriteRenderer.sprite = comboSprites[5];
						comboAnimator.Play("animaSlogan");

						eff_grilChange.Play();
						ShowGirl(1);
						girl_act.loop = false;
						girl_act.AnimationName = "shengli1";
						girl_act.Reset();

						effectYadiannaShandian.gameObject.SetActive(true);
						effectYadiannaShandian.Play();
						pauzaKombo = 1.0f;
					}
				}
			}
			yield return new WaitForSeconds (pauzaKombo);
		} 
		yield return new WaitForSeconds (1);

		NAllowGemDes = true;
		
		// preostali2 is what analytics receives: remaining seconds for time missions, remaining
		// moves otherwise.
		int preostaliPotezi = 0;
		int preostali2;
		if (IsTimeMission ()) {
			preostaliPotezi = 0;
			preostali2 = InGameManager.secondsSoFar;
		} else {
			preostaliPotezi = InGameManager.movesSoFar;
			preostali2 = preostaliPotezi;
		}
		
		bool anotherBreaker = false;
		// Each leftover move consumes one eligible gem, 0.3 s apart, with the move label counting
		// down. With 3 moves left, three gems go to MarkCandy and movesSoFar goes 3, 2, 1, 0. In
		// activities the loop stops after the first gem.
		if (IsTurnMission () && preostaliPotezi != 0) 
		{
			bool zavrsenoPotezi = false;
			while (!zavrsenoPotezi)
			{
				CanUseNum = 0;
				CanUsePos.Clear ();
				for (int kolona = 0; kolona < brojKolona; kolona++)
				{
					for (int vrsta = 0; vrsta < brojVrsta; vrsta++)
					{
						// m_UseJiesuan marks gems already picked, so no gem is spent twice across
						// passes.
						if (glavnaMatrica[kolona, vrsta] != null && !glavnaMatrica[kolona, vrsta].m_UseJiesuan && !glavnaMatrica[kolona, vrsta].markedForDestroy)
						{
							if (glavnaMatrica[kolona, vrsta].tipLoptice.GemType == GemTypeEnum.Normal || glavnaMatrica[kolona, vrsta].tipLoptice.GemType == GemTypeEnum.Chameleon)
							{
								CanUseNum++;
								CanUsePos.Add (new Vector2 ((float)kolona, (float)vrsta));
							}
						}
					}
				}

				// This break leaves the outer while, ending move spending when moves run out or no
				// eligible gem remains.
				if (preostaliPotezi == 0 || CanUseNum <= 0)
					break;

				// The pick is rechecked because the board can change during earlier yields; only a
				// gem that is still present, unmarked and normal or chameleon is accepted.
				int randP = UnityEngine.Random.Range (0, CanUsePos.Count);
				while (true)
				{
					int randX = (int)CanUsePos[randP].x;
					int randY = (int)CanUsePos[randP].y;
					if (glavnaMatrica[randX, randY] != null && !glavnaMatrica[randX, randY].markedForDestroy)
					{
						if (glavnaMatrica[randX, randY].tipLoptice.GemType == GemTypeEnum.Normal || glavnaMatrica[randX, randY].tipLoptice.GemType == GemTypeEnum.Chameleon)
						{
							preostaliPotezi--;
							InGameManager.movesSoFar--;
							CanUseNum--;
							glavnaMatrica[randX, randY].m_UseJiesuan = true;
							turnSoFar.text = InGameManager.movesSoFar.ToString ();
							StartCoroutine (MarkCandy (glavnaMatrica[randX, randY]));
							yield return new WaitForSeconds (0.3f);

							// After one successful pick the inner loop exits so the candidate list
							// is rebuilt before the next move.
							anotherBreaker = true;
							if (IsActivity)
							{
								zavrsenoPotezi = true;
								break;
							}
						}
					}
					if (anotherBreaker)
					{
						anotherBreaker = false;
						break;
					}
					randP = UnityEngine.Random.Range (0, CanUsePos.Count);
				}
			}

			// Gives the marked gems two seconds to play out before gem destruction is disallowed
			// again and the label is forced to "0".
			yield return new WaitForSeconds(2.0f);
			NAllowGemDes = false;
			
			if(turnSoFar)
				turnSoFar.text = "0";
		}

		bool nothingFound = false;
		bool comboBraker = false;
		// Repeats until a full scan finds no unchecked special gem and both chain-check flags are
		// clear. In activity mode the condition is true at once, so the body never runs.
		while (!(nothingFound && !proveriLanceSmall && !proveriLance || InGameManager.IsActivity))
		{
			nothingFound = true;
			int c = 0;
			// Scans row by row and queues only the first special found; comboBraker breaks both
			// loops, so c++ always yields 0 here.
			for (int j = 0; j < brojVrsta; j++)
			{
				for (int i = 0; i < brojKolona; i++)
				{
					if (glavnaMatrica[i, j] != null && !glavnaMatrica[i, j].markedForDestroy && !glavnaMatrica[i, j].vecProverena)
					{
						if (glavnaMatrica[i, j].tipLoptice.IsSpecial () || glavnaMatrica[i, j].tipLoptice.IsSpecialMinor ())
						{
							nothingFound = false;
							GemScript temp = glavnaMatrica[i, j];
							temp.krecemSe = true;
							temp.lanacUspesan = true;
							temp.vecProverena = true;
							temp.redniBrojUlancu = c++;
							temp.bombCounter = 0;
							brojLopticaKojeSeKrecu.Add (temp);
							comboBraker = true;
							break;
						}
					}
				}
				if (comboBraker)
				{
					comboBraker = false;
					break;
				}
			}
			// Setting proveriRupe makes the wait below hold until other code empties
			// brojLopticaKojeSeKrecu and clears the flag.
			proveriRupe = true;

			while (brojLopticaKojeSeKrecu.Count != 0 || this.proveriRupe)
			{
				yield return new WaitForSeconds (0.1f);
				NAllowGemDes = false;
				yield return null;
			}
			yield return null;
		}

		// The high score key joins world and level, e.g. world 2 level 15 gives "HighScoreW2L15".
		// It is saved before the destiny bonus below is applied.
		int highcore = 0;
		elGameConfig.Get ("HighScoreW" + InGameManager.LoadWorld + "L" + InGameManager.LoadLevel, ref highcore);
		if (GameObject.Find ("AnalyticsManager") != null)
		{
			AnalyticsManager.LevelPassed (InGameManager.LoadWorld, InGameManager.LoadLevel, 1, InGameManager.score, preostali2, IsTimeMission ());
		}
		if (InGameManager.score > highcore)
		{
			elGameConfig.Set ("HighScoreW" + InGameManager.LoadWorld + "L" + InGameManager.LoadLevel, InGameManager.score);
		}
		elGameConfig.Get ("HighScoreW" + InGameManager.LoadWorld + "L" + InGameManager.LoadLevel, ref highcore);

		float pauzaKraj;
		// Beating the third star limit outside activities shows slogan sprite 6 and adds two
		// seconds before the results.
		if (!InGameManager.IsActivity && InGameManager.score > StarsLimit[2])
		{
			comboSpriteRenderer.sprite = comboSprites[6];
			comboAnimator.Play ("animaSlogan");
			pauzaKraj = 2.0f;
		}
		else
		{
			pauzaKraj = 0.0f;
		}

		// && binds tighter than ||, so step-by-step activities always celebrate and normal levels
		// celebrate at the first star limit. Rocket needs ActivityRocketXiaochu of 50 or more and
		// snow slide a score of 15000 or more; everything else plays "weiqu".
		if (!InGameManager.IsActivity && InGameManager.score >= StarsLimit[0] || tipNivoa == GameTypes.ActivityStepByStep)
		{
			ShowGirl (3);
			eff_grilChange.Play ();
			effect_girlWin.gameObject.SetActive (true);
			effect_girlWin.Play ();
		}
		else if (tipNivoa == GameTypes.ActivityRocket)
		{
			if (ActivityRocketXiaochu >= 50)
			{
				ShowGirl (3);
				eff_grilChange.Play ();
				effect_girlWin.gameObject.SetActive (true);
				effect_girlWin.Play ();
			}
			else
			{
				eff_grilChange.Play ();
				ShowGirl (1);
				girl_act.loop = true;
				girl_act.AnimationName = "weiqu";
				girl_act.Reset ();
			}
		}
		else if (tipNivoa == GameTypes.ActivitySnowSlide)
		{
			if (InGameManager.score >= 15000)
			{
				ShowGirl (3);
				eff_grilChange.Play ();
				effect_girlWin.gameObject.SetActive (true);
				effect_girlWin.Play ();
			}
			else
			{
				eff_grilChange.Play ();
				ShowGirl (1);
				girl_act.loop = true;
				girl_act.AnimationName = "weiqu";
				girl_act.Reset ();
			}
		}
		else
		{
			eff_grilChange.Play ();
			ShowGirl (1);
			girl_act.loop = true;
			girl_act.AnimationName = "weiqu";
			girl_act.Reset ();
		}

		yield return new WaitForSeconds (pauzaKraj);
		
		// Destiny bonus: counts 3 to 4 multiply the score by 1.2, counts of 5 or more by 1.5,
		// truncated by the int cast. For example, 10000 at count 4 becomes 12000. Because this
		// runs before the star check, it can lift a score over the first limit.
		if (elSingleton<Player>.Instance.GetNeedDestiny(0) && !this.tutorijalOnThisLevel && !InGameManager.IsActivity) {
			if (elSingleton<Player>.Instance.GetDestinyCount() > 2) {
				if (elSingleton<Player>.Instance.GetDestinyCount() <= 4) {
					InGameManager.score = (int)(InGameManager.score * 1.2f);
				} else {
					InGameManager.score = (int)(InGameManager.score * 1.5f);
				}
			}
		}

		// Below the first star limit outside activities, the win turns into a loss: flags are
		// reset and AnimiranjeKrajaFail takes over.
		if (InGameManager.score < StarsLimit [0] && !InGameManager.IsActivity) {
			this.animiranjeDoKraja = true;
			InGameManager.endOfGame = false;
			this.StopCoroutine("PomocnoAnimiranjeKrajaPobeda");
			AnimiranjeKrajaFail();
			JieSuaning = false;
			yield break;
		}
				
		this.dlgWin.Show (true);
		UILabel scorePass = this.dlgWin.transform.Find ("Panel/ScorePass").GetComponent<UILabel> ();	
		GameObject nextButt = this.dlgWin.transform.Find ("Panel/Normal/Button-next").gameObject;
				
		GameObject scoreSprites = this.dlgWin.transform.Find ("Panel/Sprite_score").gameObject;

				if (tipNivoa == GameTypes.ActivityStepByStep || tipNivoa == GameTypes.ActivityRocket) {
						scorePass.enabled = false;
			scoreSprites.SetActive (false);
				}
		
				if (InGameManager.IsActivity) {
						nextButt.SetActive (false);
				}
		
				this.dlgLose.Show (false);
		
				UISprite scoreSpriteis = GameObject.Find ("Sprite_ysjc20").GetComponent<UISprite> ();
				UISprite scoreSpriteis1 = GameObject.Find ("Sprite_ysjc50").GetComponent<UISprite> ();
				UISprite scoreSpriteis2 = GameObject.Find ("Sprite_jiantou").GetComponent<UISprite> ();
		
				scoreSpriteis.enabled = false;
				scoreSpriteis1.enabled = false;
				scoreSpriteis2.enabled = false;
				this.dlgWinScorePass.GetComponent<UILabel> ().text = InGameManager.score.ToString ();
		// Shows the 20 or 50 badge plus arrow, matching the multiplier tier chosen by the same
		// condition above.
		if (elSingleton<Player>.Instance.GetNeedDestiny(0) && !this.tutorijalOnThisLevel && !InGameManager.IsActivity) {
			if (elSingleton<Player>.Instance.GetDestinyCount() > 2) {
				if (elSingleton<Player>.Instance.GetDestinyCount() <= 4) {
					scoreSpriteis.enabled = true;
					scoreSpriteis2.enabled = true;
				} else {
					scoreSpriteis1.enabled = true;
					scoreSpriteis2.enabled = true;
				}
			}
		}
		if (SoundManager.soundOn) {	
						GameObject.Find ("soundPassed").audio.Play ();
				}
		
		
				this.dlgWinSpriteEmo.SetActive (tipNivoa == GameTypes.ActivityRocket);
				if (tipNivoa == GameTypes.ActivityRocket) {
						this.dlgWinSpriteEmo.transform.Find ("ScorePass").GetComponent<UILabel> ().text = ActivityRocketXiaochu.ToString ();
				} else if (InGameManager.IsActivity) {
			this.dlgWinSpriteEmo.transform.Find ("ScorePass").GetComponent<UILabel> ().text = InGameManager.score.ToString();
				}
				this.dlgWinScorePass.SetActive (true);
				this.dlgWinNormal.SetActive (!InGameManager.IsActivity);
				this.dlgEvent.SetActive (InGameManager.IsActivity);
		
				UpdateScoreRate ();
		// Copies each ScoreStars enabled state, refreshed by UpdateScoreRate, onto the matching
		// dialog star; missing transforms or sprites are skipped.
		for (int intindex = 0; intindex<3; intindex++)
		{
			if(this.dlgWin)
			{
			Transform defineStars = this.dlgWin.transform.FindChild("Panel/Stars/Star" + (intindex + 1) + "/star" + (intindex + 1));
			if(defineStars)
			{
			UISprite defineStarsUISprite = defineStars.GetComponent<UISprite>();
			if(defineStarsUISprite)
				defineStarsUISprite.enabled = this.ScoreStars[intindex].enabled;
			}
			}
		}

				this.dlgWin.ResetItem ();

				int od = 0;
		// Each PassPrize entry splits on ';' into an item type at [0], up to three tiers at [1..3]
		// as "amount,count[,scale]", and an effItemCount at [4] outside activities. Tier j adds
		// its amount only when the score reaches StarsLimit[j-1]. So "3;10,0;20,0;30,0;5" with a
		// score between the first and second limits gives 30.
		if (this.PassPrize != null) {

						char[] zarez = new char[]{','};
						char[] tacka = new char[]{';'};

						for (int i = 0; i < this.PassPrize.Length; i++) {
				if (i >= this.PassPrize.Length || this.PassPrize[i] == string.Empty)
					continue;
								string[] Prize = this.PassPrize [i].Split (tacka);
								int effItemType = int.Parse (Prize [0]);
								int effItemCount = 0;
								if (!InGameManager.IsActivity) {
					effItemCount = int.Parse (Prize [4]);
								}
								int finalEffItemCount = 0;
								for (int j = 1; j <= 3; j++) {
						if (j >= Prize.Length || Prize [j] == string.Empty)
							continue;
										string[] Prize_junior = Prize [j].Split (zarez);
										int jrItemType = int.Parse (Prize_junior [0]);
										int jrItemCount = int.Parse (Prize_junior [1]);

										// Tiers with count 1 are one-time prizes: they are skipped
										// once the level already has j stars, or once daily or
										// step scores are positive.
										if (!InGameManager.IsActivity) {
												if (jrItemCount == 1 && elSingleton<DataBaseManager>.Instance.GetLevelStars (InGameManager.LoadLevel) >= j) {
														continue;
												}
										} else if (InGameManager.IsEveryDay) {
							if (jrItemCount == 1 && elSingleton<DataBaseManager>.Instance.GetEveryLevelScore(InGameManager.LoadLevel) > 0) {
																continue;
														}
														int emoScaleMax = int.Parse (Prize_junior [2]);
														if (tipNivoa == GameTypes.ActivityRocket) {
																// Rocket amount grows with ActivityRocketXiaochu:
																// base 10, scale 5 and 30 gives 10 + 1 × 30 = 40,
																// capped at emoMaxAward. od keeps the 30 over base
																// for AddEmoSync.
																int ActivityRocket = (int)(jrItemType + emoScaleMax / 5f * ActivityRocketXiaochu);
																if (ActivityRocket > emoMaxAward) {
																		ActivityRocket = emoMaxAward;
																}
													od = ActivityRocket - jrItemType;
																jrItemType = ActivityRocket;
														}
														if (tipNivoa == GameTypes.ActivitySnowSlide) {
																// Snow slide amount is base + score / 10 × scale:
																// base 10, score 1000 and scale 2 give 210, capped
																// at xueMaxAward.
																jrItemType = (int)(jrItemType + InGameManager.score / 10f * emoScaleMax);
																if (jrItemType > xueMaxAward) {
																		jrItemType = xueMaxAward;
																}
														}
												} else {
										if (jrItemCount == 1 && elSingleton<DataBaseManager>.Instance.GetStepLevelScore(InGameManager.LoadLevel) > 0) {
																continue;
														}
												}
												
												if (InGameManager.score < StarsLimit [j - 1]) {
														continue;
												} else {
														finalEffItemCount += jrItemType;
												}
										}
					// Entries whose tiers all fall short add no dialog item.
					if(finalEffItemCount == 0)
						continue;
										if (tipNivoa == GameTypes.ActivityRocket) {
												InGameManager.score = ActivityRocketXiaochu;
										}
										StrItem si = new StrItem ();
										si.Init (effItemType, finalEffItemCount, effItemCount);
					this.dlgWin.SetPrizeItem (si, tipNivoa != GameTypes.ActivityRocket);
								}
						}

				// From here the rocket score is ActivityRocketXiaochu, so the saves below store
				// that count.
				if (tipNivoa == GameTypes.ActivityRocket) {
						InGameManager.score = ActivityRocketXiaochu;
				}

				if (!InGameManager.IsActivity) {
						// Entry [0] of the fragment string is skipped. Later entries are
						// "weight,count" for up to 12 items, with ids 20 upward. The weights add
						// up into counters, and the first counter at or above a roll of 1 to 100
						// wins. For ";30,1;70,2" the counters are 30 and 100, so a roll of 45
						// awards 2 of item 21. Unfilled counters stay 0, so a roll above the
						// weight sum awards nothing.
						if (elSingleton<DataBaseManager>.Instance.GetLevelFragment (InGameManager.LoadLevel) != string.Empty) {
								int theRandom = UnityEngine.Random.Range (1, 101);
								int randomCounter = 0;
								int[] counters = new int[12];
								int[] awardSuipianCount = new int[12];
								char[] zarez = new char[]{','};
								char[] tacka = new char[]{';'};
								string[] FragmentAward = elSingleton<DataBaseManager>.Instance.GetLevelFragment (InGameManager.LoadLevel).Split (tacka);
								for (int i = 0; i + 1 < FragmentAward.Length; i++) {
										if (i >= 12)
												break;
					
										string[] jrsuipianAward = FragmentAward [i + 1].Split (zarez);
										randomCounter += int.Parse (jrsuipianAward [0]);
										counters [i] = randomCounter;
										awardSuipianCount [i] = int.Parse (jrsuipianAward [1]);
								}
					
								for (int i = 0; i<12; i++) {
										if (theRandom <= counters [i]) {
												if (this.dlgWin)
														this.dlgWin.SetSuipian (elSingleton<Player>.Instance.GetItemIcon (i + 20), awardSuipianCount [i].ToString ());
												elSingleton<Player>.Instance.AddItemCount (i + 20, (uint)awardSuipianCount [i], false);
												elSingleton<DataBaseManager>.Instance.AddSyncElementLevel (InGameManager.LoadLevel, theRandom);
												elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncElementData ();
												break;
										}
								}
						}
				}
		
				if (!InGameManager.IsActivity) {
						// Stars and score are only saved when the score beats the stored one, with
						// the highest lit star deciding 3, 2 or 1. m_NewTeach is set when the
						// level had no stars before.
						if (InGameManager.score > elSingleton<DataBaseManager>.Instance.GetLevelScore (InGameManager.LoadLevel)) {
								if (m_PassRecord) {
										m_PassRecord.SetActive (true);
										m_PassRecord.animation.Play ();
								}
								if (elSingleton<DataBaseManager>.Instance.GetLevelStars (InGameManager.LoadLevel) <= 0) {
										LevelSelectionScript.m_NewTeach = InGameManager.LoadLevel;
								}
								
								if (this.ScoreStars [2].enabled) {
										elSingleton<DataBaseManager>.Instance.SetLevelStars (InGameManager.LoadLevel, 3, InGameManager.score);
								} else if (this.ScoreStars [1].enabled) {
										elSingleton<DataBaseManager>.Instance.SetLevelStars (InGameManager.LoadLevel, 2, InGameManager.score);
								} else if (this.ScoreStars [0].enabled) {
										elSingleton<DataBaseManager>.Instance.SetLevelStars (InGameManager.LoadLevel, 1, InGameManager.score);
								}
						}

						GameManager.instance.TakeScreenshot(InGameManager.LoadLevel, false);
				} else if (InGameManager.IsEveryDay) {
						if (elSingleton<DataBaseManager>.Instance.GetEveryLevelScore (InGameManager.LoadLevel) <= 0) {
								LevelSelectionScript.m_NewTeach = InGameManager.LoadLevel;
						}
						elSingleton<DataBaseManager>.Instance.SetEveryLevelScore (InGameManager.LoadLevel, InGameManager.score);
						if (InGameManager.LoadLevel == 1) {
								elSingleton<DataBaseManager>.Instance.AddEmoSync (InGameManager.score, od);
						}
				} else {
			// Other activities mark their tutorial as seen when this is a teach level, and store
			// one step star.
			if(IsTeachLevel())
			{
						elGameConfig.Set ("tutorijalActivity" + InGameManager.LoadLevel, 1);
			}
						if (elSingleton<DataBaseManager>.Instance.GetStepLevelScore (InGameManager.LoadLevel) <= 0) {
								LevelSelectionScript.m_NewTeach = InGameManager.LoadLevel;
						}
						elSingleton<DataBaseManager>.Instance.SetStepLevelStars (InGameManager.LoadLevel, 1);
				}

		// The closing delay grows with the stored stars: 1.3 s, plus 0.4 s for two stars, plus 0.8
		// s for three.
		yield return new WaitForSeconds (1.3f);
				if (elSingleton<DataBaseManager>.Instance.GetLevelStars (InGameManager.LoadLevel) == 2) {
						yield return new WaitForSeconds (0.4f);
				}

				if (elSingleton<DataBaseManager>.Instance.GetLevelStars (InGameManager.LoadLevel) == 3) {
						yield return new WaitForSeconds (0.4f);
						yield return new WaitForSeconds (0.4f);
				}
		

				// Both flags mark the sequence as finished for the code that waits on them.
				animiranjeDoKraja = true;
				JieSuaning = false;
		
	}
}
