/// <summary>
/// In game manager.
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using System;

using System.Xml.Linq;

/// <summary>
/// In game manager.
/// EN
/// This class stands as the master controller and/or the intermediary of the clearing system. Any in-game
/// occurences are observed by this class and undergo the appropirate procedures. The broad functionalities of
/// this class involves managing the smaller controllers or systems (such as score, special gems etc) and the
/// in-game resources (such as starts and flags).
/// 
/// CN
/// 这个类，司职整个游戏的总控制器也可以理解为中介，任何游戏里的事件都经由他的判断和指挥之后分配到其他系统当中。
/// 它从大局上看管理着整个游戏（生命值、得分系统、特殊元素）的运转。
/// </summary>
public partial class InGameManager : MonoBehaviour
{

	/// <summary>
	/// /Find final SMALL chain and tell the chain reaction system to destroy the chain
	/// </summary>
	/// <param name="selekcija">
	/// <see cref="Vector2"/> The selekcija.
	/// </param>
	/// <param name="selekcija2">
	/// <see cref="Vector2"/> The selekcija2.
	/// </param>
	void PronadjiLanceSmall(Vector2 selekcija, Vector2 selekcija2)
	{
		
			// Cleared on every call, before the adjacency test, so the flag is false on return
			// even when nothing else happens. The method then takes exactly one outcome from the
			// if/else-if chain below. Whatever the outcome, it ends by resetting a one-use swap
			// prop state and setting proveriRupe.
			proveriLanceSmall=false;
		// Vector2.Distance equals exactly 1 only for two cells in the same row or column, one step
		// apart. A diagonal pair gives about 1.414 and skips the whole body. The SwapSoFar prop
		// state bypasses the distance test, so any two cells get through. Every
		// special-combination branch below excludes both SwapBorder and SwapSoFar, so while either
		// prop is active only the final else, the plain line search, can run.
		if (Vector2.Distance(selekcija,selekcija2)==1 || m_PropToolsState==PropToolsEnum.SwapSoFar) { 
			//ako je razmaknuti za 1 onda je z naesto esto
			Gem g01;
			// An empty cell yields a new Black DeadMoveThrough gem, so the IsSpecial and GemType
			// tests below run on a value instead of null. That gem is only read here; it is not
			// stored in glavnaMatrica.
			if  (glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)]!=null)
				g01=glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].tipLoptice;
			else
				g01 = new Gem(GemColorEnum.Black, GemTypeEnum.DeadMoveThrough);
				
			// g01 and g02 are read once, before any branch changes the board. Every branch
			// condition tests these two values rather than re-reading the cells, so conversions
			// made inside a branch do not change which branch was chosen.
			Gem g02;
			if  (glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)]!=null)
				g02=glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].tipLoptice;
			else
				g02 = new Gem(GemColorEnum.Black, GemTypeEnum.DeadMoveThrough);
			
			/*chain reaction added here*/
			if (g01.IsSpecial() && g02.IsSpecial() && m_PropToolsState!=PropToolsEnum.SwapBorder && m_PropToolsState!=PropToolsEnum.SwapSoFar) {
				// Two specials swapped together. The sound plays only when SoundManager.soundOn is
				// set; the rest of the branch runs either way.
				if (SoundManager.soundOn) {
						soundSuperAndSuper.PlayOneShot (soundSuperAndSuper.clip);
				}
				// Both swapped gems are flagged superRegularDestroy before the sweep. The sweep
				// does not skip them by position, so they are scored and queued like any other
				// eligible gem.
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].superRegularDestroy=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].superRegularDestroy=true;
				GemScript locator=glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)];
				GemScript locator2=glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)];
				// Each queued gem takes this counter as redniBrojUlancu, so the sweep numbers gems
				// 0, 1, 2 and so on in scan order. The scan goes column by column: i runs over
				// brojKolona on the outside and j over brojVrsta on the inside.
				int iterateSuperIter=0;
				for(int i=0;i<brojKolona;i++){
					for(int j=0;j<brojVrsta;j++){
						// A cell is eligible only if it is present, not already markedForDestroy,
						// not DropDown, not dead and not FrozenContagious. Eligibility does not
						// depend on color: every such gem on the board is affected.
						if (glavnaMatrica[i,j]!=null && !glavnaMatrica[i,j].markedForDestroy && glavnaMatrica[i,j].tipLoptice.GemType!=GemTypeEnum.DropDown && !glavnaMatrica[i,j].tipLoptice.IsDead() && glavnaMatrica[i,j].tipLoptice.GemType!=GemTypeEnum.FrozenContagious){
							GemScript test=glavnaMatrica[i,j];
							// vecProverena stops a gem from being handled twice in one resolution.
							// A gem already claimed by another path is left alone.
							if (!test.vecProverena) {
								// Blockers are not destroyed here. Stones, frozen, mystical and
								// frozen-bomb gems each get their own state change (BreakStone,
								// UnFreeze, UnMystical, UnFreezeBomb) and are neither scored nor
								// queued.
								if (test.tipLoptice.IsStone()) {
									test.BreakStone ();						
								} else if(test.tipLoptice.GemType==GemTypeEnum.Frozen || test.tipLoptice.GemType==GemTypeEnum.FrozenHorizontal || test.tipLoptice.GemType==GemTypeEnum.FrozenVertical) {
									test.UnFreeze();	
								} else if(test.tipLoptice.GemType==GemTypeEnum.Mystical) {
									test.UnMystical();
								} else if(test.tipLoptice.GemType==GemTypeEnum.FrozenKillerBomb) {
									test.UnFreezeBomb();
								} else if (!test.vecProverena) {
										test.vecProverena=true;
										// NoMultiple types score their plain pointValue with the
										// last AddPoints flag set. All other gems score five times
										// pointValue, so a pointValue of 20 gives 100.
										if (NoMultiple(test.tipLoptice.GemType)) {
											AddPoints (test.polozajUmatrici, test.pointValue, test.tipLoptice.VratiBoju(), false, false, true);
										} else {
											AddPoints (test.polozajUmatrici, test.pointValue * 5f, test.tipLoptice.VratiBoju(), false, false, false);
										}
										// The gem is marked as moving in a successful chain and
										// appended to brojLopticaKojeSeKrecu. In this method,
										// ubijaCrna is set only here and in the bomb-and-bomb
										// square.
										test.ubijaCrna=true;
										test.krecemSe=true;
										test.redniBrojUlancu=iterateSuperIter++;
										test.lanacUspesan=true;
										brojLopticaKojeSeKrecu.Add(test);
								}
							}
						}
					}
				}
			} else if (g01.IsSpecial() && m_PropToolsState!=PropToolsEnum.SwapBorder && m_PropToolsState!=PropToolsEnum.SwapSoFar) {
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].superRegularDestroy=true;
				GemScript locator=glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)];
				AddPoints(locator.polozajUmatrici,locator.pointValue,locator.tipLoptice.VratiBoju(),false,false,false);
				// A striped or cross partner gets its own combination sound. Both cells are also
				// flagged soundPusten.
				if (g02.gemType==GemTypeEnum.SpecialHorizontal || g02.gemType==GemTypeEnum.SpecialVertical || g02.gemType==GemTypeEnum.SpecialCross) {
					if (SoundManager.soundOn) {
						soundStripedAndSuper.PlayOneShot(soundStripedAndSuper.clip);
					}
					glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
					glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				}
				// Bomb partner. destroyAgain is raised and destroyedBoja keeps the bomb's color
				// before its GameObject is destroyed. Unity's Destroy takes effect at the end of
				// the frame, so the GemScript is still reachable to set markedForDestroy. That
				// flag keeps the color sweep below from converting the bomb itself.
				if (g02.gemType==GemTypeEnum.Bomb) {
					if (SoundManager.soundOn) {
						soundBombAndSuper.PlayOneShot(soundBombAndSuper.clip);
					}
					glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
					glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
					destroyAgain=true;
					destroyedBoja=g02.GemColor;
					Destroy(glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].gameObject);
					glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].markedForDestroy=true;
				} else {
					if (SoundManager.soundOn) {
						soundDestroySuper.PlayOneShot(soundDestroySuper.clip);
					}
				}
				
				// The special gem is queued first, with redniBrojUlancu 0 and vecProverena set.
				// This means the color sweep skips it, and the coroutine indices below start at 1.
				int iterateSuperIter=0;
				brojLopticaKojeSeKrecu.Add(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)]);
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].krecemSe=true;
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].redniBrojUlancu=iterateSuperIter++;
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].lanacUspesan=true;
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].vecProverena=true;
				// Full-board scan for gems of g02's color. Cells already markedForDestroy,
				// including a destroyed bomb partner, are passed over.
				for(int i=0;i<brojKolona;i++){
					for(int j=0;j<brojVrsta;j++){
						if (glavnaMatrica[i,j]!=null && !glavnaMatrica[i,j].markedForDestroy){
							GemScript test=glavnaMatrica[i,j];
							// Matching uses only GemColor, not the gem's type. vecProverena is set
							// before any conversion, so each gem is handled at most once in this
							// scan.
							if (test.tipLoptice.GemColor==g02.GemColor && !test.vecProverena){
								test.vecProverena=true;
							if (g02.gemType==GemTypeEnum.SpecialHorizontal || g02.gemType==GemTypeEnum.SpecialVertical){
								// Random.Range with int arguments returns 0 to 99. Values 51 to 99
								// (49 of 100) give a vertical stripe; values 0 to 50 (51 of 100)
								// give a horizontal one.
								if (UnityEngine.Random.Range (0, 100) > 50) {
									test.switchToSpecialVertical (1);
								} else {
									test.switchToSpecialHorizontal (1);						
								}
							} else if(g02.gemType==GemTypeEnum.SpecialCross){
								// A cross partner turns every matching gem into a cross, and a
								// bomb partner turns each into a bomb. The argument 1 is passed
								// the same way as for the stripes.
								test.switchToSpecialCross(1);
							} else if (g02.gemType==GemTypeEnum.Bomb){
								test.switchToBomb(1);
							} else if (g02.gemType==GemTypeEnum.Regular){
								// A Regular partner converts nothing. Instead a huoqiuluoxia
								// instance is parented under localHolder at the gem's local
								// position and destroyed after 1.2 seconds.
								GameObject xiaochu1Slot=Instantiate(huoqiuluoxia) as GameObject;
								xiaochu1Slot.transform.parent=localHolder.transform;
								xiaochu1Slot.transform.localPosition=glavnaMatrica[i,j].transform.localPosition;
								Destroy(xiaochu1Slot,1.2f);
							}
							// Each matched gem, converted or not, is passed to the
							// specialSuperXiaochu coroutine with its own increasing index. The
							// coroutines are therefore started in scan order.
							StartCoroutine(specialSuperXiaochu(test, iterateSuperIter++));
							}
						}
					}
				}
			} else if (g02.IsSpecial() && m_PropToolsState!=PropToolsEnum.SwapBorder && m_PropToolsState!=PropToolsEnum.SwapSoFar) {
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].superRegularDestroy=true;
				GemScript locator=glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)];
				AddPoints(locator.polozajUmatrici,locator.pointValue,locator.tipLoptice.VratiBoju(),false,false,false);
				if (g01.gemType==GemTypeEnum.SpecialHorizontal || g01.gemType==GemTypeEnum.SpecialVertical || g01.gemType==GemTypeEnum.SpecialCross) {
					if (SoundManager.soundOn) {
						soundStripedAndSuper.PlayOneShot(soundStripedAndSuper.clip);
					}
					glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
					glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				}
				// The bomb at selekcija is destroyed and flagged markedForDestroy before the
				// sweep. The scan's markedForDestroy test then passes over it.
				if (g01.gemType==GemTypeEnum.Bomb) {
					if (SoundManager.soundOn) {
						soundBombAndSuper.PlayOneShot(soundBombAndSuper.clip);
					}
					glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
					glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
					destroyAgain=true;
					destroyedBoja=g01.GemColor;
					Destroy(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].gameObject);
					glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].markedForDestroy=true;
				} else {
					if (SoundManager.soundOn) {
						soundDestroySuper.PlayOneShot(soundDestroySuper.clip);
					}
				}
				// The special at selekcija2 is queued and flagged vecProverena before the scan, so
				// the color match at the next step cannot pick it up again.
				brojLopticaKojeSeKrecu.Add(glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)]);
				int iterateSuperIter=0;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].krecemSe=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].redniBrojUlancu=iterateSuperIter;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].lanacUspesan=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].vecProverena=true;
				// Same full-board color sweep as the previous branch, using g01's GemColor and
				// g01's type to decide each conversion.
				for(int i=0;i<brojKolona;i++){
					for(int j=0;j<brojVrsta;j++){
						if (glavnaMatrica[i,j]!=null && !glavnaMatrica[i,j].markedForDestroy){
							GemScript test=glavnaMatrica[i,j];
							if (test.tipLoptice.GemColor==g01.GemColor && !test.vecProverena){
								if (g01.gemType==GemTypeEnum.SpecialHorizontal || g01.gemType==GemTypeEnum.SpecialVertical){
									if (UnityEngine.Random.Range (0, 100) > 50) {
										test.switchToSpecialVertical (1);
									} else {
										test.switchToSpecialHorizontal (1);						
									}
								} else if(g01.gemType==GemTypeEnum.SpecialCross){
									test.switchToSpecialCross(1);
								} else if (g01.gemType==GemTypeEnum.Bomb){
									test.switchToBomb(1);
								} else if (g01.gemType==GemTypeEnum.Regular){
									GameObject xiaochu2Slot=Instantiate(huoqiuluoxia) as GameObject;
									xiaochu2Slot.transform.parent=localHolder.transform;
									xiaochu2Slot.transform.localPosition=glavnaMatrica[i,j].transform.localPosition;
									Destroy(xiaochu2Slot,1.2f);
								}
								StartCoroutine(specialSuperXiaochu(test, iterateSuperIter++));
							}
						}
					}
				}

			} else if ((g01.GemType==GemTypeEnum.SpecialHorizontal || g01.GemType==GemTypeEnum.SpecialVertical) && (g02.GemType==GemTypeEnum.SpecialHorizontal || g02.GemType==GemTypeEnum.SpecialVertical) && m_PropToolsState!=PropToolsEnum.SwapSoFar && m_PropToolsState!=PropToolsEnum.SwapBorder){
				if (SoundManager.soundOn) {
					soundStripedAndStriped.PlayOneShot(soundStripedAndStriped.clip);
				}
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				//Check if iti's time for action
					if (tipNivoa==GameTypes.CollectTurns || tipNivoa==GameTypes.CollectTime) { 
					GemScript selekcija_locator=glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)];
					GemScript selekcija2_locator=glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)];
					/*Locators added for the collect targets*/
					CollectStuff2(selekcija_locator);
					CollectStuff2(selekcija2_locator);
				} else if(tipNivoa==GameTypes.JellyTime || tipNivoa==GameTypes.JellyTurns){
					BreakJelly(selekcija);
					BreakJelly(selekcija2);
				}
				// Both GameObjects are destroyed and flagged. The GemScript references stay
				// readable for the rest of the frame, which the AddPoints call below needs for
				// pointValue and color.
				Destroy(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].gameObject);
				Destroy(glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].gameObject);
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].markedForDestroy=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].markedForDestroy=true;
				// The combination is scored once, at selekcija, using that gem's pointValue and
				// color with the fourth argument true.
				AddPoints(selekcija,glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].pointValue,glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].tipLoptice.VratiBoju(),true,false,false);
				// A single row-and-column clear, centred on selekcija2 only.
				DestroyHorizontalAndVertical(selekcija2,1);
				Debug.Log(brojLopticaKojeSeKrecu+"###");
				
			} else if ((g01.GemType==GemTypeEnum.SpecialHorizontal || g01.GemType==GemTypeEnum.SpecialVertical) && g02.GemType==GemTypeEnum.Bomb && m_PropToolsState!=PropToolsEnum.SwapSoFar && m_PropToolsState!=PropToolsEnum.SwapBorder){
				if (SoundManager.soundOn) {
					soundStripedAndBomb.PlayOneShot(soundStripedAndBomb.clip);
				}
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				AddPoints(selekcija,glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].pointValue,glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].tipLoptice.VratiBoju(),true,false,false);
				AddPoints(selekcija2,glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].pointValue,glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].tipLoptice.VratiBoju(),true,false,false);
				if (g01.GemType==GemTypeEnum.SpecialVertical) {
					DestroyVertical(selekcija2,1,true,3.5f);
					// The range checks drop neighbour lines that fall off the board. For example,
					// a bomb at x=0 clears only columns 0 and 1. The second argument is 1 for the
					// centre line and 2 or 3 for the neighbours.
					if (selekcija2.x-1>=0)
						DestroyVertical(new Vector2(selekcija2.x-1,selekcija2.y),2,true,3.5f);
					if (selekcija2.x+1<brojKolona)
						DestroyVertical(new Vector2(selekcija2.x+1,selekcija2.y),3,true,3.5f);
				} else {
					DestroyHorizontal(selekcija2,1,true, 3.5f);
					if (selekcija2.y-1>=0)
						DestroyHorizontal(new Vector2(selekcija2.x,selekcija2.y-1),2,true,3.5f);
					if (selekcija2.y+1<brojVrsta)
						DestroyHorizontal(new Vector2(selekcija2.x,selekcija2.y+1),3,true,3.5f);
						
				}
				//Check if iti's time for action
				if (tipNivoa==GameTypes.CollectTurns || tipNivoa==GameTypes.CollectTime) { 
					GemScript selekcija2_locator=glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)];
					/*Locators added for the collect targets*/
					CollectStuff2(selekcija2_locator);
				} else if(tipNivoa==GameTypes.JellyTime || tipNivoa==GameTypes.JellyTurns){
					BreakJelly(selekcija2);
				}
				Destroy(glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].gameObject);
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].markedForDestroy=true;
				Destroy(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].gameObject);
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].markedForDestroy=true;
				
			} else if ((g02.GemType==GemTypeEnum.SpecialHorizontal || g02.GemType==GemTypeEnum.SpecialVertical) && (g01.GemType==GemTypeEnum.Bomb) && m_PropToolsState!=PropToolsEnum.SwapSoFar && m_PropToolsState!=PropToolsEnum.SwapBorder){
				if (g01.GemType==GemTypeEnum.Bomb) {
					if (SoundManager.soundOn) {
						soundStripedAndBomb.PlayOneShot(soundStripedAndBomb.clip);
					}
					glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
					glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
					AddPoints(selekcija,glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].pointValue,glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].tipLoptice.VratiBoju(),true,false,false);
					AddPoints(selekcija2,glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].pointValue,glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].tipLoptice.VratiBoju(),true,false,false);
					// A vertical g02 clears the three columns around selekcija; any other stripe
					// clears the three rows. Both use the same bounds checks and 3.5f.
					if (g02.GemType==GemTypeEnum.SpecialVertical) {
						DestroyVertical(selekcija,1,true,3.5f);
						if (selekcija.x-1>=0)
							DestroyVertical(new Vector2(selekcija.x-1,selekcija.y),2,true,3.5f);
						if (selekcija.x+1<brojKolona)
							DestroyVertical(new Vector2(selekcija.x+1,selekcija.y),3,true,3.5f);	
					} else {
						DestroyHorizontal(selekcija,1,true,3.5f);
						if (selekcija.y-1>=0)
							DestroyHorizontal(new Vector2(selekcija.x,selekcija.y-1),2,true,3.5f);
						if (selekcija.y+1<brojVrsta)
							DestroyHorizontal(new Vector2(selekcija.x,selekcija.y+1),3,true,3.5f);
					}
				}
				//Check if iti's time for action
				if (tipNivoa==GameTypes.CollectTurns || tipNivoa==GameTypes.CollectTime) { 
					GemScript selekcija_locator=glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)];
					/*Locators added for the collect targets*/
					CollectStuff2(selekcija_locator);
				} else if(tipNivoa==GameTypes.JellyTime || tipNivoa==GameTypes.JellyTurns){
					BreakJelly(selekcija);
				}
				Destroy(glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].gameObject);
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].markedForDestroy=true;
				Destroy(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].gameObject);
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].markedForDestroy=true;
				
			} else if ((g01.GemType==GemTypeEnum.SpecialCross) && (g02.GemType==GemTypeEnum.Bomb) && m_PropToolsState!=PropToolsEnum.SwapBorder && m_PropToolsState!=PropToolsEnum.SwapSoFar){
				if (SoundManager.soundOn) {
				}
				// Both cells are flagged soundPusten, whether or not a sound plays.
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				Destroy(glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].gameObject);
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].markedForDestroy=true;
				DestroyVertical(selekcija2,1,true,1.5f);
				DestroyHorizontal(selekcija2,1,true, 1.5f);
				if (selekcija2.x-1>=0)
					DestroyVertical(new Vector2(selekcija2.x-1,selekcija2.y),2,true,1.5f);
				if (selekcija2.x+1<brojKolona)
					DestroyVertical(new Vector2(selekcija2.x+1,selekcija2.y),3,true,1.5f);	
				DestroyHorizontal(selekcija2,1,true, 1.5f);
				if (selekcija2.y-1>=0)
					DestroyHorizontal(new Vector2(selekcija2.x,selekcija2.y-1),2,true,1.5f);
				if (selekcija2.y+1<brojVrsta)
					DestroyHorizontal(new Vector2(selekcija2.x,selekcija2.y+1),3,true,1.5f);
			} else if ((g02.GemType==GemTypeEnum.SpecialCross) && (g01.GemType==GemTypeEnum.Bomb) && m_PropToolsState!=PropToolsEnum.SwapBorder && m_PropToolsState!=PropToolsEnum.SwapSoFar){
				if (SoundManager.soundOn) {
						soundStripedAndBomb.PlayOneShot(soundStripedAndBomb.clip);
				}
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				Destroy(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].gameObject);
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].markedForDestroy=true;
				DestroyVertical(selekcija,1,true,1.5f);
				DestroyHorizontal(selekcija,1,true, 1.5f);
				if (selekcija.x-1>=0)
					DestroyVertical(new Vector2(selekcija.x-1,selekcija.y),2,true,1.5f);
				if (selekcija.x+1<brojKolona)
					DestroyVertical(new Vector2(selekcija.x+1,selekcija.y),3,true,1.5f);	
				DestroyHorizontal(selekcija,1,true, 1.5f);
				if (selekcija.y-1>=0)
					DestroyHorizontal(new Vector2(selekcija.x,selekcija.y-1),2,true,1.5f);
				if (selekcija.y+1<brojVrsta)
					DestroyHorizontal(new Vector2(selekcija.x,selekcija.y+1),3,true,1.5f);
			} else if ((g02.GemType==GemTypeEnum.SpecialCross) && (g01.GemType==GemTypeEnum.SpecialCross) && m_PropToolsState!=PropToolsEnum.SwapBorder && m_PropToolsState!=PropToolsEnum.SwapSoFar){
				if (SoundManager.soundOn) {
						soundStripedAndBomb.PlayOneShot(soundStripedAndBomb.clip);
				}
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				Destroy(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].gameObject);
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].markedForDestroy=true;
				DestroyHorizontalAndVertical(selekcija,1);
				DestroyHorizontalAndVertical(selekcija2,1);
			} else if ((g02.GemType==GemTypeEnum.Bomb) && (g01.GemType==GemTypeEnum.Bomb) && m_PropToolsState!=PropToolsEnum.SwapBorder && m_PropToolsState!=PropToolsEnum.SwapSoFar){ /*Bomb and Bomb Swap*//*chain reaction added here*/
				// Running score for the square. Gems are not scored one by one here, except
				// NoMultiple types.
				int Destroy=0;
				if (SoundManager.soundOn) {
						soundBombAndBomb.PlayOneShot(soundBombAndBomb.clip);
				}
				glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].soundPusten=true;
				glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].soundPusten=true;
				for(int i=(int)(selekcija.x-2);i<(int)(selekcija.x+3);i++){
					for(int j=(int)(selekcija.y-2);j<(int)(selekcija.y+3);j++){
						// Unlike the sweep in the two-specials branch, FrozenContagious gems are
						// not excluded here, and vecProverena is tested as part of the eligibility
						// check.
						if (i>=0 && i<brojKolona && j>=0 && j<brojVrsta && glavnaMatrica[i,j]!=null && !glavnaMatrica[i,j].markedForDestroy && glavnaMatrica[i,j].tipLoptice.GemType!=GemTypeEnum.DropDown && !glavnaMatrica[i,j].tipLoptice.IsDead() && !glavnaMatrica[i,j].vecProverena){
							GemScript test=glavnaMatrica[i,j];
							if (test.tipLoptice.IsStone()) {
								test.BreakStone ();
							} else if(test.tipLoptice.GemType==GemTypeEnum.Frozen || test.tipLoptice.GemType==GemTypeEnum.FrozenHorizontal || test.tipLoptice.GemType==GemTypeEnum.FrozenVertical) {
								test.UnFreeze();	
							} else if(test.tipLoptice.GemType==GemTypeEnum.Mystical) {
								test.UnMystical();
							} else if(test.tipLoptice.GemType==GemTypeEnum.FrozenKillerBomb) {
								test.UnFreezeBomb();
							} else {
								//Swap object are exceptions that aren't delayed with the chain reaction
								if (i==(int)selekcija.x && j==(int)selekcija.y || i==(int)selekcija2.x && j==(int)selekcija2.y){
									Debug.Log(1111);
									test.dontDestroyThisTurn=true;
								}
								// NoMultiple gems score their plain pointValue immediately. All
								// others add four times pointValue to the total, so a pointValue
								// of 10 adds 40.
								if (NoMultiple(test.tipLoptice.GemType)) {
									AddPoints (test.polozajUmatrici, test.pointValue, test.tipLoptice.VratiBoju(), false, false, true);
								} else {
									Destroy+=(int)(test.pointValue * 4f);
								}
								// Every gem in the square gets redniBrojUlancu 1, so they all
								// share one chain position instead of forming a sequence.
								test.ubijaCrna=true;
								test.krecemSe=true;
								test.lanacUspesan=true;
								test.redniBrojUlancu=1;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);	
							}
						}
					}
				}
				// The two swapped gems' pointValue is added once more on top of their fourfold
				// share, and the total is sent in a single AddPoints at selekcija. Example: the
				// two swapped gems plus one more regular gem in range, each worth 10, give 3×40 +
				// 10 + 10 = 140.
				Destroy+=(int)(glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].pointValue+glavnaMatrica[((int)selekcija2.x), ((int)selekcija2.y)].pointValue);
				AddPoints(selekcija,Destroy,glavnaMatrica[((int)selekcija.x), ((int)selekcija.y)].tipLoptice.VratiBoju(),true,true,false);
			} else {
				// Plain swap: look for lines of three or more through each swapped cell.
				// flag_zanct and flag_bomba pass a pending special or bomb on to the next gem when
				// the chosen gem cannot be converted. Both flags persist across every check below,
				// so a pending conversion can move from one list into a later one. iterate numbers
				// queued gems across the whole resolution.
				bool flag_zanct=false;
				bool flag_bomba=false;
				int iterate=0;
				//1. Check to see if it enough for a chain and give them away
				List<Vector2> ver_left=new List<Vector2>();
				ver_left.Add(new Vector2(selekcija.x,selekcija.y));
				PronadjiLanacRecursive((int)selekcija.x+1,(int)selekcija.y,0,1,true,g01,0,ver_left);
				PronadjiLanacRecursive((int)selekcija.x-1,(int)selekcija.y,0,-1,true,g01,0,ver_left);
				List<Vector2> hor_up=new List<Vector2>();
				hor_up.Add(new Vector2(selekcija.x,selekcija.y));
				PronadjiLanacRecursive((int)selekcija.x,(int)selekcija.y+1,0,1,false,g01,0,hor_up);
				PronadjiLanacRecursive((int)selekcija.x,(int)selekcija.y-1,0,-1,false,g01,0,hor_up);
				List<Vector2> ver_right=new List<Vector2>();
				ver_right.Add(new Vector2(selekcija2.x,selekcija2.y));
				PronadjiLanacRecursive((int)selekcija2.x+1,(int)selekcija2.y,0,1,true,g02,0,ver_right);
				PronadjiLanacRecursive((int)selekcija2.x-1,(int)selekcija2.y,0,-1,true,g02,0,ver_right);
				List<Vector2> hor_down=new List<Vector2>();
				hor_down.Add(new Vector2(selekcija2.x,selekcija2.y));
				PronadjiLanacRecursive((int)selekcija2.x,(int)selekcija2.y+1,0,1,false,g02,0,hor_down);
				PronadjiLanacRecursive((int)selekcija2.x,(int)selekcija2.y-1,0,-1,false,g02,0,hor_down);
				//2. Sort the lists by position
				if (ver_left.Count>=3){
					int maxIndex2=0;
					for (int j=0;j<ver_left.Count-1;j++){
						maxIndex2=j;
						for (int k=j+1;k<ver_left.Count;k++)
						{
							if (ver_left[k].x<ver_left[maxIndex2].x)
							maxIndex2=k;
			
							if (ver_left[k].y<ver_left[maxIndex2].y)
							maxIndex2=k;
			
						}
						Vector2 tempElement2=ver_left[j];
						ver_left[j]=ver_left[maxIndex2];
						ver_left[maxIndex2]=tempElement2;
					}
				}
				// The same ordering for the x-direction list from selekcija2.
				if (ver_right.Count>=3){
					int maxIndex2=0;
					for (int j=0;j<ver_right.Count-1;j++){
						maxIndex2=j;
						for (int k=j+1;k<ver_right.Count;k++)
						{
							if (ver_right[k].x<ver_right[maxIndex2].x)
							maxIndex2=k;
							if (ver_right[k].y<ver_right[maxIndex2].y)
							maxIndex2=k;
						}
						Vector2 tempElement2=ver_right[j];
						ver_right[j]=ver_right[maxIndex2];
						ver_right[maxIndex2]=tempElement2;
					}
				}
				//Horizontal
				if (hor_up.Count>=3){
					int maxIndex2=0;
					for (int j=0;j<hor_up.Count-1;j++){
						maxIndex2=j;
						for (int k=j+1;k<hor_up.Count;k++)
						{
							if (hor_up[k].x<hor_up[maxIndex2].x)
							maxIndex2=k;

							if (hor_up[k].y<hor_up[maxIndex2].y)
							maxIndex2=k;
			
						}
						Vector2 tempElement2=hor_up[j];
						hor_up[j]=hor_up[maxIndex2];
						hor_up[maxIndex2]=tempElement2;
					}
				}
				if (hor_down.Count>=3){
					int maxIndex2=0;
					for (int j=0;j<hor_down.Count-1;j++){
						maxIndex2=j;
						for (int k=j+1;k<hor_down.Count;k++)
						{
							if (hor_down[k].x<hor_down[maxIndex2].x)
							maxIndex2=k;
							if (hor_down[k].y<hor_down[maxIndex2].y)
							maxIndex2=k;
						}
						Vector2 tempElement2=hor_down[j];
						hor_down[j]=hor_down[maxIndex2];
						hor_down[maxIndex2]=tempElement2;
					}
				}
				//Check vertical
				int check_ver;
				// CheckLOrT compares an x line with a y line. A result of 1000 or more means they
				// cross, and the result minus 1000 is the index in the first list of the piece
				// that becomes special. -42 means no crossing; any other value is the bomb cell.
				check_ver=CheckLOrT(ver_left,hor_up);
				// Crossing found: an x-line and a y-line form an L or T shape. Both lists are
				// resolved here, then replaced with empty lists at the end of the branch. Later
				// CheckLOrT calls and step 7 therefore see nothing of them.
				if (check_ver>=1000) {
					for(int j=0;j<ver_left.Count;j++){
						if (glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y]!=null && !glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y];
							// The crossing gem becomes special through switchToSpecial, unless it
							// is already special or minor special, the level is
							// ActivityStepByStep, or JieSuaning is set. Otherwise the gem is
							// queued and flag_zanct sends the next gem visited into this same
							// block.
							if (j==(check_ver-1000) || flag_zanct) {
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
									test2.switchToSpecial();
									flag_zanct=false;
								} else {
									flag_zanct=true;
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									brojLopticaKojeSeKrecu.Add(test2);
								}
								// Scoring for the whole shape sits inside this block. It runs once
								// for the chosen gem and again for each gem that picks up a
								// pending flag_zanct. Cells already markedForDestroy add nothing.
								// NoMultiple gems score individually; the rest are summed and
								// awarded at test2's cell with the last two flags true.
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_left) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_up) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					// The y-line is queued next, skipping the crossing cell by position. That gem
					// may just have become special and was not flagged vecProverena here, so only
					// the position test keeps it out of the queue.
					for(int j=0;j<hor_up.Count;j++)
					{
						if (glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y]!=null && !glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y];
							if (!test2.vecProverena && hor_up[j]!=ver_left[check_ver-1000])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					// Emptying both lists marks this pair as consumed.
					ver_left=new List<Vector2>();
					hor_up=new List<Vector2>();
				} else if (check_ver!=-42){
					Debug.Log(5555);
					for(int j=0;j<ver_left.Count;j++){
						if ((glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y])!=null){
							GemScript test2=glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y];
							if (j==check_ver || flag_bomba) {
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
									// A new bomb is removed from brojLopticaKojeSeKrecu in case an
									// earlier pass queued it. List.Remove does nothing when the
									// gem is absent.
									test2.switchToBomb();
									flag_bomba=false;
									brojLopticaKojeSeKrecu.Remove(test2);
								} else {
									// If the chosen gem cannot take the bomb and is the last in
									// the list, no later gem can inherit the flag. Its chain flags
									// are set and then cleared on the same cell, iterate advances
									// twice, and switchToBomb is called anyway. Otherwise
									// flag_bomba passes the bomb to the next gem.
									if (ver_left.Count-1==j && tipNivoa!=GameTypes.ActivityStepByStep) {
										test2.krecemSe=true;
										test2.redniBrojUlancu=iterate++;
										test2.lanacUspesan=true;
										test2.vecProverena=true;
										test2=glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y];
										test2.krecemSe=false;
										test2.redniBrojUlancu=iterate++;
										test2.lanacUspesan=false;
										test2.vecProverena=false;
										test2.switchToBomb();
									} else {
										flag_bomba=true;
										test2.krecemSe=true;
										test2.redniBrojUlancu=iterate++;
										test2.lanacUspesan=true;
										test2.vecProverena=true;
										brojLopticaKojeSeKrecu.Add(test2);
									}
								}
								// The same whole-shape scoring as the crossing case: per gem for
								// NoMultiple, summed for the rest, awarded at the bomb gem's cell.
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_left) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_up) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					for(int j=0;j<hor_up.Count;j++)
					{
						if (glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y]!=null && !glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y];
							// The cell at index check_ver is excluded by position, as in the
							// crossing case.
							if (!test2.vecProverena && hor_up[j]!=ver_left[check_ver])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					ver_left=new List<Vector2>();
					hor_up=new List<Vector2>();
				}
				// The x-line from selekcija against the y-line from selekcija2. If the first check
				// consumed ver_left, this call receives an empty list.
				check_ver=CheckLOrT(ver_left,hor_down);
				// Same crossing handling as the first pair, with hor_down in place of hor_up for
				// scoring and queuing.
				if (check_ver>=1000) {
					for(int j=0;j<ver_left.Count;j++){
						if (glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y]!=null && !glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y];
							if (j==(check_ver-1000) || flag_zanct) {
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
									test2.switchToSpecial();
									flag_zanct=false;
								} else {
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									flag_zanct=true;
									brojLopticaKojeSeKrecu.Add(test2);
								}
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_left) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_down) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					for(int j=0;j<hor_down.Count;j++)
					{
						if (glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y]!=null && !glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y];
							if (!test2.vecProverena && hor_down[j]!=ver_left[check_ver-1000])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					ver_left=new List<Vector2>();
					hor_down=new List<Vector2>();

				} else if (check_ver!=-42){
					Debug.Log(5555);
					for(int j=0;j<ver_left.Count;j++){
						if ((glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y])!=null){
							GemScript test2=glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y];
							if (j==check_ver || flag_bomba) {
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
									test2.switchToBomb();
									flag_bomba=false;
									brojLopticaKojeSeKrecu.Remove(test2);
								} else {
									if (ver_left.Count-1==j && tipNivoa!=GameTypes.ActivityStepByStep) {
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									test2=glavnaMatrica[(int)ver_left[j].x,(int)ver_left[j].y];
									test2.krecemSe=false;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=false;
									test2.vecProverena=false;
									test2.switchToBomb();
									} else {
									flag_bomba=true;
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									brojLopticaKojeSeKrecu.Add(test2);
										}
								}
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_left) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_down) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					for(int j=0;j<hor_down.Count;j++)
					{
						if (glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y]!=null && !glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y];
							if (!test2.vecProverena && hor_down[j]!=ver_left[check_ver])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					ver_left=new List<Vector2>();
					hor_down=new List<Vector2>();
				}
				// The x-line from selekcija2 against the y-line from selekcija. The ver_right and
				// hor_down pair is checked next, with the same crossing and bomb handling.
				check_ver=CheckLOrT(ver_right,hor_up);
				if (check_ver>=1000) {
					
					for(int j=0;j<ver_right.Count;j++){
						if (glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y]!=null && !glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y];
							if (j==(check_ver-1000) || flag_zanct) {
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
									test2.switchToSpecial();
									flag_zanct=false;
								} else {
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									flag_zanct=true;
									brojLopticaKojeSeKrecu.Add(test2);
								}
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_right) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_up) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					for(int j=0;j<hor_up.Count;j++)
					{
						if (glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y]!=null && !glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y];
							if (!test2.vecProverena && hor_up[j]!=ver_right[check_ver-1000])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					// Both lists are emptied so that step 7 does not resolve these gems a second
					// time.
					ver_right=new List<Vector2>();
					hor_up=new List<Vector2>();
					
				} else if (check_ver!=-42){
					Debug.Log(5555);
					for(int j=0;j<ver_right.Count;j++){
						if ((glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y])!=null){
							GemScript test2=glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y];
							if (j==check_ver || flag_bomba) {
								Debug.Log("NapravioBombu222");
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
									Debug.Log("NapravioBombu");
									test2.switchToBomb();
									flag_bomba=false;
									brojLopticaKojeSeKrecu.Remove(test2);
								} else {
									if (ver_right.Count-1==j && tipNivoa!=GameTypes.ActivityStepByStep) {
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									test2=glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y];
									test2.krecemSe=false;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=false;
									test2.vecProverena=false;
									test2.switchToBomb();
									} else {
									flag_bomba=true;
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									brojLopticaKojeSeKrecu.Add(test2);
										}
								}
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_right) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_up) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					for(int j=0;j<hor_up.Count;j++)
					{
						if (glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y]!=null && !glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_up[j].x,(int)hor_up[j].y];
							if (!test2.vecProverena && hor_up[j]!=ver_right[check_ver])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					ver_right=new List<Vector2>();
					hor_up=new List<Vector2>();
				}
				// Last pairing: both lines from selekcija2. Any flag_zanct or flag_bomba still
				// pending from an earlier pair carries into this walk.
				check_ver=CheckLOrT(ver_right,hor_down);
				if (check_ver>=1000) {
					for(int j=0;j<ver_right.Count;j++){
						if (glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y]!=null && !glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y];
							if (j==(check_ver-1000) || flag_zanct) {
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
									test2.switchToSpecial();
									flag_zanct=false;
								} else {
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									brojLopticaKojeSeKrecu.Add(test2);
									flag_zanct=true;
								}
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_right) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_down) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					for(int j=0;j<hor_down.Count;j++)
					{
						if (glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y]!=null && !glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y];
							if (!test2.vecProverena && hor_down[j]!=ver_right[check_ver-1000])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					ver_right=new List<Vector2>();
					hor_down=new List<Vector2>();

				} else if (check_ver!=-42){
					Debug.Log(5555);
					for(int j=0;j<ver_right.Count;j++){
						if ((glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y])!=null){
							GemScript test2=glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y];
							if (j==check_ver || flag_bomba) {
								Debug.Log("NapravioBombu222");
								if (!test2.tipLoptice.IsSpecial() && !test2.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
									Debug.Log("NapravioBombu");
									test2.switchToBomb();
									flag_bomba=false;
									brojLopticaKojeSeKrecu.Remove(test2);
								} else {
									if (ver_right.Count-1==j && tipNivoa!=GameTypes.ActivityStepByStep) {
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									test2=glavnaMatrica[(int)ver_right[j].x,(int)ver_right[j].y];
									test2.krecemSe=false;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=false;
									test2.vecProverena=false;
									test2.switchToBomb();
									brojLopticaKojeSeKrecu.Remove(test2);
									} else {
									flag_bomba=true;
									test2.krecemSe=true;
									test2.redniBrojUlancu=iterate++;
									test2.lanacUspesan=true;
									test2.vecProverena=true;
									brojLopticaKojeSeKrecu.Add(test2);
										}
								}
								int Destroy=0;
								foreach (Vector2 ver_left2 in ver_right) {
									if (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y]!=null && !glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].polozajUmatrici, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue, glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)ver_left2.x,(int)ver_left2.y].pointValue;
										}
									}
								}
								foreach (Vector2 hor_downUp in hor_down) {
									if (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y]!=null && !glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].markedForDestroy) {
										if (NoMultiple(glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.GemType)) {
											AddPoints (glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].polozajUmatrici, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue, glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].tipLoptice.VratiBoju(), false, false, true);
										} else {
											Destroy+=(int)glavnaMatrica[(int)hor_downUp.x,(int)hor_downUp.y].pointValue;
										}
									}
								}
								AddPoints (test2.polozajUmatrici, Destroy, test2.tipLoptice.VratiBoju(), true, true, false);
							} else if (!test2.vecProverena)	{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					for(int j=0;j<hor_down.Count;j++)
					{
						if (glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y]!=null && !glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y].markedForDestroy){
							GemScript test2=glavnaMatrica[(int)hor_down[j].x,(int)hor_down[j].y];
							if (!test2.vecProverena && hor_down[j]!=ver_right[check_ver])
							{
								test2.krecemSe=true;
								test2.redniBrojUlancu=iterate++;
								test2.lanacUspesan=true;
								test2.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test2);
							}
						}
					}
					ver_right=new List<Vector2>();
					hor_down=new List<Vector2>();
				}
				
				//7. Give away the chain after proper setup
				if (ver_right.Count>=3) {
					// Non-NoMultiple points are summed and awarded at element Count/2: index 1 for
					// three gems and index 2 for four or five. color comes from the last live gem
					// visited, or stays white if none is live.
					int Destroy=0;
					Color color=Color.white;
					foreach (Vector2 vl in ver_right) {
						if (glavnaMatrica[(int)vl.x,(int)vl.y]!=null && !glavnaMatrica[(int)vl.x,(int)vl.y].markedForDestroy) {
							color=glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju();
							if (NoMultiple(glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.GemType)) {
								AddPoints (glavnaMatrica[(int)vl.x,(int)vl.y].polozajUmatrici, glavnaMatrica[(int)vl.x,(int)vl.y].pointValue, glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju(), false, false, true);
							} else {
								Destroy+=(int)glavnaMatrica[(int)vl.x,(int)vl.y].pointValue;
							}
						}
					} 
					AddPoints (ver_right[(ver_right.Count/2)], Destroy, color, true, true, false);
					//Lets sort the list based on position (left up)
					int maxIndex=0;
					for (int i=0;i<ver_right.Count-1;i++){
						maxIndex=i;
						for (int j=i+1;j<ver_right.Count;j++)
						{
							if (ver_right[j].x<ver_right[maxIndex].x)
							maxIndex=j;
			
							if (ver_right[j].y<ver_right[maxIndex].y)
							maxIndex=j;
			
						}
						Vector2 tempElement=ver_right[i];
						ver_right[i]=ver_right[maxIndex];
						ver_right[maxIndex]=tempElement;
					}

					for(int i=0;i<ver_right.Count;i++)	{
						GemScript test=glavnaMatrica[(int)ver_right[i].x,(int)ver_right[i].y];
						// Five or more in a line: the gem at sorted index 2, the middle of five,
						// becomes special. If it cannot, flag_zanct passes the conversion to the
						// next index.
						if ((ver_right.Count>=5 && i==2) || flag_zanct){
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
								test.switchToSpecial();
								flag_zanct=false;
							} else {
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
								flag_zanct=true;
							}
						} else if (ver_right.Count==4 && (ver_right[i]==selekcija || ver_right[i]==selekcija2) ||	flag_bomba)	{
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
								flag_bomba=false;
								if (selekcija.x==selekcija2.x){
									test.switchToSpecialVertical();
								}
								else {
									test.switchToSpecialHorizontal();
								}
							} else {
								flag_bomba=true;
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
							}
						} else if (!test.vecProverena) {
							test.krecemSe=true;
							test.redniBrojUlancu=iterate++;
							test.lanacUspesan=true;
							test.vecProverena=true;
							brojLopticaKojeSeKrecu.Add(test);
						}
					}
				}
				//horizontal down
				if (hor_down.Count>=3) {
					int Destroy=0;
					Color color=Color.white;
					foreach (Vector2 vl in hor_down) {
						if (glavnaMatrica[(int)vl.x,(int)vl.y]!=null && !glavnaMatrica[(int)vl.x,(int)vl.y].markedForDestroy) {
							color=glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju();
							if (NoMultiple(glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.GemType)) {
								AddPoints (glavnaMatrica[(int)vl.x,(int)vl.y].polozajUmatrici, glavnaMatrica[(int)vl.x,(int)vl.y].pointValue, glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju(), false, false, true);
							} else {
								Destroy+=(int)glavnaMatrica[(int)vl.x,(int)vl.y].pointValue;
							}
						}
					} 
					AddPoints (hor_down[(hor_down.Count/2)], Destroy, color, true, true, false);
					//Lets sort the list based on position (left up)
					int maxIndex=0;
					for (int i=0;i<hor_down.Count-1;i++){
						maxIndex=i;
						for (int j=i+1;j<hor_down.Count;j++)
						{
							if (hor_down[j].x<hor_down[maxIndex].x)
							maxIndex=j;
							if (hor_down[j].y<hor_down[maxIndex].y)
							maxIndex=j;
			
						}
						Vector2 tempElement=hor_down[i];
						hor_down[i]=hor_down[maxIndex];
						hor_down[maxIndex]=tempElement;
					}

					for(int i=0;i<hor_down.Count;i++)
					{
						GemScript test=glavnaMatrica[(int)hor_down[i].x,(int)hor_down[i].y];
						if ((hor_down.Count>=5 && i==2) || flag_zanct)
						{							
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
								test.switchToSpecial();
								flag_zanct=false;
							} else {
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
								flag_zanct=true;
							}
						} else if (hor_down.Count==4 && (hor_down[i]==selekcija || hor_down[i]==selekcija2) || flag_bomba)
						{
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
								flag_bomba=false;
								if (selekcija.x==selekcija2.x){
									test.switchToSpecialVertical();
								}
								else {
									test.switchToSpecialHorizontal();
								}
							} else {
								flag_bomba=true;
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
							}
						} else if (!test.vecProverena) {
							test.krecemSe=true;
							test.redniBrojUlancu=iterate++;
							test.lanacUspesan=true;
							test.vecProverena=true;
							brojLopticaKojeSeKrecu.Add(test);
						}
					}
				}
				//horizontal up
				if (hor_up.Count>=3) {
					int Destroy=0;
					Color color=Color.white;
					foreach (Vector2 vl in hor_up) {
						if (glavnaMatrica[(int)vl.x,(int)vl.y]!=null && !glavnaMatrica[(int)vl.x,(int)vl.y].markedForDestroy) {
							color=glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju();
							if (NoMultiple(glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.GemType)) {
								AddPoints (glavnaMatrica[(int)vl.x,(int)vl.y].polozajUmatrici, glavnaMatrica[(int)vl.x,(int)vl.y].pointValue, glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju(), false, false, true);
							} else {
								Destroy+=(int)glavnaMatrica[(int)vl.x,(int)vl.y].pointValue;
							}
						}
					} 
					AddPoints (hor_up[(hor_up.Count/2)], Destroy, color, true, true, false);
					//Lets sort the list based on position (left up)
					int maxIndex=0;
					for (int i=0;i<hor_up.Count-1;i++){
						maxIndex=i;
						for (int j=i+1;j<hor_up.Count;j++)
						{
							if (hor_up[j].x<hor_up[maxIndex].x)
							maxIndex=j;
							if (hor_up[j].y<hor_up[maxIndex].y)
							maxIndex=j;
			
						}
						Vector2 tempElement2=hor_up[i];
						hor_up[i]=hor_up[maxIndex];
						hor_up[maxIndex]=tempElement2;
					}

					for(int i=0;i<hor_up.Count;i++)
					{
						GemScript test=glavnaMatrica[(int)hor_up[i].x,(int)hor_up[i].y];
						if ((hor_up.Count>=5 && i==2) || flag_zanct)
						{
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
								test.switchToSpecial();
								flag_zanct=false;
							} else {
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
								flag_zanct=true;
							}
						}
						else if (hor_up.Count==4 && (hor_up[i]==selekcija || hor_up[i]==selekcija2) || flag_bomba)
						{
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
								flag_bomba=false;
								if (selekcija.x==selekcija2.x){
									test.switchToSpecialVertical();
								}
								else {
									test.switchToSpecialHorizontal();
								}
							} else {
								flag_bomba=true;
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
							}
						}
						else if (!test.vecProverena) 
						{
							test.krecemSe=true;
							test.redniBrojUlancu=iterate++;
							test.lanacUspesan=true;
							test.vecProverena=true;
							brojLopticaKojeSeKrecu.Add(test);
						}
					}
				}
				//vertical left
				if (ver_left.Count>=3) {
					int Destroy=0;
					Color color=Color.white;
					foreach (Vector2 vl in ver_left) {
						if (glavnaMatrica[(int)vl.x,(int)vl.y]!=null && !glavnaMatrica[(int)vl.x,(int)vl.y].markedForDestroy) {
							color=glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju();
							if (NoMultiple(glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.GemType)) {
								AddPoints (glavnaMatrica[(int)vl.x,(int)vl.y].polozajUmatrici, glavnaMatrica[(int)vl.x,(int)vl.y].pointValue, glavnaMatrica[(int)vl.x,(int)vl.y].tipLoptice.VratiBoju(), false, false, true);
							} else {
								Destroy+=(int)glavnaMatrica[(int)vl.x,(int)vl.y].pointValue;
							}
						}
					} 
					AddPoints (ver_left[(ver_left.Count/2)], Destroy, color, true, true, false);
					for(int i=0;i<ver_left.Count;i++)
					{
						GemScript test=glavnaMatrica[(int)ver_left[i].x,(int)ver_left[i].y];
						if ((ver_left.Count>=5 && i==2) || flag_zanct)
						{
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep && !JieSuaning) {
								test.switchToSpecial();
								flag_zanct=false;
							} else {
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
								flag_zanct=true;
							}
						}
						else if (ver_left.Count==4 && (ver_left[i]==selekcija || ver_left[i]==selekcija2) || flag_bomba)
						{
							if (!test.tipLoptice.IsSpecial() && !test.tipLoptice.IsSpecialMinor() && tipNivoa!=GameTypes.ActivityStepByStep) {
								flag_bomba=false;
								if (selekcija.x==selekcija2.x){
									test.switchToSpecialVertical();
								}
								else {
									test.switchToSpecialHorizontal();
								}
							} else {
								flag_bomba=true;
								test.krecemSe=true;
								test.redniBrojUlancu=iterate++;
								test.lanacUspesan=true;
								test.vecProverena=true;
								brojLopticaKojeSeKrecu.Add(test);
							}
						}
						else if (!test.vecProverena)
						{
							test.krecemSe=true;
							test.redniBrojUlancu=iterate++;
							test.lanacUspesan=true;
							test.vecProverena=true;
							brojLopticaKojeSeKrecu.Add(test);
						}
					}
				}
			}
		} 
			// Runs even when the cells were not adjacent. A SwapBorder or SwapSoFar prop state
			// lasts for one call and is reset to None here.
			if (m_PropToolsState==PropToolsEnum.SwapBorder  || m_PropToolsState==PropToolsEnum.SwapSoFar)
			{
				m_PropToolsState=PropToolsEnum.None;
			}
// Set on every call, after all queuing and conversions are done.
proveriRupe=true;
	}
}
