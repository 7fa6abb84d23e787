/*
 * Holds display strings in static fields and reloads them from an XML text resource chosen by a
 * language suffix. It also fits strings into TextMesh objects by resizing and wrapping them. Init
 * restores the saved suffix, or stores "_zh", and then calls RefreshTexts. RefreshTexts reads the
 * root's child elements strictly by position, so each field's value depends on element order in
 * the language file, not on tag names. Until RefreshTexts runs, the first group of strings holds
 * English defaults, the later strings are empty and the arrays are null. AdjustFontSize, helpfunk
 * and SplitTextIntoRows all read the shared chosenLanguage field, and for "_jp" and "_zh" they
 * treat each character as a word and join pieces without spaces.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml.Linq;

public class LanguageManager : elSingleton<LanguageManager> {
	public Font regularFont;
	public Font fallBackFont;
	public Font ludFont;
	public Font koreanFont;
	
	public static bool hasWhiteSpaces = true;
	/// <summary>
	/// English defaults that stay in place until RefreshTexts first runs; each is then overwritten
	/// by the element at the position given in RefreshTexts. The # and $ marks stay in the loaded
	/// text as they are, since nothing in this class replaces them.
	/// </summary>
	public static string fullHpText = "max";
	public static string aliensMovesText = "# aliens in $ moves";
	public static string aliensSecondsText = "# aliens in $ seconds";
	public static string badLanguages = "_srb_rus_zh_jp_gre_ar_pol_tur";
	public static string badLanguages2 = "_kor";
	public static string buyCoinsText = "Buy Coins";
	public static string buyText = "Unlock Now";
	public static string cherryCakeText = "Mmmm Sweets!";
	/// <summary>
	/// Suffix of the current language. RefreshTexts loads "language/Language" plus this value, for
	/// example "language/Language_zh". The layout methods compare it with "_jp" and "_zh" to choose
	/// per-character splitting. Init may replace it with the saved value.
	/// </summary>
	public static string chosenLanguage = "_zh";
	public static string clearText = "Clear All Jelly";
	public static string collectDailyText = "Collect";
	public static string collectedDailyText = "Collected";
	public static string collectStuffText = "Collect Special candies to pass this level";
	public static string collectText = "Collect Candies";
	public static string combine2Text = "Combine 2 special candies to create a special effect.";
	public static string commingSoonText = "Comming soon";
	public static string continueLongBombText = "There was a Bomb! And it... kaBOOOM, now no good! Shield Now!";
	public static string continueLongMovesText = "You Die! To Continues Buy 5 Moves!";
	public static string continueLongRocketText = "The rocket has exploded! Still you can continue playing!!";
	public static string continueLongTimeText = "You Die! To Continue Buy 15 Time seconds!";
	public static string continueText = "Continue!";
	public static string dailyRewardText = "Daily Reward!";
	public static string dayText = "Day #";
	public static string destroyJText = "Destroy candies to destroy jellys that are underneath them!";
	public static string doYouLikeText = "Do You Like This App?Rate Yes No";
	public static string endGameText = "End Game";
	public static string facebookLoginText = "Login";
	public static string facebookLogOut = "Log Out";
	public static string facebookText = "Login to facebook to save Your progres in game!";
	public static string flocalText = "Local";
	public static string fortumoText = "Pay By Mobile";
	public static string freeCoinsText = "Free Coins";
	public static string fullLifeNotText = "You have maximum lifes!";
	public static string getLifeText = "Get Life!";
	public static string GJComText = "Great Job! Combination of different specials gives a different effect, try to find ultimate one!";
	public static string GJJellyText = "Great Job! Keep playing and destroy all of them to finish the level!";
	public static string GJKeepText = "Great Job! Keep playing and earn more points!";
	public static string highScoreText = "HighScore";
	public static string JellyinMovesText = "Clear All Jelly In # moves";
	public static string JellyinSecondsText = "Clear All Jelly In # seconds";
	public static string CollectinMovesText = "Collect Candies In # moves";
	public static string CollectinSecondsText = "Collect Candies In # seconds";
	public static string inMovesText = "In # moves";
	public static string inSecondsText = "In # seconds";
	public static string killPowerText = "Click on one of Sweets to remove them!";
	public static string levelFailedText = "Mishion Failed";
	public static string levelPassedText = "Level Passed";
	public static string lockedPlanetText = "This Planet is locked collect more stars and return later";
	public static string matchSameCText = "Now match it with others of same color and see what happens.";
	public static string matchSpecialText = "Now swipe special candy with another and destroy all of the same color.";
	public static string menuText = "Menu";
	public static string moreAppsText = "More Apps";
	public static string moreStarsText = "You can play this levels of this world again with new goal and get more stars!";
	public static string myCakeText = "My Sweet! Go Away!";
	public static string nextLifeText = "Next Life In";
	public static string nextText = "Next";
	public static string notCakeText = "This is not the sweet your looking for!";
	public static string noText = "No";
	public static string notHvalaText = "No, Tnx!";
	public static string outOfBombText = "Out Of Bomb!";
	public static string outOfLivesText = "Out Of Lives";
	public static string outOfMovesText = "Out Of Moves!";
	public static string outOfTimeText = "Out Of Time!";
	public static string passText = "Pass the tutorial";
	public static string pausedText = "Paused";
	public static string playOnText = "Play On!";
	public static string pointsInMovesText = "# points in $ moves";
	public static string pointsInSecondsText = "# points in $ seconds";
	public static string progresText = "Do you want to keep your current progres or synchronize with server?";
	public static string rateText = "Rate";
	public static string removeAdsText = "Remove Ads!";
	public static string restartText = "Restart";
	public static string restoreText = "Restore Purchases!";
	public static string rocketTimeText = "Destroy # Rockets in $ seconds";
	public static string rocketTurnsText = "Destroy # Rockets in $ moves";
	public static string saveText = "Save";
	public static string ScoreInlineText = "Score";
	public static string scoreText = "Score";
	
	public static string severText = "Server";
	public static string skipText = "Skip";
	public static string stopRocketText = "Stop the rocket before it reaches the border!";
	
	public static string swipe4Text = "Swipe these candy to match 4 of same color and create a special candy.";
	public static string swipe5Text = "Swipe these candy to match 5 of same color and create a special candy.";
	public static string swipeLRText = "Swipe 2 candies Left-Right to match 3 of same color and earn points";
	public static string swipeLText = "Swipe these candy to match to create L or T shape and get a special candy";
	public static string swipeUDText = "Swipe 2 candies Up-Down to match 3 of same color and earn points.";
	public static string tutorialText = "Tutorial";
	public static string watchVideoLongText = "Watch Advertisement Video to earn one life!";
	public static string watchVideoText = "Watch Video";
	
	public static string yesText = "Yes";

	/// <summary>
	/// This group and all later single strings start empty and get text only from RefreshTexts, so
	/// reading them before the first load yields an empty string.
	/// </summary>
	public static string unkhownText = string.Empty;
	public static string passwordwrongText = string.Empty;
	public static string inputwrongText = string.Empty;
	public static string lackgoldText = string.Empty;
	public static string lackgemText = string.Empty;
	public static string lacktiliText = string.Empty;
	public static string AddMovesText = string.Empty;
	public static string AddTimesText = string.Empty;
	public static string LackpointsText = string.Empty;
	public static string LackcollectText = string.Empty;
	public static string LackbringdownText = string.Empty;
	public static string LackjellyText = string.Empty;
	public static string LackstarText = string.Empty;
	public static string LackrocketText = string.Empty;
	public static string ShuffleText = string.Empty;
	public static string KillOneText = string.Empty;
	public static string SetSuperText = string.Empty;
	public static string SwitchText = string.Empty;
	public static string SwapBorderText = string.Empty;
	public static string SwapSoFarText = string.Empty;
	public static string AdditemMovesText = string.Empty;
	public static string AdditemTimesText = string.Empty;
	// Power_up_strings
	public static string tmpShuffleText = string.Empty;
	public static string tmpKillOneText = string.Empty;
	public static string tmpSetSuperText = string.Empty;
	public static string tmpSwitchText = string.Empty;
	public static string tmpSwapBorderText = string.Empty;
	public static string tmpSwapSoFarText = string.Empty;
	public static string tmpAddMovesText = string.Empty;
	public static string tmpAddTimesText = string.Empty;
	// TutorialStrings
	public static string swipe4Text2 = string.Empty;
	public static string swipeLText2 = string.Empty;
	public static string swipe5Text2 = string.Empty;
	public static string targetText = string.Empty;
	public static string target1Text = string.Empty;
	public static string target2Text = string.Empty;
	public static string target3Text = string.Empty;
	public static string tmpGemSuperText = string.Empty;
	public static string tmpGemBombText = string.Empty;
	public static string tmpGemHorizontalText = string.Empty;
	public static string tmpGemVerticalText = string.Empty;
	public static string tmpGemVHText = string.Empty;
	public static string huodongFinshedText = string.Empty;
	public static string huodongUlockText = string.Empty;
	
	public static string mailsysText = string.Empty;
	public static string mailawardText = string.Empty;
	public static string mailfriendText = string.Empty;
	public static string mailneirong1 = string.Empty;
	public static string mailneirong2 = string.Empty;
	public static string mailresuc = string.Empty;
	public static string mailrefail = string.Empty;	
	public static string maildesuc = string.Empty;
	public static string maildefail = string.Empty;
	
	public static string noWifiText = string.Empty;
	public static string huodongmubiao1 = string.Empty;
	public static string huodongmubiao2 = string.Empty;
	
	public static string TeachFinish1 = string.Empty;
	public static string TeachFinish2 = string.Empty;
	public static string TeachFinish3 = string.Empty;
	public static string TeachFinish4 = string.Empty;
	public static string TeachFinish5 = string.Empty;
	public static string TeachFinish6 = string.Empty;
	
	public static string LowLevel = string.Empty;
	
	public static string NobuyandNoUse = string.Empty;
	public static string SkillNeedBuy = string.Empty;
	public static string Nohavexiaochu = string.Empty;
	
	public static string baiyangskill = string.Empty;
	public static string jinniuskill = string.Empty;
	public static string shuangziskill = string.Empty;
	public static string juxieskill = string.Empty;
	public static string shiziskill = string.Empty;
	public static string chunvskill = string.Empty;
	public static string tianchenskill = string.Empty;
	public static string tianxieskill = string.Empty;
	public static string sheshouskill = string.Empty;
	public static string mojieskill = string.Empty;
	public static string shuangyuskill = string.Empty;
	public static string shuipingskill = string.Empty;
	
	/// <summary>
	/// Null until RefreshTexts runs. Entry i comes from element 222 + 2i, so entry 3 reads element
	/// 228, and XingzuoData takes the odd element right after each one.
	/// </summary>
	public static string[] XingzuoName;
	
	/// <summary>
	/// Twelve entries from the odd positions 223 to 245, entry i from element 223 + 2i, paired by
	/// index with XingzuoName.
	/// </summary>
	public static string[] XingzuoData;
	
	/// <summary>
	/// Twelve entries from the consecutive positions 246 to 257.
	/// </summary>
	public static string[] XingzuoSkill;
	
	/// <summary>
	/// Not read from the file directly: RefreshTexts copies the twelve strings baiyangskill to
	/// shuipingskill (positions 153 to 164) into it, in field order.
	/// </summary>
	public static string[] XingzuoSkillName;
	
	/// <summary>
	/// Thirty-five entries from positions 392 to 426, entry i from element 392 + i.
	/// </summary>
	public static string[] XingzuoYunShi;
	
	/// <summary>
	/// Thirty-two entries from three ranges: 0 to 18 from positions 281 to 299, entry 19 from
	/// position 319, and 20 to 31 from positions 357 to 368.
	/// </summary>
	public static string[] ItemName;
	
	/// <summary>
	/// Parallel to ItemName: 0 to 18 from positions 300 to 318, entry 19 from 320, and 20 to 31
	/// from 369 to 380, so ItemName[i] and ItemDesc[i] share index i.
	/// </summary>
	public static string[] ItemDesc;
	
	/// <summary>
	/// Twenty entries from positions 326 to 345.
	/// </summary>
	public static string[] LoadingText;
	
	public static string sbsTarget01 = string.Empty;
	
	public static string sbsTarget02 = string.Empty;
	
	public static string sbsLost = string.Empty;
	
	public static string guideText01 = string.Empty;
	
	public static string guideText02 = string.Empty;
	
	public static string guideText03 = string.Empty;
	
	public static string guideText04 = string.Empty;
	
	public static string bombEnd = string.Empty;
	
	public static string Reconnect = string.Empty;
	
	public static string Tempitemlock1 = string.Empty;
	public static string Tempitemlock2 = string.Empty;
	public static string Tempitemlock3 = string.Empty;
	
	public static string guideText05 = string.Empty;
	public static string guideText06 = string.Empty;
	public static string guideText07 = string.Empty;
	public static string guideText08 = string.Empty;
	public static string guideText09 = string.Empty;
	public static string guideText10 = string.Empty;
	public static string guideText11 = string.Empty;
	public static string guideText12 = string.Empty;
	public static string guideText13 = string.Empty;
	public static string guideText14 = string.Empty;
	public static string guideText15 = string.Empty;
	public static string guideText16 = string.Empty;
	public static string guideText17 = string.Empty;
	public static string guideText18 = string.Empty;
	public static string guideText19 = string.Empty;
	public static string guideText20 = string.Empty;
	public static string guideText21 = string.Empty;
	
	public static string emoSecond = string.Empty;
	public static string emoThird = string.Empty;
	public static string emoLast = string.Empty;
	
	public static string jindu_shengyubushu = string.Empty;
	public static string jindu_shengyushijian = string.Empty;
	public static string jindu_xiayibo = string.Empty;
	
	public static string guideText22 = string.Empty;
	public static string guideText23 = string.Empty;
	public static string guideText24 = string.Empty;
	public static string guideText25 = string.Empty;
	public static string guideText26 = string.Empty;
	public static string guideText27 = string.Empty;
	public static string guideText28 = string.Empty;
	
	public static string xuebeng_xiayibo = string.Empty;
	public static string xuebeng_dierbo = string.Empty;
	public static string xuebeng_disanbo = string.Empty;
	public static string xuebeng_start = string.Empty;
	
	public static string guideText29 = string.Empty;
	public static string guideText30 = string.Empty;
	public static string guideText31 = string.Empty;
	public static string guideText32 = string.Empty;
	public static string guideText33 = string.Empty;
	public static string guideText34 = string.Empty;
	public static string guideText35 = string.Empty;
	public static string guideText36 = string.Empty;
	public static string guideText37 = string.Empty;
	public static string guideText38 = string.Empty;
	public static string guideText39 = string.Empty;
	
	public static string baiyang = string.Empty;
	public static string baiyangdate = string.Empty;
	public static string jiniu = string.Empty;
	public static string jiniudate = string.Empty;
	public static string shuangzi = string.Empty;
	public static string shuangzidate = string.Empty;
	public static string juxie = string.Empty;
	public static string juxiedate = string.Empty;
	public static string shizi = string.Empty;
	public static string shizidate = string.Empty;
	public static string chunv = string.Empty;
	public static string chunvdate = string.Empty;
	public static string tiancheng = string.Empty;
	public static string tianchengdate = string.Empty;
	public static string tianxie = string.Empty;
	public static string tianxiedate = string.Empty;
	public static string sheshou = string.Empty;
	public static string sheshoudate = string.Empty;
	public static string mojie = string.Empty;
	public static string mojiedate = string.Empty;
	public static string shuangyu = string.Empty;
	public static string shuangyudate = string.Empty;
	public static string shuiping = string.Empty;
	public static string shuipingdate = string.Empty;
	
	public static string guideText40 = string.Empty;
	public static string guideText41 = string.Empty;
	public static string guideText42 = string.Empty;
	public static string guideText43 = string.Empty;
	public static string guideText44 = string.Empty;
	
	public static string locklevel = string.Empty;
	
	public static string lockhuodong = string.Empty;
	
	public static string lackcishu = string.Empty;
	
	public static string huodongEmoTarget = string.Empty;
	public static string huodongXueBushu = string.Empty;
	public static string huodongXueTarget = string.Empty;
	
	public static string goodluck = string.Empty;
	public static string normalluck = string.Empty;
	public static string badluck = string.Empty;
	
	public static string ErrorCantRestart = string.Empty;

	public static string skillcount = string.Empty;

	public static string inputtext = string.Empty;

	public static string Nointernet = string.Empty;
	
	public static string AddFriend = string.Empty;
	
	public static string DelFriend = string.Empty;
	
	public static string BuySucc = string.Empty;
	
	public static string BuyFail = string.Empty;
	
	public static string Noitem = string.Empty;
	
	public static string SendMail = string.Empty;
	
	public static string tian = string.Empty;
	
	public static string shi = string.Empty;
	
	public static string fen = string.Empty;
	
	public static string miao = string.Empty;
	
	public static string awardtext = string.Empty;

	public static string guideText45 = string.Empty;
	public static string guideText46 = string.Empty;
	public static string guideText47 = string.Empty;
	public static string guideText48 = string.Empty;
	public static string guideText49 = string.Empty;
	public static string guideText50 = string.Empty;
	public static string guideText51 = string.Empty;

	public static string exchangesucc = string.Empty;
	public static string exchangefail = string.Empty;

	public static string lackitem = string.Empty;

	public static string awardsucc = string.Empty;
	public static string Startittle = string.Empty;
	public static string Startnum = string.Empty;
	public static string awardFail = string.Empty;
	public static string buygemfail = string.Empty;
	public static string choujiang = string.Empty;

	public static string zongyunshi = string.Empty;
	public static string aiqing = string.Empty;
	public static string caiyun = string.Empty;
	public static string gongzuo = string.Empty;
	public static string fenxi = string.Empty;
	

	/// <summary>
	/// Fits the text of toAdjust inside its collider's bounds by changing characterSize, and when
	/// rowSplit is true it also wraps the text into rows. Bounds are read back after every change,
	/// so the loops depend on the renderer's bounds following the new size and text at once. With
	/// rowSplit and "_jp" or "_zh", the text must not be empty, because wholeText[0] is read.
	/// </summary>
	public void AdjustFontSize(TextMesh toAdjust, bool rowSplit){
		// The original text is kept because the row split rebuilds toAdjust.text from these words
		// on every pass.
		string oldText = toAdjust.text;
		// Grows the size in 10% steps while the text, padded by 10%, still fits both ways. The
		// width > 0 test stops at once on empty text, whose zero width would otherwise always
		// pass. Example: width 1.0 in a 1.5 collider grows to about 1.1, 1.21, 1.33 and 1.46, then
		// stops because 1.46 × 1.1 exceeds 1.5, assuming width scales with characterSize.
		while(toAdjust.renderer.bounds.size.x > 0f && toAdjust.renderer.bounds.size.x * 1.1f < toAdjust.collider.bounds.size.x && toAdjust.renderer.bounds.size.y * 1.1f < toAdjust.collider.bounds.size.y)
			toAdjust.characterSize *= 1.1f;
		// Without row splitting the text keeps its current lines and only shrinks in 10% steps
		// until neither width nor height exceeds the collider.
		if(!rowSplit)
			while(toAdjust.renderer.bounds.size.x > toAdjust.collider.bounds.size.x || toAdjust.renderer.bounds.size.y > toAdjust.collider.bounds.size.y)
				toAdjust.characterSize *= 0.9f;
		else {
			// Words are cut on single spaces, so double spaces give empty words, and joining them
			// with spaces later keeps the spacing.
			string[] wholeText = oldText.Split(' ');
			
			// For "_jp" and "_zh" each character becomes its own unit, and units are later joined
			// with no separator, so a row can break between any two characters.
			if(chosenLanguage == "_jp" || chosenLanguage == "_zh") {
				char[] help = oldText.ToCharArray();
				wholeText = new string[help.Length];
				for(int i = 0; i < wholeText.Length; i++)
					wholeText[i] = help[i].ToString();
			}
			
			bool again = false;
			// Starting size for the row layout, taken after the growing step above; later passes
			// only lower it.
			float charSize = toAdjust.characterSize;
				
				// Outer loop: repeats the whole layout while the result is still wider than the
				// collider. This happens when the last word is forced onto an overflowing row or a
				// single unit is too wide on its own.
				do{
				// Inner loop: lays the text out at charSize, then lowers charSize by 10% and tries
				// again while the laid-out text is taller than the collider.
				do{
					again = false;
					// Each pass restores the size before measuring, so rows are measured at the
					// size they are finally shown with.
					toAdjust.characterSize = charSize;
					int counter = 1;
					// Every row starts with one word already placed; counter is the index of the
					// next word to try.
					toAdjust.text = wholeText[0];
					string previous = toAdjust.text;
					string helpText = string.Empty;
					// Example: with words aa bb cc dd and room for "aa bb" only, adding cc
					// overflows, so "aa bb\n" is saved and cc starts the next row. Then dd fits
					// beside it, and the result is "aa bb\ncc dd".
					while (counter < wholeText.Length) {
						int helpCounter = 0;
						// Grows the current row until it overflows the collider width; the second
						// test keeps a lone word on the row even when it alone is too wide, so
						// every row gets at least one word and the loop always advances. The
						// index counter - 1 is the word that starts the current row.
						while ((toAdjust.renderer.bounds.size.x < toAdjust.collider.bounds.size.x || toAdjust.text == wholeText[counter - 1]) && counter < wholeText.Length) {
							// previous holds the row without the word about to be added, which is
							// what gets saved if that word causes the overflow.
							previous = toAdjust.text;
							toAdjust.text += (chosenLanguage != "_jp" && chosenLanguage != "_zh") ? " " : string.Empty;
							toAdjust.text += wholeText[counter];
							counter++;
							helpCounter++;
						}
							
							// More words remain, so the word that overflowed (index counter - 1)
							// moves to a new row and the row before it is committed with a line
							// break.
							if (counter < wholeText.Length) {
								toAdjust.text = wholeText[counter-1];
								helpText += previous + "\n";
							}
							else {
								// All words are used, so the current row is committed whole,
								// including the last word even if it made the row too wide. The
								// outer width check then starts another pass at a smaller size.
								helpText += toAdjust.text;
							}
					}
						
						// The joined rows are put on the mesh so the height test below measures
						// them.
						toAdjust.text = helpText;
						// Lowered now but applied only at the start of the next pass, so the final
						// text keeps the size it was measured with.
						charSize *= 0.9f;
				}while(toAdjust.renderer.bounds.size.y > toAdjust.collider.bounds.size.y);

			}while(toAdjust.renderer.bounds.size.x > toAdjust.collider.bounds.size.x || again);
		}
	}
	
	
	/// <summary>
	/// Uses the saved "choosenLanguage" setting when elGameConfig finds it; otherwise saves and
	/// uses Chinese. Then reloads all texts.
	/// </summary>
	public void Init () {
		// chosenLanguage is passed by ref so Get can replace it with the stored value, which then
		// becomes the suffix RefreshTexts loads.
		if(elGameConfig.Get("choosenLanguage", ref chosenLanguage)) {
		}
		else
			elGameConfig.Set("choosenLanguage", chosenLanguage = "_zh");
		// Runs after either branch, so the loaded texts follow the chosenLanguage value just
		// settled.
		RefreshTexts();
	}
	
	/// <summary>
	/// Returns dText with its characters in reverse order, built by appending each char of the
	/// LINQ-reversed sequence, so "abc" gives "cba". It reverses UTF-16 units one by one, which
	/// splits surrogate pairs. A null argument throws from Reverse.
	/// </summary>
	static string MergeToString(string dText){
		string returnText = string.Empty;
		foreach(var item in dText.Reverse())
			returnText+=item;
		return returnText;
	}
	
	/// <summary>
	/// Reloads every string and array from the resource "language/Language" + chosenLanguage.
	/// Adding, removing or reordering an element in a language file shifts every field read after
	/// it. Being static, it can be called again after changing chosenLanguage without going through
	/// Init.
	/// </summary>
	public static void RefreshTexts () {
		
		// Resources.Load returns null when no resource has this name, and the ToString call below
		// then throws, so each suffix used needs a matching text asset under a Resources/language
		// folder.
		TextAsset wholeFile = (TextAsset) Resources.Load("language/Language" + chosenLanguage);
		
		// TextAsset.ToString returns the asset's text; XElement.Parse throws on malformed XML.
		XElement loadedData =  XElement.Parse(wholeFile.ToString());
			// Elements() lists only direct children in document order. Each ElementAt call on it
			// walks the list from the first element and throws ArgumentOutOfRangeException past
			// the end.
			var helper = loadedData.Elements();
			// Positions 0 to 39 are read in order here; 40 to 82 are read inside the try block
			// below, so this sequence jumps to 83.
			fullHpText = helper.ElementAt(0).Value;
			moreAppsText = helper.ElementAt(1).Value;
			commingSoonText = helper.ElementAt(2).Value;
			notCakeText = helper.ElementAt(3).Value;
			myCakeText = helper.ElementAt(4).Value;
			cherryCakeText = helper.ElementAt(5).Value;
			passText = helper.ElementAt(6).Value;
			clearText = helper.ElementAt(7).Value;
			collectText = helper.ElementAt(8).Value;
			scoreText = helper.ElementAt(9).Value;
			saveText = helper.ElementAt(10).Value;
			inSecondsText = helper.ElementAt(11).Value;
			inMovesText = helper.ElementAt(12).Value;
			pointsInSecondsText = helper.ElementAt(13).Value;
			pointsInMovesText = helper.ElementAt(14).Value;
			aliensSecondsText = helper.ElementAt(15).Value;
			aliensMovesText = helper.ElementAt(16).Value;
			levelPassedText = helper.ElementAt(17).Value;
			levelFailedText = helper.ElementAt(18).Value;
			menuText = helper.ElementAt(19).Value;
			restartText = helper.ElementAt(20).Value;
			nextText = helper.ElementAt(21).Value;
			skipText = helper.ElementAt(22).Value;
			highScoreText = helper.ElementAt(23).Value;
			outOfLivesText = helper.ElementAt(24).Value;
			nextLifeText = helper.ElementAt(25).Value;
			pausedText = helper.ElementAt(26).Value;
			tutorialText = helper.ElementAt(27).Value;
			swipeLRText = helper.ElementAt(28).Value;
			swipe4Text = helper.ElementAt(29).Value;
			swipeLText = helper.ElementAt(30).Value;
			swipe5Text = helper.ElementAt(31).Value;
			combine2Text = helper.ElementAt(32).Value;
			destroyJText = helper.ElementAt(33).Value;
			swipeUDText = helper.ElementAt(34).Value;
			matchSameCText = helper.ElementAt(35).Value;
			matchSpecialText = helper.ElementAt(36).Value;
			GJKeepText = helper.ElementAt(37).Value;
			GJComText = helper.ElementAt(38).Value;
			GJJellyText = helper.ElementAt(39).Value;
			// Positions 83 to 221 follow, mostly in order.
			JellyinMovesText = helper.ElementAt(83).Value;
			JellyinSecondsText = helper.ElementAt(84).Value;
			CollectinMovesText = helper.ElementAt(85).Value;
			CollectinSecondsText = helper.ElementAt(86).Value;
			unkhownText = helper.ElementAt(87).Value;
			passwordwrongText = helper.ElementAt(88).Value;
			inputwrongText = helper.ElementAt(89).Value;
			lackgoldText = helper.ElementAt(90).Value;
			lackgemText = helper.ElementAt(91).Value;
			lacktiliText = helper.ElementAt(92).Value;
			AddMovesText = helper.ElementAt(93).Value;
			AddTimesText = helper.ElementAt(94).Value;
			LackpointsText = helper.ElementAt(95).Value;
			LackcollectText = helper.ElementAt(96).Value;
			LackbringdownText = helper.ElementAt(97).Value;
			LackjellyText = helper.ElementAt(98).Value;
			LackstarText = helper.ElementAt(99).Value;
			LackrocketText = helper.ElementAt(100).Value;
			ShuffleText = helper.ElementAt(101).Value;
			KillOneText = helper.ElementAt(102).Value;
			SetSuperText = helper.ElementAt(103).Value;
			SwitchText = helper.ElementAt(104).Value;
			SwapBorderText = helper.ElementAt(105).Value;
			SwapSoFarText = helper.ElementAt(106).Value;
			AdditemMovesText = helper.ElementAt(107).Value;
			AdditemTimesText = helper.ElementAt(108).Value;
			//Power_up_strings
			tmpShuffleText = helper.ElementAt(109).Value;
			tmpKillOneText = helper.ElementAt(110).Value;
			tmpSetSuperText = helper.ElementAt(111).Value;
			tmpSwitchText = helper.ElementAt(112).Value;
			tmpSwapBorderText = helper.ElementAt(113).Value;
			tmpSwapSoFarText = helper.ElementAt(114).Value;
			tmpAddMovesText = helper.ElementAt(115).Value;
			tmpAddTimesText = helper.ElementAt(116).Value;
			
			swipe4Text2 = helper.ElementAt(117).Value;
			
			swipeLText2 = helper.ElementAt(118).Value;
			
			swipe5Text2 = helper.ElementAt(119).Value;
			
			targetText = helper.ElementAt(120).Value;
			
			target1Text = helper.ElementAt(121).Value;
			
			tmpGemSuperText = helper.ElementAt(122).Value;
			
			tmpGemBombText = helper.ElementAt(123).Value;
			
			tmpGemHorizontalText = helper.ElementAt(124).Value;
			
			tmpGemVerticalText = helper.ElementAt(125).Value;
			
			tmpGemVHText = helper.ElementAt(126).Value;
			
			huodongFinshedText = helper.ElementAt(127).Value;
			
			huodongUlockText = helper.ElementAt(128).Value;
			
			mailsysText = helper.ElementAt(129).Value;
			
			mailawardText = helper.ElementAt(130).Value;

			mailfriendText = helper.ElementAt(131).Value;
			
			mailneirong1 = helper.ElementAt(132).Value;
			
			mailneirong2 = helper.ElementAt(133).Value;
			
			mailresuc = helper.ElementAt(134).Value;
			
			mailrefail = helper.ElementAt(135).Value;	
			
			maildesuc = helper.ElementAt(136).Value;
			
			maildefail = helper.ElementAt(137).Value;
			
			noWifiText = helper.ElementAt(138).Value;
			
			huodongmubiao1 = helper.ElementAt(139).Value;
			
			huodongmubiao2 = helper.ElementAt(140).Value;
			
			TeachFinish1 = helper.ElementAt(141).Value;
			
			TeachFinish2 = helper.ElementAt(142).Value;
			
			TeachFinish3 = helper.ElementAt(143).Value;
			
			TeachFinish4 = helper.ElementAt(144).Value;
			
			TeachFinish5 = helper.ElementAt(145).Value;
			TeachFinish6 = helper.ElementAt(146).Value;
			// target2Text and target3Text come from 147 and 148, after the TeachFinish strings,
			// not next to target1Text at 121.
			target2Text = helper.ElementAt(147).Value;
			target3Text = helper.ElementAt(148).Value;
			
			LowLevel = helper.ElementAt(149).Value;
			
			NobuyandNoUse = helper.ElementAt(150).Value;
			
			SkillNeedBuy = helper.ElementAt(151).Value;
			
			Nohavexiaochu = helper.ElementAt(152).Value;
			
			// baiyangskill to shuipingskill (153 to 164) are copied into XingzuoSkillName later in
			// this method, so they must be set before that copy.
			baiyangskill = helper.ElementAt(153).Value;
			
			jinniuskill = helper.ElementAt(154).Value;
			shuangziskill = helper.ElementAt(155).Value;
			juxieskill = helper.ElementAt(156).Value;
			shiziskill = helper.ElementAt(157).Value;
			chunvskill = helper.ElementAt(158).Value;
			tianchenskill = helper.ElementAt(159).Value;
			tianxieskill = helper.ElementAt(160).Value;
			sheshouskill = helper.ElementAt(161).Value;
			mojieskill = helper.ElementAt(162).Value;
			shuangyuskill = helper.ElementAt(163).Value;
			shuipingskill = helper.ElementAt(164).Value;
			
			sbsTarget01 = helper.ElementAt(165).Value;
			
			sbsTarget02 = helper.ElementAt(166).Value;
			
			sbsLost = helper.ElementAt(167).Value;
			
			guideText01 = helper.ElementAt(168).Value;
			
			guideText02 = helper.ElementAt(169).Value;
			
			guideText03 = helper.ElementAt(170).Value;
			
			guideText04 = helper.ElementAt(171).Value;
			
			bombEnd = helper.ElementAt(172).Value;
			
			Reconnect = helper.ElementAt(173).Value;
			
			Tempitemlock1 = helper.ElementAt(174).Value;
			Tempitemlock2 = helper.ElementAt(175).Value;
			Tempitemlock3 = helper.ElementAt(176).Value;
			
			guideText05 = helper.ElementAt(177).Value;
			
			guideText06 = helper.ElementAt(178).Value;
			
			guideText07 = helper.ElementAt(179).Value;
			
			guideText08 = helper.ElementAt(180).Value;
			
			guideText09 = helper.ElementAt(181).Value;
			
			guideText10 = helper.ElementAt(182).Value;
			
			guideText11 = helper.ElementAt(183).Value;
			
			guideText12 = helper.ElementAt(184).Value;
			
			guideText13 = helper.ElementAt(185).Value;
			
			guideText14 = helper.ElementAt(186).Value;
			
			guideText15 = helper.ElementAt(187).Value;
			
			guideText16 = helper.ElementAt(188).Value;
			
			guideText17 = helper.ElementAt(189).Value;
			
			guideText18 = helper.ElementAt(190).Value;
			
			guideText19 = helper.ElementAt(191).Value;
			
			guideText20 = helper.ElementAt(192).Value;
			
			guideText21 = helper.ElementAt(193).Value;
			// guideText40 to 44 sit at 258 to 262, after the 222 to 257 range that the try block
			// reads.
			guideText40 = helper.ElementAt(258).Value;
			guideText41 = helper.ElementAt(259).Value;
			guideText42 = helper.ElementAt(260).Value;
			guideText43 = helper.ElementAt(261).Value;
			guideText44 = helper.ElementAt(262).Value;
			
			emoSecond = helper.ElementAt(194).Value;
			
			emoThird = helper.ElementAt(195).Value;
			
			emoLast = helper.ElementAt(196).Value;
			
			jindu_shengyubushu = helper.ElementAt(197).Value;
			
			jindu_shengyushijian = helper.ElementAt(198).Value;
			
			jindu_xiayibo = helper.ElementAt(199).Value;
			
			guideText22 = helper.ElementAt(200).Value;
			
			guideText23 = helper.ElementAt(201).Value;
			
			guideText24 = helper.ElementAt(202).Value;
			
			guideText25 = helper.ElementAt(203).Value;
			
			guideText26 = helper.ElementAt(204).Value;
			
			guideText27 = helper.ElementAt(205).Value;
			
			guideText28 = helper.ElementAt(206).Value;
			
			xuebeng_xiayibo = helper.ElementAt(207).Value;
			
			xuebeng_dierbo = helper.ElementAt(208).Value;
			
			xuebeng_disanbo = helper.ElementAt(209).Value;
			
			xuebeng_start = helper.ElementAt(210).Value;
			
			guideText29 = helper.ElementAt(211).Value;
			
			guideText30 = helper.ElementAt(212).Value;
			
			guideText31 = helper.ElementAt(213).Value;
			
			guideText32 = helper.ElementAt(214).Value;
			
			guideText33 = helper.ElementAt(215).Value;
			
			guideText34 = helper.ElementAt(216).Value;
			
			guideText35 = helper.ElementAt(217).Value;
			
			guideText36 = helper.ElementAt(218).Value;
			
			guideText37 = helper.ElementAt(219).Value;
			
			guideText38 = helper.ElementAt(220).Value;
			
			guideText39 = helper.ElementAt(221).Value;

			// awardFail, buygemfail and choujiang come from 384 to 386, between Startnum (383) and
			// zongyunshi (387).
			awardFail = helper.ElementAt(384).Value;
			buygemfail = helper.ElementAt(385).Value;
			choujiang = helper.ElementAt(386).Value;
			
			locklevel = helper.ElementAt(263).Value;
			
			lockhuodong = helper.ElementAt(264).Value;
			
			lackcishu = helper.ElementAt(265).Value;
			
			huodongEmoTarget = helper.ElementAt(266).Value;
			
			huodongXueBushu = helper.ElementAt(267).Value;
			
			huodongXueTarget = helper.ElementAt(268).Value;
			
			goodluck = helper.ElementAt(269).Value;
			
			normalluck = helper.ElementAt(270).Value;
			
			badluck = helper.ElementAt(271).Value;
			
			ErrorCantRestart = helper.ElementAt(272).Value;
			
			skillcount = helper.ElementAt(273).Value;
			
			inputtext = helper.ElementAt(274).Value;
			
			Nointernet = helper.ElementAt(275).Value;
			
			AddFriend = helper.ElementAt(276).Value;
			
			DelFriend = helper.ElementAt(277).Value;
			
			BuySucc = helper.ElementAt(278).Value;
			
			BuyFail = helper.ElementAt(279).Value;
			
			Noitem = helper.ElementAt(280).Value;
			
			// Position jumps from 280 to 321 because 281 to 320 hold the item names and
			// descriptions read in the try block.
			SendMail = helper.ElementAt(321).Value;
			
			tian = helper.ElementAt(322).Value;
			
			shi = helper.ElementAt(323).Value;
			
			fen = helper.ElementAt(324).Value;
			
			miao = helper.ElementAt(325).Value;
			
			// 346 follows the loading texts at 326 to 345.
			awardtext = helper.ElementAt(346).Value;
			
			guideText45 = helper.ElementAt(347).Value;
			
			guideText46 = helper.ElementAt(348).Value;
			
			guideText47 = helper.ElementAt(349).Value;
			
			guideText48 = helper.ElementAt(350).Value;
			
			guideText49 = helper.ElementAt(351).Value;
			
			guideText50 = helper.ElementAt(352).Value;
			
			guideText51 = helper.ElementAt(353).Value;
			
			exchangesucc = helper.ElementAt(354).Value;
			
			exchangefail = helper.ElementAt(355).Value;
			
			lackitem = helper.ElementAt(356).Value;
			
			// 381 to 383 follow the item descriptions that end at 380.
			awardsucc = helper.ElementAt(381).Value;
			Startittle = helper.ElementAt(382).Value;
			
			Startnum = helper.ElementAt(383).Value;

			zongyunshi = helper.ElementAt(387).Value;
			aiqing = helper.ElementAt(388).Value;
			caiyun = helper.ElementAt(389).Value;
			gongzuo = helper.ElementAt(390).Value;
			// 391 is the highest position read outside the try block, so a file needs at least 392
			// child elements to get past this line; with fewer, ElementAt throws out of the
			// method.
			fenxi = helper.ElementAt(391).Value;
			
			// Fresh arrays of 32 nulls are set before the try. If the try fails before ItemName
			// and ItemDesc are refilled, callers find arrays of nulls rather than the previous
			// language's items.
			ItemName = new string[32];
			ItemDesc = new string[32];
			
			// Any exception inside is caught and dropped, leaving earlier assignments in place and
			// later fields at their previous values. Only the XingzuoYunShi reads use positions
			// above 391. Example: a 400-element file stops at XingzuoYunShi[8] (position 400), so
			// XingzuoYunShi keeps entries 0 to 7 and nulls after them, while XingzuoData,
			// XingzuoSkill and LoadingText keep earlier values, or stay null on a first load.
			try {
				// Positions 40 to 82 replace strings that already have English defaults.
				ScoreInlineText = helper.ElementAt(40).Value;
				buyText = helper.ElementAt(41).Value;
				restoreText = helper.ElementAt(42).Value;
				removeAdsText = helper.ElementAt(43).Value;
				rocketTimeText = helper.ElementAt(44).Value;
				rocketTurnsText = helper.ElementAt(45).Value;
				lockedPlanetText = helper.ElementAt(46).Value;
				moreStarsText = helper.ElementAt(47).Value;
				doYouLikeText = helper.ElementAt(48).Value;
				yesText = helper.ElementAt(49).Value;
				noText = helper.ElementAt(50).Value;
				rateText = helper.ElementAt(51).Value;
				endGameText = helper.ElementAt(52).Value;
				playOnText = helper.ElementAt(53).Value;
				continueText = helper.ElementAt(54).Value;
				outOfMovesText = helper.ElementAt(55).Value;
				outOfTimeText = helper.ElementAt(56).Value;
				outOfBombText = helper.ElementAt(57).Value;
				continueLongMovesText = helper.ElementAt(58).Value;
				continueLongTimeText = helper.ElementAt(59).Value;
				continueLongBombText = helper.ElementAt(60).Value;
				dailyRewardText = helper.ElementAt(61).Value;
				collectDailyText = helper.ElementAt(62).Value;
				collectedDailyText = helper.ElementAt(63).Value;
				dayText = helper.ElementAt(64).Value;
				fullLifeNotText = helper.ElementAt(65).Value;
				killPowerText = helper.ElementAt(66).Value;
				getLifeText = helper.ElementAt(67).Value;
				notHvalaText = helper.ElementAt(68).Value;
				freeCoinsText = helper.ElementAt(69).Value;
				collectStuffText = helper.ElementAt(70).Value;
				facebookLoginText = helper.ElementAt(71).Value;
				facebookText = helper.ElementAt(72).Value;
				progresText = helper.ElementAt(73).Value;
				severText = helper.ElementAt(74).Value;
				flocalText = helper.ElementAt(75).Value;
				fortumoText = helper.ElementAt(76).Value;
				buyCoinsText = helper.ElementAt(77).Value;
				stopRocketText = helper.ElementAt(78).Value;
				facebookLogOut = helper.ElementAt(79).Value;
				watchVideoText = helper.ElementAt(80).Value;
				continueLongRocketText = helper.ElementAt(81).Value;
				watchVideoLongText = helper.ElementAt(82).Value;
				
				// Name and data entries alternate in the file: 222, 224 and so on for names, and
				// 223, 225 and so on for data.
				XingzuoName = new string[12];
				XingzuoName[0] = helper.ElementAt(222).Value;
				XingzuoName[1] = helper.ElementAt(224).Value;
				XingzuoName[2] = helper.ElementAt(226).Value;
				XingzuoName[3] = helper.ElementAt(228).Value;
				XingzuoName[4] = helper.ElementAt(230).Value;
				XingzuoName[5] = helper.ElementAt(232).Value;
				XingzuoName[6] = helper.ElementAt(234).Value;
				XingzuoName[7] = helper.ElementAt(236).Value;
				XingzuoName[8] = helper.ElementAt(238).Value;
				XingzuoName[9] = helper.ElementAt(240).Value;
				XingzuoName[10] = helper.ElementAt(242).Value;
				XingzuoName[11] = helper.ElementAt(244).Value;
				
				// Filled one position at a time, so a stop partway leaves the remaining entries
				// null.
				XingzuoYunShi = new string[35];
				XingzuoYunShi[0] = helper.ElementAt(392).Value;
				XingzuoYunShi[1] = helper.ElementAt(393).Value;
				XingzuoYunShi[2] = helper.ElementAt(394).Value;
				XingzuoYunShi[3] = helper.ElementAt(395).Value;
				XingzuoYunShi[4] = helper.ElementAt(396).Value;
				XingzuoYunShi[5] = helper.ElementAt(397).Value;
				XingzuoYunShi[6] = helper.ElementAt(398).Value;
				XingzuoYunShi[7] = helper.ElementAt(399).Value;
				XingzuoYunShi[8] = helper.ElementAt(400).Value;
				XingzuoYunShi[9] = helper.ElementAt(401).Value;
				XingzuoYunShi[10] = helper.ElementAt(402).Value;
				XingzuoYunShi[11] = helper.ElementAt(403).Value;
				XingzuoYunShi[12] = helper.ElementAt(404).Value;
				XingzuoYunShi[13] = helper.ElementAt(405).Value;
				XingzuoYunShi[14] = helper.ElementAt(406).Value;
				XingzuoYunShi[15] = helper.ElementAt(407).Value;
				XingzuoYunShi[16] = helper.ElementAt(408).Value;
				XingzuoYunShi[17] = helper.ElementAt(409).Value;
				XingzuoYunShi[18] = helper.ElementAt(410).Value;
				XingzuoYunShi[19] = helper.ElementAt(411).Value;
				XingzuoYunShi[20] = helper.ElementAt(412).Value;
				XingzuoYunShi[21] = helper.ElementAt(413).Value;
				XingzuoYunShi[22] = helper.ElementAt(414).Value;
				XingzuoYunShi[23] = helper.ElementAt(415).Value;
				XingzuoYunShi[24] = helper.ElementAt(416).Value;
				XingzuoYunShi[25] = helper.ElementAt(417).Value;
				XingzuoYunShi[26] = helper.ElementAt(418).Value;
				XingzuoYunShi[27] = helper.ElementAt(419).Value;
				XingzuoYunShi[28] = helper.ElementAt(420).Value;
				XingzuoYunShi[29] = helper.ElementAt(421).Value;
				XingzuoYunShi[30] = helper.ElementAt(422).Value;
				XingzuoYunShi[31] = helper.ElementAt(423).Value;
				XingzuoYunShi[32] = helper.ElementAt(424).Value;
				XingzuoYunShi[33] = helper.ElementAt(425).Value;
				XingzuoYunShi[34] = helper.ElementAt(426).Value;
				
				XingzuoData = new string[12];
				XingzuoData[0] = helper.ElementAt(223).Value;
				XingzuoData[1] = helper.ElementAt(225).Value;
				XingzuoData[2] = helper.ElementAt(227).Value;
				XingzuoData[3] = helper.ElementAt(229).Value;
				XingzuoData[4] = helper.ElementAt(231).Value;
				XingzuoData[5] = helper.ElementAt(233).Value;
				XingzuoData[6] = helper.ElementAt(235).Value;
				XingzuoData[7] = helper.ElementAt(237).Value;
				XingzuoData[8] = helper.ElementAt(239).Value;
				XingzuoData[9] = helper.ElementAt(241).Value;
				XingzuoData[10] = helper.ElementAt(243).Value;
				XingzuoData[11] = helper.ElementAt(245).Value;
				
				XingzuoSkill = new string[12];
				XingzuoSkill[0] = helper.ElementAt(246).Value;
				XingzuoSkill[1] = helper.ElementAt(247).Value;
				XingzuoSkill[2] = helper.ElementAt(248).Value;
				XingzuoSkill[3] = helper.ElementAt(249).Value;
				XingzuoSkill[4] = helper.ElementAt(250).Value;
				XingzuoSkill[5] = helper.ElementAt(251).Value;
				XingzuoSkill[6] = helper.ElementAt(252).Value;
				XingzuoSkill[7] = helper.ElementAt(253).Value;
				XingzuoSkill[8] = helper.ElementAt(254).Value;
				XingzuoSkill[9] = helper.ElementAt(255).Value;
				XingzuoSkill[10] = helper.ElementAt(256).Value;
				XingzuoSkill[11] = helper.ElementAt(257).Value;
				
				// Built from fields set earlier in this call, not from the file.
				XingzuoSkillName = new string[12];
				XingzuoSkillName[0] = baiyangskill;
				XingzuoSkillName[1] = jinniuskill;
				XingzuoSkillName[2] = shuangziskill;
				XingzuoSkillName[3] = juxieskill;
				XingzuoSkillName[4] = shiziskill;
				XingzuoSkillName[5] = chunvskill;
				XingzuoSkillName[6] = tianchenskill;
				XingzuoSkillName[7] = tianxieskill;
				XingzuoSkillName[8] = sheshouskill;
				XingzuoSkillName[9] = mojieskill;
				XingzuoSkillName[10] = shuangyuskill;
				XingzuoSkillName[11] = shuipingskill;
				
				// Reallocated here, replacing the null-filled arrays made before the try.
				ItemName = new string[32];
				ItemName[0] = helper.ElementAt(281).Value;
				ItemName[1] = helper.ElementAt(282).Value;
				ItemName[2] = helper.ElementAt(283).Value;
				ItemName[3] = helper.ElementAt(284).Value;
				ItemName[4] = helper.ElementAt(285).Value;
				ItemName[5] = helper.ElementAt(286).Value;
				ItemName[6] = helper.ElementAt(287).Value;
				ItemName[7] = helper.ElementAt(288).Value;
				ItemName[8] = helper.ElementAt(289).Value;
				ItemName[9] = helper.ElementAt(290).Value;
				ItemName[10] = helper.ElementAt(291).Value;
				ItemName[11] = helper.ElementAt(292).Value;
				ItemName[12] = helper.ElementAt(293).Value;
				ItemName[13] = helper.ElementAt(294).Value;
				ItemName[14] = helper.ElementAt(295).Value;
				ItemName[15] = helper.ElementAt(296).Value;
				ItemName[16] = helper.ElementAt(297).Value;
				ItemName[17] = helper.ElementAt(298).Value;
				ItemName[18] = helper.ElementAt(299).Value;
				// Entry 19 breaks the run: it reads 319, and entries 20 onward continue at 357.
				ItemName[19] = helper.ElementAt(319).Value;
				ItemName[20] = helper.ElementAt(357).Value;
				ItemName[21] = helper.ElementAt(358).Value;
				ItemName[22] = helper.ElementAt(359).Value;
				ItemName[23] = helper.ElementAt(360).Value;
				ItemName[24] = helper.ElementAt(361).Value;
				ItemName[25] = helper.ElementAt(362).Value;
				ItemName[26] = helper.ElementAt(363).Value;
				ItemName[27] = helper.ElementAt(364).Value;
				ItemName[28] = helper.ElementAt(365).Value;
				ItemName[29] = helper.ElementAt(366).Value;
				ItemName[30] = helper.ElementAt(367).Value;
				ItemName[31] = helper.ElementAt(368).Value;
				
				ItemDesc = new string[32];
				ItemDesc[0] = helper.ElementAt(300).Value;
				ItemDesc[1] = helper.ElementAt(301).Value;
				ItemDesc[2] = helper.ElementAt(302).Value;
				ItemDesc[3] = helper.ElementAt(303).Value;
				ItemDesc[4] = helper.ElementAt(304).Value;
				ItemDesc[5] = helper.ElementAt(305).Value;
				ItemDesc[6] = helper.ElementAt(306).Value;
				ItemDesc[7] = helper.ElementAt(307).Value;
				ItemDesc[8] = helper.ElementAt(308).Value;
				ItemDesc[9] = helper.ElementAt(309).Value;
				ItemDesc[10] = helper.ElementAt(310).Value;
				ItemDesc[11] = helper.ElementAt(311).Value;
				ItemDesc[12] = helper.ElementAt(312).Value;
				ItemDesc[13] = helper.ElementAt(313).Value;
				ItemDesc[14] = helper.ElementAt(314).Value;
				ItemDesc[15] = helper.ElementAt(315).Value;
				ItemDesc[16] = helper.ElementAt(316).Value;
				ItemDesc[17] = helper.ElementAt(317).Value;
				ItemDesc[18] = helper.ElementAt(318).Value;
				// Entry 19 reads 320, right after its name at 319.
				ItemDesc[19] = helper.ElementAt(320).Value;
				ItemDesc[20] = helper.ElementAt(369).Value;
				ItemDesc[21] = helper.ElementAt(370).Value;
				ItemDesc[22] = helper.ElementAt(371).Value;
				ItemDesc[23] = helper.ElementAt(372).Value;
				ItemDesc[24] = helper.ElementAt(373).Value;
				ItemDesc[25] = helper.ElementAt(374).Value;
				ItemDesc[26] = helper.ElementAt(375).Value;
				ItemDesc[27] = helper.ElementAt(376).Value;
				ItemDesc[28] = helper.ElementAt(377).Value;
				ItemDesc[29] = helper.ElementAt(378).Value;
				ItemDesc[30] = helper.ElementAt(379).Value;
				ItemDesc[31] = helper.ElementAt(380).Value;
				
				LoadingText = new string[20];
				LoadingText[0] = helper.ElementAt(326).Value;
				LoadingText[1] = helper.ElementAt(327).Value;
				LoadingText[2] = helper.ElementAt(328).Value;
				LoadingText[3] = helper.ElementAt(329).Value;
				LoadingText[4] = helper.ElementAt(330).Value;
				LoadingText[5] = helper.ElementAt(331).Value;
				LoadingText[6] = helper.ElementAt(332).Value;
				LoadingText[7] = helper.ElementAt(333).Value;
				LoadingText[8] = helper.ElementAt(334).Value;
				LoadingText[9] = helper.ElementAt(335).Value;
				LoadingText[10] = helper.ElementAt(336).Value;
				LoadingText[11] = helper.ElementAt(337).Value;
				LoadingText[12] = helper.ElementAt(338).Value;
				LoadingText[13] = helper.ElementAt(339).Value;
				LoadingText[14] = helper.ElementAt(340).Value;
				LoadingText[15] = helper.ElementAt(341).Value;
				LoadingText[16] = helper.ElementAt(342).Value;
				LoadingText[17] = helper.ElementAt(343).Value;
				LoadingText[18] = helper.ElementAt(344).Value;
				LoadingText[19] = helper.ElementAt(345).Value;
			}
			catch {
			}
}

	/// <summary>
	/// Reverses s by copying its UTF-16 chars to an array and reversing that in place, so "abc"
	/// gives "cba" and an empty string stays empty. It gives the same result as MergeToString
	/// without building the string one char at a time. A null s throws.
	/// </summary>
	public static string ReverseString(string s)
	{
		char[] charArray = s.ToCharArray();
		System.Array.Reverse(charArray);
		return new string(charArray);
	}

	string SplitInHalf(string toSplit){
		return toSplit;
	}

	/// <summary>
	/// Wraps text into rows by character count rather than by measured width, joining rows with
	/// "\n". Outside "_jp" and "_zh" each word is followed by a space that counts toward the limit,
	/// so rows end with a trailing space. Example: "one two three" with limit 8 gives "one two "
	/// (adding three would reach 13) and "three ", so the result is "one two \nthree ".
	/// </summary>
	public string SplitTextIntoRows(string originalText, int rowLimit) {
		string helpString, toReturn = helpString = string.Empty;
		bool firstRow = true;
		
		// Existing line breaks become spaces so the text is rewrapped from scratch; for "_jp" and
		// "_zh" these spaces count as units of their own.
		originalText = originalText.Replace("\n", " ");
		
		// Short text is returned as is after the newline replacement, with no trailing space.
		if(originalText.Length < rowLimit)
			return originalText;
		
		char[] helpSign = " ".ToCharArray();
		string[] helpStrings = originalText.Split(helpSign);
		
		// Per-character units for "_jp" and "_zh", as in AdjustFontSize.
		if(chosenLanguage == "_jp" || chosenLanguage == "_zh") {
			helpStrings = new string[originalText.Length];
			for(int i = 0; i < originalText.Length; i++)
				helpStrings[i] = originalText[i].ToString();
		}
		
		int counter = 0;
		while(counter < helpStrings.Length) {
			// A unit at least rowLimit long gets a row of its own, so rows can exceed the limit,
			// but each pass of the outer loop consumes at least one unit.
			if(helpStrings [counter].Length >= rowLimit) {
				helpString += helpStrings [counter++] + ((chosenLanguage != "_jp" && chosenLanguage != "_zh") ? " " : string.Empty);
			} else {
				while (helpString.Length + helpStrings [counter].Length < rowLimit && counter < helpStrings.Length) {
					helpString += helpStrings [counter++] + ((chosenLanguage != "_jp" && chosenLanguage != "_zh") ? " " : string.Empty);
					// Needed because the while condition indexes helpStrings before its own bounds
					// test; without this break the last unit would lead to an out-of-range read.
					if (counter >= helpStrings.Length) {
						break;
					}
				}
			}
			
			// The first row is stored without a leading line break, and later rows are prefixed
			// with one.
			if(firstRow) {
				toReturn = helpString;
				firstRow = false;
			}
			else 
				toReturn += "\n" + helpString;
			helpString = string.Empty;
		}
		
		return toReturn;
	}
	
	/// <summary>
	/// Coroutine form of the row layout in AdjustFontSize, with no rowSplit switch. It waits a
	/// frame and then 0.1 seconds after each added word and each committed row, so the layout is
	/// visible as it builds. It must be driven by StartCoroutine or another iterator, since calling
	/// it alone runs none of its body.
	/// </summary>
	public IEnumerator helpfunk(TextMesh toAdjust) {
		string oldText = toAdjust.text;
		
		// Grows the size in 10% steps while both dimensions fit with 10% to spare.
		while(toAdjust.renderer.bounds.size.x * 1.1f < toAdjust.collider.bounds.size.x && toAdjust.renderer.bounds.size.y * 1.1f < toAdjust.collider.bounds.size.y)
			toAdjust.characterSize *= 1.1f;
		// Shrinks only while both width and height exceed the collider by more than about 11% (0.9
		// × size > collider), so text that is too wide but not too tall is left to the row pass.
		while(toAdjust.renderer.bounds.size.x * 0.9f > toAdjust.collider.bounds.size.x && toAdjust.renderer.bounds.size.y * 0.9f > toAdjust.collider.bounds.size.y)
			toAdjust.characterSize *= 0.9f;
		
		
		
		string[] wholeText = oldText.Split(' ');
		
		if(chosenLanguage == "_jp" || chosenLanguage == "_zh") {
			char[] help = oldText.ToCharArray();
			wholeText = new string[help.Length];
			for(int i = 0; i < wholeText.Length; i++)
				wholeText[i] = help[i].ToString();
		}
		
		bool again = false;
		// Each pass resets characterSize to this value, and it is lowered by 10% after the pass.
		float charSize = toAdjust.characterSize;
		
		// Repeats the layout at a 10% smaller size while the rows are taller than the collider;
		// there is no separate width pass here.
		do{
			again = false;
			toAdjust.characterSize = charSize;
			int counter = 1;
			toAdjust.text = wholeText[0];
			string previous = toAdjust.text;
			string helpText = string.Empty;
			while (counter < wholeText.Length) {
				int helpCounter = 0;
				// The index is clamped to the last word when counter reaches the end, so the
				// comparison never reads past wholeText. The loop still stops there because
				// counter < wholeText.Length is false.
				while ((toAdjust.renderer.bounds.size.x < toAdjust.collider.bounds.size.x || toAdjust.text == wholeText[counter >= wholeText.Length ? wholeText.Length - 1 : counter]) && counter < wholeText.Length) {
					previous = toAdjust.text;
					toAdjust.text += (chosenLanguage != "_jp" && chosenLanguage != "_zh") ? " " : string.Empty;
					toAdjust.text += wholeText[counter];
					counter++;
					helpCounter++;
					// Waits one frame and then 0.1 seconds, so a text of n words spends at least
					// about 0.1 × (n - 1) seconds per pass on words, plus the waits after each
					// row.
					yield return null;
					yield return new WaitForSeconds(0.1f);
				}
				
				// Same row commit as in AdjustFontSize: the word that overflowed starts the next
				// row.
				if (counter < wholeText.Length) {
					toAdjust.text = wholeText[counter-1];
					helpText += previous + "\n";
				}
				else {
					helpText += toAdjust.text;
				}
				yield return null;
				yield return new WaitForSeconds(0.1f);
			}
			
			// Shows the joined rows before the height test below measures them.
			toAdjust.text = helpText;
			charSize *= 0.9f;
		}while(toAdjust.renderer.bounds.size.y > toAdjust.collider.bounds.size.y || again);
	}
}
