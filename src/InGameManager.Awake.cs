/*
 * Sets up one level of the match-three scene when the InGameManager component wakes. It looks up
 * HUD widgets, dialogs, effects, tutorial overlays and audio sources by name and caches them in
 * fields that the other partial files of the class read during play. It also wires button handlers
 * through UIEventListener and creates dlgEnter and DataPrefab from Resources when the scene lacks
 * them. Most objects are looked up first and hidden afterwards. GameObject.Find returns only
 * active objects, so the lookups must come before SetActive(false). Last, it resets the per-level
 * counters and starts the intro or loading transition.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;
using GemColor = System.String;
using JellyType = System.String;



public partial class InGameManager : MonoBehaviour
{

	void Awake() {
		
		GameObject droot = GameObject.Find("UI Root").gameObject;
		
		// CandyCell holds the loaded prefab asset, not a scene instance; Resources.Load returns
		// null when nothing exists at this path.
		CandyCell = (GameObject)Resources.Load("GamePrefab/xingxing-tuowei");

		obj_starsPosition = new Vector3[10];
		// Marker names are 1-based while the array is 0-based: index 0 reads "jindu1" and index 9
		// reads "jindu10".
		for(int index = 0; index < 10; index ++)
		{
			obj_starsPosition[index] = GameObject.Find("jindu" + (index + 1)).transform.localPosition;
		}
		
		// Keeps the first two stars and their backgrounds as plain GameObjects; the UISprite
		// versions of all three stars are cached separately in ScoreStars.
		obj_stars = new GameObject[4];
		obj_stars[0] = GameObject.Find("Star01");
		obj_stars[1] = GameObject.Find("Star02");
		obj_stars[2] = GameObject.Find("Star01_bg");
		obj_stars[3] = GameObject.Find("Star02_bg");
		
		m_PassRecord = GameObject.Find("PassRecord");
		
		m_ContainerRes = new string[2];
		m_ContainerRes[0] = "hud_d1";
		m_ContainerRes[1] = "hud_d2";
		// Holds seven groups of five sprite names (prefixes hh, z, h, ll, c, l, n), each numbered
		// 1 to 5. The entry for group g and number k sits at g*5 + (k-1); for example "hud_c3" is
		// group 4, number 3, giving 4*5+2 = 22.
		m_ContentRes = new string[35];
		m_ContentRes[0] = "hud_hh1";
		m_ContentRes[1] = "hud_hh2";
		m_ContentRes[2] = "hud_hh3";
		m_ContentRes[3] = "hud_hh4";
		m_ContentRes[4] = "hud_hh5";
		m_ContentRes[5] = "hud_z1";
		m_ContentRes[6] = "hud_z2";
		m_ContentRes[7] = "hud_z3";
		m_ContentRes[8] = "hud_z4";
		m_ContentRes[9] = "hud_z5";
		m_ContentRes[10] = "hud_h1";
		m_ContentRes[11] = "hud_h2";
		m_ContentRes[12] = "hud_h3";
		m_ContentRes[13] = "hud_h4";
		m_ContentRes[14] = "hud_h5";
		m_ContentRes[15] = "hud_ll1";
		m_ContentRes[16] = "hud_ll2";
		m_ContentRes[17] = "hud_ll3";
		m_ContentRes[18] = "hud_ll4";
		m_ContentRes[19] = "hud_ll5";
		m_ContentRes[20] = "hud_c1";
		m_ContentRes[21] = "hud_c2";
		m_ContentRes[22] = "hud_c3";
		m_ContentRes[23] = "hud_c4";
		m_ContentRes[24] = "hud_c5";
		m_ContentRes[25] = "hud_l1";
		m_ContentRes[26] = "hud_l2";
		m_ContentRes[27] = "hud_l3";
		m_ContentRes[28] = "hud_l4";
		m_ContentRes[29] = "hud_l5";
		m_ContentRes[30] = "hud_n1";
		m_ContentRes[31] = "hud_n2";
		m_ContentRes[32] = "hud_n3";
		m_ContentRes[33] = "hud_n4";
		m_ContentRes[34] = "hud_n5";



		// Assigning with = replaces any delegate already on the listener, so this button has
		// exactly these click and press handlers.
		UIEventListener.Get (GameObject.Find ("ButtonProperSkill").gameObject).onClick = DoButtonProperSkill;	
		UIEventListener.Get (GameObject.Find ("ButtonProperSkill").gameObject).onPress = DoPressProperSkill;	
		localHolder = GameObject.Find ("Grid").gameObject;
		ScoreStars = new UISprite[6];

		// Filled further down, once localHolder (the Grid) has been found, from the Grid's
		// position01 to position05 and position_emo children.
		poz_collect = new Vector3[6];

		GameObject Jindu = GameObject.Find("Jindu");

		LabelText = GameObject.Find("LabelText").GetComponent<UILabel>();
		// Transform.Find searches by path under Jindu only and also reaches inactive children.
		// This is why dialog parts are found through a parent transform rather than by global
		// name.
		ScoreRate = Jindu.transform.Find("Progress Bar").GetComponent<UISlider>();
		jindutiao = GameObject.Find("jindutiao").GetComponent<UISprite>();

		// Slots 0 to 2 are the stars and slots 3 to 5 their backgrounds, so slot i and slot i+3
		// belong to the same star.
		ScoreStars[0] = GameObject.Find("Star01").GetComponent<UISprite>();
		ScoreStars[1] = GameObject.Find("Star02").GetComponent<UISprite>();
		ScoreStars[2] = GameObject.Find("Star03").GetComponent<UISprite>();
		ScoreStars[3] = GameObject.Find("Star01_bg").GetComponent<UISprite>();
		ScoreStars[4] = GameObject.Find("Star02_bg").GetComponent<UISprite>();
		ScoreStars[5] = GameObject.Find("Star03_bg").GetComponent<UISprite>();

		labelStarLimit = Jindu.transform.FindChild("Label_score").GetComponent<UILabel>();

		animDianbo = GameObject.Find("anima_dianbo");
		
 		effect_superStep1 = GameObject.Find("xingxing_lianjie01").particleSystem;
		effect_superStep2 = GameObject.Find("xingxing_lianjie02").particleSystem;
		label_notes = GameObject.Find("LabelNotes").GetComponent<UILabel>();
		label_skillcount = GameObject.Find("xingzuocount").GetComponent<UILabel>();

		Odbrojavanje = GameObject.Find("Odbrojavanje");


		girl_win = GameObject.Find("girlWinAnim");
		effect_winStars = GameObject.Find("shengli_xingxing");




		girl_normal = GameObject.Find("girlNormal");
		girl_normal2 = GameObject.Find("girlNormal02");
        

		 

		eff_shangsheng = GameObject.Find("eff_shangsheng");
		// Found while still active and hidden right after; a later
		// GameObject.Find("eff_shangsheng") would return null.
		eff_shangsheng.SetActive(false);
		eff_grilChange = GameObject.Find("yadianna_bianshen").particleSystem;

   		effect_kaixiangzi = GameObject.Find ("kaixiangzi");
   		effect_kaixiangzi2 = GameObject.Find ("kaixiangzi2");
    	eff_xichenqi = GameObject.Find("xichenqiyan");
    	eff_xuehua = GameObject.Find("eff_xuehua");

    	eff_xishouguangci = GameObject.Find("eff_xishouguangci").particleSystem;
    	eff_zhongjianliang = GameObject.Find("eff_zhongjianliang").particleSystem;
    	eff_xishouguangquan = GameObject.Find("eff_xishouguangquan").particleSystem;

 		eff_xuehua.gameObject.SetActive(false);
 		effect_kaixiangzi2.SetActive(false);

 		// The SkeletonAnimation references are taken before girl_normal and girl_normal2 are
 		// hidden further down; the references stay usable while those objects are inactive.
 		girl_act = girl_normal.GetComponent<SkeletonAnimation>();
		girl_act2 = girl_normal2.GetComponent<SkeletonAnimation>();
		


		sprite_objPoint = GameObject.Find("obj_diantai");
		sprite_objPoint02 = GameObject.Find("Sprite_scoreText02");
		
		sprite_objPoint02.SetActive(false);

		obj_scoreText = GameObject.Find("obj_scoreText");

		dlgHelptips = GameObject.Find("dlgHelptips");
        
        obj_huodongmubiao = GameObject.Find("obj_huodongmubiao");
        
        obj_Collect = GameObject.Find("obj_Collect");

        obj_xichengqi = GameObject.Find("obj_xichengqi");

        emo_act = GameObject.Find("obj_emo").GetComponent<SkeletonAnimation>();

       	label_emoShuliang = GameObject.Find("Label_emoshu").GetComponent<UILabel>();

        
        obj_xunbaoxiangzi = GameObject.Find("obj_xunbaoxiangzi");

        obj_jifenpai = GameObject.Find("obj_fenshupai");

        // Read through obj_jifenpai before that object is deactivated on the next lines.
        label_huodongmubiao = obj_jifenpai.transform.Find("Label_huodongmubiao").GetComponent<UILabel>();

        obj_jifenpai.SetActive(false);

        obj_xichengqi.SetActive(false);
        obj_xunbaoxiangzi.SetActive(false);
        
        obj_huodongmubiao.SetActive(false);
        
        // Unlike the neighbouring lookups, this one is checked, so a scene without dlgHelptips
        // gets through this step.
        if (dlgHelptips)
        {
            dlgHelptips.SetActive(false);
        }

		// Resolves the entry dialog in three steps: keep the field if it is already set, otherwise
		// find it in the scene, otherwise instantiate it from the prefab.
		if(!m_DlgEnter)
		{
			m_DlgEnter = GameObject.Find("dlgEnter");

			if(!m_DlgEnter)
			{
				GameObject temp = (GameObject)Resources.Load ("UIPrefab/dlgEnter");
				
				m_DlgEnter = Instantiate(temp, Vector3.zero, Quaternion.identity) as GameObject;
				
				GameObject uiRoot = GameObject.Find("UI Root").gameObject;
				if(uiRoot)
				{
					// Reparenting under UI Root keeps the world transform, so the scale is reset
					// to one to match the UI's local units.
					m_DlgEnter.transform.parent = uiRoot.transform;
					m_DlgEnter.transform.localScale = Vector3.one;
				}
				
				// Instantiate names the copy with a "(Clone)" suffix; renaming it lets later
				// GameObject.Find("dlgEnter") calls locate it.
				m_DlgEnter.name = "dlgEnter";
			}
		}
		
		//引导  
		m_DlgEnter.transform.Find("panel/all/dlgyindao").gameObject.SetActive(false);
		
		// The remaining parts of the entry dialog are reached by path from m_DlgEnter, so the
		// prefab's hierarchy must keep these paths.
		Enter_event = m_DlgEnter.transform.Find("panel/all/GameObject/background/event").gameObject;
		Enter_level = m_DlgEnter.transform.Find("panel/all/spriteinfo/Level").gameObject;
		Enter_Normal = m_DlgEnter.transform.Find("panel/all/GameObject/background/normaol").gameObject;
		
		enter_star01 = m_DlgEnter.transform.Find("panel/all/star01").gameObject;
		enter_star02 = m_DlgEnter.transform.Find("panel/all/star02").gameObject;
		enter_star03 = m_DlgEnter.transform.Find("panel/all/star03").gameObject;
		
		
		
        m_shuoming = m_DlgEnter.transform.Find("panel/all/spriteinfo/Button-shuoming2").gameObject;
        Obj_huli = m_DlgEnter.transform.Find("panel/all/GameObject/obj_huli").gameObject;
		
        enterTweener = m_DlgEnter.transform.Find("panel/all").GetComponent<UITweener>();
		
		
		// Slots are matched to children item01, item02, and so on. The "0" prefix is literal, so a
		// count above 9 would ask for "item010".
		m_ItemTempTools = new ItemTempTools[TempItemToolsCount];
		for(int index = 0; index < TempItemToolsCount ; index ++)
		{
			m_ItemTempTools[index].Init(m_DlgEnter.transform.Find("panel/all/item0" + (index  + 1)).gameObject);
		}
		
		GameObject closemenu = m_DlgEnter.transform.Find("panel/all/ButtonClose").gameObject; 	
		UIEventListener.Get(closemenu).onClick = DoButtonCloseMenu;
		
		
		GameObject startmenu = m_DlgEnter.transform.Find("panel/all/GameObject/ButtonStart").gameObject; 	
		UIEventListener.Get(startmenu).onClick = DoButtonRestartPlay;
		
		
		// Same object as m_shuoming above; its click opens DoButtonitemMenu.
		GameObject itemMenu = m_DlgEnter.transform.Find("panel/all/spriteinfo/Button-shuoming2").gameObject; 	
		UIEventListener.Get(itemMenu).onClick = DoButtonitemMenu;		
		
		
		EnterMenuStars = new UISprite[3];
		for(int index = 0; index < 3; index ++)
		{
			string name = "panel/all/star0" + (index  + 1) + "/sprite_stra02";
			
			// A missing star child leaves its EnterMenuStars slot null instead of throwing, so
			// readers of this array need to allow for empty slots.
			Transform objTemp = m_DlgEnter.transform.FindChild(name);
			if(objTemp)
			{
				EnterMenuStars[index] = objTemp.GetComponent<UISprite>();
			}			
		}

		//初始化目标位置
		poz_collect[0] = localHolder.transform.Find("position01").localPosition;
		// These are local positions under the Grid. Slot 5 is the emo target, not a sixth collect
		// slot.
		poz_collect[1] = localHolder.transform.Find("position02").localPosition;
		poz_collect[2] = localHolder.transform.Find("position03").localPosition;
		poz_collect[3] = localHolder.transform.Find("position04").localPosition;
		poz_collect[4] = localHolder.transform.Find("position05").localPosition;
		poz_collect[5] = localHolder.transform.Find("position_emo").localPosition;

		// Turns off the sparkle child under each of the three score stars at level start.
		ScoreStars[0].transform.Find("jindutiao_xingxing").gameObject.SetActive(false);
		ScoreStars[1].transform.Find("jindutiao_xingxing").gameObject.SetActive(false);
		ScoreStars[2].transform.Find("jindutiao_xingxing").gameObject.SetActive(false);
							
		effect_girlWin = GameObject.Find("effect_girl_win").particleSystem;
		effect_zhipianluoxia = GameObject.Find("luoxia_zhipianEffect").particleSystem;

		toolBar = GameObject.Find("obj_toolBar");
		target = GameObject.Find("Target");
		// string.Format with 2 and 3 yields "Panel/ButtonTarget02" and "Panel/ButtonTarget03";
		// only their x coordinates are kept.
		targetPx1 = target.transform.Find(string.Format("Panel/ButtonTarget0{0}", 2)).localPosition.x;
		targetPx2 = target.transform.Find(string.Format("Panel/ButtonTarget0{0}", 3)).localPosition.x;

		sprite_ditu = GameObject.Find("Sprite_fight_ditu").GetComponent<UITexture>();
		sprite_lunzi = GameObject.Find("sprite_lunzibg").GetComponent<UISprite>();

	 
		
		itemTips = GameObject.Find("ItemTIps");
		itemTipsBG = itemTips.transform.Find("Sprite_icon_bg").gameObject;
		itemTipsIcon = itemTips.transform.Find("Sprite_icon").GetComponent<UISprite>();
		
		itemTipsLabel = itemTips.transform.Find("Label_info").GetComponent<UILabel>();
		
		flyObj = GameObject.Find("FlayObj");

		pozitionOutside = GameObject.Find ("position_heidong").transform.localPosition; 
		
		// Extra effects.
		effectLunzifashe = GameObject.Find("lunzi_fashe").particleSystem;
		effectYadiannaFashe = GameObject.Find("yadianna_shandian_fashe").particleSystem;
		effectYadiannaShandian = GameObject.Find("yadianna_shandian").particleSystem;


		effectYadiannaShandian.gameObject.SetActive (false);
 
		effect_addmoves = GameObject.Find("jiawubu").particleSystem;
		effect_jindutiao = GameObject.Find ("effect_jindutiao").particleSystem;
		// Captured at wake, before anything moves the effect, so it records the effect's position
		// as placed in the scene.
		jindutiao_position = effect_jindutiao.transform.localPosition;
 
		girlAd = GameObject.Find("girlAd");
		// The skeleton component is fetched before girlAd is hidden on the next line.
		girlKeletonAnima = girlAd.GetComponent<SkeletonAnimation>();
		girlAd.SetActive(false);

		//加步数和时间特效  对话时小人特效 
		effect_addmoves.gameObject.SetActive(false);
		 
		effect_addtimes = GameObject.Find("jiashiwubu").particleSystem;
		effect_addtimes.gameObject.SetActive(false);
		 
		skill_name = GameObject.Find("skillname");
		skill_nameeffect = GameObject.Find("jineng_ming").particleSystem;
		skill_label = GameObject.Find("skillLabel").GetComponent<UILabel>();
		skill_name.SetActive(false);
		
		m_DlgStop = GameObject.Find("dlgStop").GetComponent<DlgStop>();
		
		// Pause restart, quit, stop and the ButtonBack button all share DoButtonStop. The handler
		// receives the clicked GameObject, which is how it can tell them apart.
		UIEventListener.Get(m_DlgStop.transform.Find("Panel/ButtonRestart").gameObject).onClick = DoButtonStop;
		UIEventListener.Get(m_DlgStop.transform.Find("Panel/ButtonQuit").gameObject).onClick = DoButtonStop;
		UIEventListener.Get(m_DlgStop.transform.Find("Panel/ButtonStop").gameObject).onClick = DoButtonStop;
		UIEventListener.Get(GameObject.Find("ButtonBack").gameObject).onClick = DoButtonStop;

		effect_winStars.SetActive(false);
		girl_win.SetActive(false);
		girl_normal.SetActive(false);
		girl_normal2.SetActive(false);
    	
		labelScoreText = GameObject.Find("Label_mubiao");
		scoreCapText = GameObject.Find("scoreCapText");
 		animaLunzi = GameObject.Find("Progress Bar");
		effect_girlWin.gameObject.SetActive(false);
		effect_zhipianluoxia.gameObject.SetActive(false);
 		labelScoreText.gameObject.SetActive(false);
		scoreCapText.gameObject.SetActive(false);


		// All dlgContinue children are looked up and their buttons wired before the dialog is
		// hidden further down.
		dlgContinue = GameObject.Find("dlgContinue").gameObject;
		dlgContinueDaojishi = dlgContinue.transform.Find("daojishi").GetComponent<UILabel>();
		dlgContinueLabelContinue = dlgContinue.transform.Find("Lablecontinu").GetComponent<UILabel>();
		
		UIEventListener.Get (dlgContinue.transform.Find ("Buttoncontinue").gameObject).onClick = DoButtonContinue;
		UIEventListener.Get (dlgContinue.transform.Find ("Buttonclose").gameObject).onClick = DoButtonContinueClose;
		dlgContinueGem = dlgContinue.transform.Find("item/Labelmiaoshu").GetComponent<UILabel>();
		dlgContinueItemCount = dlgContinue.transform.Find("item/itemcount").GetComponent<UILabel>();
		
		
		dlgContinue.SetActive(false);


		// The copy is renamed to "DataPrefeb", the same name this check searches for. Because
		// DontDestroyOnLoad keeps it alive across scene loads, a later Awake finds it and does not
		// create another one.
		if(!GameObject.Find("DataPrefeb"))
		{
			GameObject temp = (GameObject)Resources.Load ("UIPrefab/DataPrefab");
			
			GameObject obj = Instantiate(temp, Vector3.zero, Quaternion.identity) as GameObject;
			
			obj.name = "DataPrefeb";
			
			GameObject.DontDestroyOnLoad(obj);
		}
		
		
 
		dlgTili = GameObject.Find("dlgTiligoumai").GetComponent<DlgTiliGoumai>();	
		dlgShop = GameObject.Find("dlgShop").GetComponent<DlgShop>();	
        dlgBox = GameObject.Find("dlgBox").GetComponent<DlgBox>();

 		// Keeps an existing m_dlgLoading reference and looks it up only when the field is unset.
 		if(!m_dlgLoading){			 
			m_dlgLoading = GameObject.Find("dlgLoading").gameObject;        
		}
		 
        
        // Clears any pending end-of-move callbacks so nothing queued before this Awake can run in
        // the new level.
        EndOfMove = null;
		EndOfMoveRocket = null;
        
		// Increments once per Awake of this component.
		levelInRow ++;
		
		dlgWin = GameObject.Find("dlgWin").GetComponent<DlgWin>();
		
		dlgWinScorePass = dlgWin.transform.Find("Panel/ScorePass").gameObject;
		dlgWinSpriteEmo = dlgWin.transform.Find("Panel/SpriteEmo").gameObject; 
		dlgWinNormal = dlgWin.transform.Find("Panel/Normal").gameObject;	
		dlgEvent = dlgWin.transform.Find("Panel/Event").gameObject;	
		dlgWinEvent = dlgEvent.transform.Find("Button").gameObject;
        dlgWinAgain = dlgWinNormal.transform.Find("Button-again").gameObject;
        // Win dialog wiring: share, again, next and close. The Event panel's button also routes to
        // DoButtonCloseMenu.
        UIEventListener.Get(dlgWinNormal.transform.Find("Button-send").gameObject).onClick = DoButtonXuanyao;		
		UIEventListener.Get(dlgWinAgain).onClick = DoButtonRestartMenu;					
        UIEventListener.Get(dlgWinNormal.transform.Find("Button-next").gameObject).onClick = DoButtonNext;		
		UIEventListener.Get(dlgWin.transform.Find("Panel/Button-close").gameObject).onClick = DoButtonCloseMenu;	
        UIEventListener.Get(dlgWinEvent).onClick = DoButtonCloseMenu;	


		// The dialog is hidden through its own Show(false) only after all lookups and wiring are
		// done.
		dlgWin.Show(false);
		
		dlgLose = GameObject.Find("dlgLose").GetComponent<DlgLose>();	
		
		dlgLoseAgain = dlgLose.transform.Find("Panel/Button-again").gameObject; 	
		dlgLoseConfirm = dlgLose.transform.Find("Panel/Button-Comfirm").gameObject; 	
		
		UIEventListener.Get(dlgLose.transform.Find("Panel/Button-close").gameObject).onClick = DoButtonCloseMenu;	
		// Close and confirm both lead to DoButtonCloseMenu; only "again" restarts the level.
		UIEventListener.Get(dlgLoseConfirm).onClick = DoButtonCloseMenu;	
		UIEventListener.Get(dlgLoseAgain).onClick = DoButtonRestartMenu;		
		
		dlgLose.Show(false);


		
		
		collectCandy = new CandyForCollecting[CollectCandyCount];
		
		for(int index = 0;index < CollectCandyCount ; index ++)
		{
			string name = string.Format("obj_collect0{0}",index + 1);
			// Each slot binds to scene object obj_collect01 onward and receives this manager. The
			// SetActive call is the wrapper's own method, not GameObject.SetActive.
			collectCandy[index].Init(GameObject.Find(name),this);
			collectCandy[index].SetActive(false);
		}
		
		

		#region itemInit
		// Sized by the player's item limit, so the scene needs ButtonItem01 up to that count.
		m_ItemTools = new ItemTools[Player.Instance.SelectItemMaxCount];
		Spritemubiao = GameObject.Find("Spritemubiao").gameObject;		 
		Spritemubiao.SetActive(false);
		
		for(int index = 0; index < Player.Instance.SelectItemMaxCount; index ++)
		{
			string name = string.Format("ButtonItem0{0}",index + 1);
			m_ItemTools[index].Init( GameObject.Find(name), this);
		}
        #endregion
		 
		  
		
		//添加技能  
		BtSkill = GameObject.Find("ButtonProperSkill");
		// Only the child whose index equals the player's constellation stays visible. For example,
		// a value of 2 keeps the third child. A value at or above childCount hides every child.
		for(int i = 0; i < BtSkill.transform.childCount; i ++)
		{
			if(i != Player.Instance.m_constellation)
				BtSkill.transform.GetChild(i).gameObject.SetActive(false);
		}


		//锁 
		BackEmpty = GameObject.Find ("BackEmpty");
		BackEmpty.SetActive (false);

		
		PropSwitch = GameObject.Find("ButtonSwitch");
		PropSwitch.SetActive (false);

 		GameObject dlgFight = GameObject.Find("dlgFight").gameObject;  

		GameObject YindaoTransform = dlgFight.transform.Find("panel/yindao").gameObject; 

 		Feichuan = dlgFight.transform.Find("panel/Grid/feichuan").gameObject;

 		
 		XingzuoJindu = dlgFight.transform.Find("panel/bottom/xingzuojindu").gameObject;
 		
 		// Each pair of constellations maps to one color string naming a child of XingzuoJindu.
 		// "huang" is the starting value and also the result when no pair matches.
 		GemColor color = "huang";
 		GemColorEnum star = (GemColorEnum)Player.Instance.m_constellation;
 		if(star == GemColorEnum.Aries || star == GemColorEnum.scorpio)
 		{
 			color = "hong";   
 		}
 		else if(star == GemColorEnum.Libra || star == GemColorEnum.virgo)
 		{
 			color = "zi";   
 		}
 		else if(star == GemColorEnum.Leo || star == GemColorEnum.Taurus)
 		{
 			color = "huang";   
 		}
 		else if(star == GemColorEnum.sagittarius || star == GemColorEnum.Cancer)
 		{
 			color = "lv";   
 		}
 		else if(star == GemColorEnum.Gemini || star == GemColorEnum.Capricornus)
 		{
 			color = "cheng";   
 		}
 		else if(star == GemColorEnum.aquarius || star == GemColorEnum.Pisces)
 		{
 			color = "lan";   
 		}



 		// The child whose name equals the chosen color supplies the water sprite and wave object,
 		// and every other child is hidden. If no child matches, both fields stay unassigned by
 		// this loop.
 		for(int i = 0; i < XingzuoJindu.transform.childCount; i ++)
		{
 		  
			if(XingzuoJindu.transform.GetChild(i).name == color)
			{
				XingzuoJinduShui = XingzuoJindu.transform.GetChild(i).transform.Find("Sprite-water").GetComponent<UISprite>();	
                XingzuoJinduBolang = XingzuoJindu.transform.GetChild(i).transform.Find("bolang").gameObject;
			}
			else
			{
 				XingzuoJindu.transform.GetChild(i).gameObject.SetActive(false);
			}

		}


		#region guide
		//引导
		m_YindaoBack = YindaoTransform.transform.Find("yindaoback").gameObject;	
		// Tutorial overlays are found under dlgFight's panel/yindao and hidden at once. Tool and
		// skill hints are wired to DoTeachItem, and list and info overlays to CloseTeach.
		m_YindaoBack.SetActive (false);

		TeachBian4xiao = YindaoTransform.transform.Find("yindaobian4xiao").gameObject;	
		TeachBian4xiao.SetActive (false);

		TeachDian4xiao = YindaoTransform.transform.Find("yindao4xiaodian").gameObject;	
		TeachDian4xiao.SetActive (false);
		
		TeachZaoqiu = YindaoTransform.transform.Find("yindaozaoqiu").gameObject;	
		TeachZaoqiu.SetActive (false);

		TeachJiaohuan1 = YindaoTransform.transform.Find("yindaojiaohuan01").gameObject;	
		TeachJiaohuan1.SetActive (false);

		TeachJiaohuan2 = YindaoTransform.transform.Find("yindaojiaohuan02").gameObject;	
		TeachJiaohuan2.SetActive (false);
		
		TeachJizhong = YindaoTransform.transform.Find("yindaojizhong").gameObject;	
		TeachJizhong.SetActive (false);
 

		Teachdaoju1 = YindaoTransform.transform.Find("yindaotools01").gameObject;	
		UIEventListener.Get(Teachdaoju1).onClick = DoTeachItem;	
		Teachdaoju1.SetActive (false);

		Teachdaoju2 = YindaoTransform.transform.Find("yindaotools02").gameObject;
		UIEventListener.Get(Teachdaoju2).onClick = DoTeachItem;	
		Teachdaoju2.SetActive (false);

		


		Teachdaoju3 = YindaoTransform.transform.Find("yindaotools03").gameObject;
		UIEventListener.Get(Teachdaoju3).onClick = DoTeachItem;	
		Teachdaoju3.SetActive (false);

		Teachdaoju4 = YindaoTransform.transform.Find("yindaotools04").gameObject;
		UIEventListener.Get(Teachdaoju4).onClick = DoTeachItem;	
		Teachdaoju4.SetActive (false);

		Teachdaoju5 = YindaoTransform.transform.Find("yindaotools05").gameObject;
		UIEventListener.Get(Teachdaoju5).onClick = DoTeachItem;	
		Teachdaoju5.SetActive (false);



		Teachyindaobushu = YindaoTransform.transform.Find("yindaobushu").gameObject;
		UIEventListener.Get(Teachyindaobushu).onClick = CloseTeach;	
		Teachyindaobushu.SetActive (false);

		Teachyindaomubiao = YindaoTransform.transform.Find("yindaomubiao").gameObject;
		UIEventListener.Get(Teachyindaomubiao).onClick = CloseTeach;	
		Teachyindaomubiao.SetActive (false);

		Teachjineng = YindaoTransform.transform.Find("yindaojineng").gameObject; 
		UIEventListener.Get(Teachjineng).onClick = DoTeachItem;	

		// Copies the sprite name of the player's own skill icon onto the skill tutorial. The guard
		// keeps GetChild within range when the constellation index exceeds the skill button's
		// children.
		if(BtSkill.transform.childCount > Player.Instance.m_constellation)
		{
			Teachjineng.transform.Find("xingzuo/Sprite").GetComponent<UISprite>().spriteName
 			 = BtSkill.transform.GetChild(Player.Instance.m_constellation).Find ("Sprite").GetComponent<UISprite>().spriteName;
		}

		Teachjineng.SetActive (false);

 
		Teach22list  =YindaoTransform.transform.Find("yindao22list").gameObject;	
		UIEventListener.Get(Teach22list).onClick = CloseTeach;	
		Teach22list.SetActive (false);

		Teach5xiaolist  =YindaoTransform.transform.Find("yindao5xiaolist").gameObject;	
		UIEventListener.Get(Teach5xiaolist).onClick = CloseTeach;	
		Teach5xiaolist.SetActive (false);

		TeachTxiaolist  =YindaoTransform.transform.Find("yindaoTxiaolist").gameObject;	
		UIEventListener.Get(TeachTxiaolist).onClick = CloseTeach;	
		TeachTxiaolist.SetActive (false);


		Teach4xiaolist =YindaoTransform.transform.Find("yindao4xiaolist").gameObject;	
		UIEventListener.Get(Teach4xiaolist).onClick = CloseTeach;	
		Teach4xiaolist.SetActive (false);	


		Sprite3xiaoheng =YindaoTransform.transform.Find("Sprite3xiaoheng").gameObject;	
		Sprite3xiaoheng.SetActive (false);	
		TeachThreeXiao =YindaoTransform.transform.Find("Sprite3xiao").gameObject;	
		TeachThreeXiao.SetActive (false);	
		TeachForeXiao  =YindaoTransform.transform.Find("Sprite4xiao").gameObject;	
		TeachForeXiao.SetActive (false);	


		TeachForeXiao2 =YindaoTransform.transform.Find("Sprite4xiao2").gameObject;	
		TeachForeXiao2.SetActive (false);	
		TeachFiveXiao  =YindaoTransform.transform.Find("Sprite5xiao").gameObject;	
		TeachFiveXiao.SetActive (false);	
		TeachFiveXiao2 =YindaoTransform.transform.Find("Sprite5xiao2").gameObject;
		TeachFiveXiao2.SetActive (false);	
		TeachTXiao  =YindaoTransform.transform.Find("SpriteTxing").gameObject;	
		TeachTXiao.SetActive (false);	
		TeachTXiao2  =YindaoTransform.transform.Find("SpriteTxing2").gameObject;	
		TeachTXiao2.SetActive (false);	

		TeachTeshu  =YindaoTransform.transform.Find("Spriteteshu").gameObject;	
		TeachTeshu.SetActive (false);
		TeachJelly  =YindaoTransform.transform.Find("SpriteJelly").gameObject;	
		TeachJelly.SetActive (false);

		TeachFinish =YindaoTransform.transform.Find("yindaofinish").gameObject;	
		// The label is fetched before TeachFinish is hidden on the next line.
		m_finishtext  =TeachFinish.transform.FindChild("finishtext").GetComponent<UILabel>();
		TeachFinish.SetActive (false);

		Teachbox =YindaoTransform.transform.Find("yindaobox").gameObject;	
		UIEventListener.Get(Teachbox).onClick = CloseTeach;	
		Teachbox.SetActive (false);

		Teachdiaoluo01 =YindaoTransform.transform.Find("yindaodiaoluo01").gameObject;	 
		Teachdiaoluo01.SetActive (false);
		Teachdiaoluo02 =YindaoTransform.transform.Find("yindaodiaoluo02").gameObject;
		Teachdiaoluo02.SetActive (false);
		Teachdiaoluo03 =YindaoTransform.transform.Find("yindaodiaoluo03").gameObject;	
		Teachdiaoluo03.SetActive (false);
        #endregion
		
		// Both tests read the same three values, and the second is the exact negation of the
		// first. So exactly one object is hidden: the skill counter (with NOaddEnergy set) below
		// level 10 outside activities while level 10 reports fewer than zero stars, and the lock
		// in every other case.
		if(LoadLevel < 10 && !IsActivity && DataBaseManager.Instance.GetLevelStars(10) < 0 )
		{
			GameObject.Find("xingzuocount").SetActive(false);
			NOaddEnergy = true;
		}
        if(IsActivity || LoadLevel >= 10 || DataBaseManager.Instance.GetLevelStars(10) >= 0)
        {
            GameObject.Find("xingzuolock").SetActive(false);
        }
        
		// Per-level motion constants assigned at every wake.
		brzinaPada = 13.2f;
		brzinaRokade = 6f;
		 
		// Each .audio shortcut returns the AudioSource on the named object; these sources are kept
		// for playback elsewhere in the class.
		soundEnter = GameObject.Find("soundEnter").audio;
		soundEnter1 = GameObject.Find ("soundEnter1").audio;
		 
		soundFight = GameObject.Find("soundHover").audio;
		soundFight2 = GameObject.Find("soundHover2").audio;

		soundBegin = GameObject.Find("musicBegin").audio;
		soundmapa = GameObject.Find("musicMapa").audio;
		
		soundLoadingOdlazi = GameObject.Find("soundLoadingOdlazi").audio;
		soundLoading = GameObject.Find("soundLoading").audio;
		
		soundConnect3Combo1 = GameObject.Find("soundConnect3Combo1True").audio;
		soundConnect3Combo1v2 = GameObject.Find("soundConnect3Combo1False").audio;
		soundConnect3Combo2 = GameObject.Find("soundConnect3Combo2").audio;
		soundConnect3Combo3 = GameObject.Find("soundConnect3Combo3").audio;
		soundConnect3Combo4 = GameObject.Find("soundConnect3Combo4").audio;
		soundConnect3Combo5 = GameObject.Find("soundConnect3Combo5").audio;
		soundDestroyBomb = GameObject.Find("soundDestroyBomb").audio;
		soundDestroyFrozen = GameObject.Find("soundDestroyFrozen").audio;
		soundDestroyInfected = GameObject.Find("soundDestroyInfected").audio;
		soundDestroyStone = GameObject.Find("soundDestroyStone").audio;
		soundDestroyStriped = GameObject.Find("soundDestroyStriped").audio;
		soundDestroySuper = GameObject.Find("soundDestroySuper").audio;
		soundExcellent = GameObject.Find("soundExcellent").audio;
		soundBombAndBomb = GameObject.Find("soundBombAndBomb").audio;
		soundBombAndSuper = GameObject.Find("soundBombAndSuper").audio;
		soundStripedAndBomb = GameObject.Find("soundStripedAndBomb").audio;
		soundStripedAndStriped = GameObject.Find("soundStripedAndStriped").audio;
		soundStripedAndSuper = GameObject.Find("soundStripedAndSuper").audio;
		soundSuperAndSuper = GameObject.Find("soundSuperAndSuper").audio;
		soundMakeBomb = GameObject.Find("soundMakeBomb").audio;
		soundMakeInfected = GameObject.Find("soundMakeInfected").audio;
		soundMakeStriped = GameObject.Find("soundMakeStriped").audio;
		soundMakeSuper = GameObject.Find("soundMakeSuper").audio;
		soundMarvellous = GameObject.Find("soundMarvellous").audio;
		soundReplaceWrong = GameObject.Find("soundReplaceWrong").audio;
		soundSweet = GameObject.Find("soundSweet").audio;
		soundTerrific = GameObject.Find("soundTerrific").audio;
		// Get the camera
		m_Camera = GameObject.Find ("Camera");

		// The camera's and CameraEffect's Animation components are cached for playing camera
		// animations.
		animaCamera = m_Camera.GetComponent<Animation> ();
		animaCameraEffect = GameObject.Find("CameraEffect").GetComponent<Animation>();
		tubiao_dianji = GameObject.Find("tubiao_dianji").particleSystem;
		tubiao_xuanzhong = GameObject.Find("tubiao_xuanzhong_02").particleSystem;



		// Per-level counters start from their configured values, and the stone-particle position
		// list starts empty.
		secondsSoFar = startSeconds;
		pozicijeZaKamenPartikle = new List<Vector3>();
		
		// Flips between the two music choices on each wake. 1 becomes 2, 2 becomes 1, and any
		// other value, including 0, becomes 1.
		if(whatMusic == 1) { whatMusic = 2; }
		else { whatMusic = 1; }
		movesSoFar = startMoves;
		score = 0;
		endOfGame = false;
		
		GameObject.Find("LevelInfo").GetComponent<TextMesh>().text = LoadLevel.ToString();
		// Records the current scene name in a static field on StartScreenScript.
		StartScreenScript.previousLevel = Application.loadedLevelName;
		

		
		// When arriving via the next-level flow, Intro2Wait is scheduled 0.5 seconds later and the
		// flag is consumed so the following Awake takes the other path. Otherwise the loading-exit
		// coroutine starts, but only if a LOADING object exists.
		if (NextLevel)
		{
			Invoke("Intro2Wait", 0.5f);
			NextLevel = false;
			waitForNext = true;
		}
		else if (GameObject.Find("LOADING") != null)
		{
			if(!NextLevel)
			StartCoroutine("LoadingAnimacijaIzlaz");
		}
		
		pauzaHolder = GameObject.Find("Interfejs Gameplay_pauza");

		GameObject mainCamera = GameObject.Find("Camera");

		comboSpriteRenderer = GameObject.Find("Sweet_0").GetComponent<SpriteRenderer>();
		comboAnimator = comboSpriteRenderer.transform.GetComponent<Animator>();


		// Caps rendering at 60 frames per second and disables multi-touch, so input is handled as
		// a single touch.
		Application.targetFrameRate = 60;
		bljesakBomba = GameObject.Find("zhadanbaozha").particleSystem;
		bljesakHorizontalna1 = GameObject.Find("4xiao_heng").particleSystem;
		bljesakVertikalna1 = GameObject.Find("4xiao_shu").particleSystem;
		Input.multiTouchEnabled = false;
		// Same Grid object as localHolder, cached here as a Transform.
		lopticeHolder = GameObject.Find("Grid").transform;
		timeSoFar = GameObject.Find("timeText").GetComponent<UILabel>();
		turnSoFar = GameObject.Find("turnText").GetComponent<UILabel>();
		scoreCapSoFar = scoreCapText.GetComponent<UILabel>();
		scoreSoFar = GameObject.Find("scoreText").GetComponent<UILabel>();
		// The plain score label stays hidden at level start.
		scoreSoFar.gameObject.SetActive(false);
		// Movement and chain-check flags start cleared, and potezDozvoljen starts false, so moves
		// are not accepted yet. overTable gets one zero-filled entry per column.
		brojLopticaKojeSeKrecu = new List<GemScript>();
		proveriRupe = false;
		proveriLance = false;
		proveriLanceSmall = false;
		potezDozvoljen = false;
		killBomb = false; 
		overTable = new int[brojKolona];

		// Music starts from here only when the global music setting is on.
		if(SoundManager.musicOn)
			MusicLooper();
		
		}
		








}
