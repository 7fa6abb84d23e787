/*
 * Runs the level-selection map scene. Awake finds dialogs, labels and guide overlays by name,
 * wires NGUI click handlers, and calls InitLevelState, which marks every level and event node from
 * the stored star and score data and places the `human` marker. Start scrolls the normal or
 * activity map to the relevant node, shows one map and hides the dialogs, and StartDoSomthing runs
 * once the loading mask ends to open tutorials or the pending next level. Clicking a node goes
 * through OnClickLevel (which sets numberOfLevel) and DoButtonMenu (which fills the entry panel
 * from the level table row), and DoButtonPlay charges for selected items and starts loading the
 * game scene. Static fields such as m_Activity, m_NewTeach and totalStars keep their values across
 * reloads of this scene, and Update keeps the background and visible world pages in step with the
 * scroll while the player drags.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LevelSelectionScript : MonoBehaviour 
{
	public GameObject Toolsbutton;
	public GameObject worldsHolder;
	public GameObject ActivityWorldHolder; // 活动世界
	public GameObject EveryActivity;
	/// <summary>
	/// Index of the normal-map world page in focus. Awake sets it from GetWorldForLevel(thisLevel);
	/// SetCurTypeWorld, SnapToWorldButton and OtkljucajSvetNow update it later.
	/// </summary>
	private int currentWorld = 0;
	/// <summary>
	/// Activity-map counterpart of currentWorld, written only by SetCurTypeWorld while m_Activity
	/// is true.
	/// </summary>
	private int currentActivityWorld = 0; //活动
	/// <summary>
	/// True while the activity map is shown. Because it is static it keeps its value across scene
	/// reloads, so Start's scroll branch still sees the mode from before the reload, and Start only
	/// recomputes it from InGameManager after scrolling. ChangeMode flips it.
	/// </summary>
	private static bool m_Activity = false;

	/// <summary>
	/// The "di" background object. MoveBackGround moves it at one fifth of the active panel's
	/// vertical scroll.
	/// </summary>
	private GameObject m_BackGround;
	private float m_WorldY;
	
	/// <summary>
	/// One slot per entry of DataBaseManager.WorldCount, filled from children named Down01, Down02
	/// and so on. A slot stays null when its child is missing, and every loop over it checks for
	/// null.
	/// </summary>
	private GameObject[] m_WorldDown;
	/// <summary>
	/// Same as m_WorldDown, but sized by ActivityWorldCount and looked up under
	/// ActivityWorldHolder.
	/// </summary>
	private GameObject[] m_ActivityDown;   // 活动世界按钮
	private UIScrollView m_Worldscroll;
	private UIScrollView m_ActivityWorldscroll; //活动背景
	/// <summary>
	/// Number of background tiles named Texture01..TextureNN that Awake looks up under
	/// m_BackGround.
	/// </summary>
	public int DiTextureCount;
	/// <summary>
	/// Background tiles. MoveBackGround keeps active only the tile under the view and its two
	/// neighbours.
	/// </summary>
	private GameObject[] DiTexture;
	
	private GameObject Enter_panel;
	private GameObject Enter_event;
	private GameObject Enter_level;
	private GameObject Enter_Normal;
	// 星星
	private GameObject enter_star01;
	private GameObject enter_star02;
	private GameObject enter_star03;
	private GameObject Obj_huli;  // 护栏
	private GameObject dlgLoading;
	/// <summary>
	/// Tween on the entry panel. DoButtonMenu plays it forward, and DoButtonCloseMenu plays it in
	/// reverse with CloseEnterMenu as the finish callback.
	/// </summary>
	public UITweener enterTweener;
	/// <summary>
	/// Lock prefab. InitLevelState clones it onto every locked level node and every locked event
	/// node.
	/// </summary>
	public GameObject m_onLock;
	
	/// <summary>
	/// Marker model. InitLevelState reparents it to the current level node at local z -50, and the
	/// NextLevel coroutine walks it between nodes.
	/// </summary>
	public GameObject human;

	public  DlgFriend dlgFriend;
	public  DlgMail dlgMail;
	public  DlgTopList dlgTopList;
	public  DlgTiliGoumai dlgTili;
	public  DlgBox dlgBox;
	public  DlgAward dlgAward;
	public  GameObject dlgHelptips;
	public  DlgShop dlgShop;
	public  DlgLuck dlgLuck;
	public  DlgSetting dlgSetting;
	public  DlgExchange dlgExchange;
	public  DlgStar dlgStar;
	public  GameObject dlgPrizeBox;
	private GameObject obj_award;
	
	public GameObject emo_tishi;
	public GameObject xue_tishi;
	private UILabel LabelTili;
	private UILabel LabelGem;
	private UILabel LabelTiliTime;
	private UILabel LabelGold;
	
	/// <summary>
	/// Reset to 0 by DoButtonMenu each time the entry panel opens.
	/// </summary>
	public int m_TempMoney = 0;
	/// <summary>
	/// Size of m_ItemTools and the number of slots read from the level table row. DoButtonMenu also
	/// reads slots 0, 1 and 2 by fixed index, so the array must hold at least three entries.
	/// </summary>
	public int TempItemToolsCount = 3; // 临时道具使用个数

	// 关卡信息
	private ItemTempTools[] m_ItemTools;	// 临时道具检查
	private GameObject m_shuoming;	// 说明介绍按钮
	/// <summary>
	/// 1-based number of the level the marker stands on, as set by InitLevelState. The tutorial
	/// checks in Awake, StartDoSomthing and DoButtonMenu compare it with fixed level numbers.
	/// </summary>
	public int LastLevel = 0; // 最近解锁的一个关卡
	/// <summary>
	/// Set by InitLevelState to the last step index whose score is above zero while the step before
	/// it has no score. It stays 0 when no step qualifies.
	/// </summary>
	public int LastStepLevel = 0; // 最近解锁的一个活动
	public GameObject dlgEnterMenu;
	
	/// <summary>
	/// World number whose unlock animation is running, or -1 when idle. OtkljucajZvezde advances it
	/// world by world, and several coroutines reset it to -1 when they finish.
	/// </summary>
	public int animiranjeOtkljucavanja = -1;

	private bool userScrolControl = true;
	/// <summary>
	/// Height of one world page in panel units. SnapToWorld snaps the panel's y to multiples of it.
	/// </summary>
	public float PageHeight = 1027f;
	private float leftEdge = 1f;
	private float rightEdge = -9f;
	public float pauzaIzmedjuLoadingaEnter = 0.04f;
	public float pauzaIzmedjuLoadingaExit = 0.04f;
	
	//星星初始化状态，用于其他场景显示
	public Sprite[] starsSprites;
	/// <summary>
	/// The three star sprites in the entry panel. DoButtonMenu turns them on according to the stars
	/// of the chosen level.
	/// </summary>
	private UISprite[] EnterMenuStars;
	/// <summary>
	/// Stars per level, indexed by level number minus one, with -1 meaning the level has no stored
	/// result. InitLevelState fills it.
	/// </summary>
	public int[] starsLevel;
	public Sprite[] tipoviIgara;
	
	/// <summary>
	/// Parallax layers. SnapToWorld lerps each ScrollObj to the snap target multiplied by that
	/// layer's ScrollBili.
	/// </summary>
	private MapScroll[] m_MapScroll;	// 地图滚动分量

	// 新手引导
	public static bool m_isFirst = false;
	/// <summary>
	/// Static tutorial code: -1 means none. The value 10 starts the activity guide, and any other
	/// non-negative value is read as a level number whose "Finish" animation StartDoSomthing plays.
	/// </summary>
	public static int m_NewTeach = -1;
	/// <summary>
	/// Filled by PauseTeach(true) with the overlays that were visible, and replayed by
	/// PauseTeach(false). A resume needs an earlier pause, or the list is still null.
	/// </summary>
	private List<GameObject> m_TeachPauseList = null; // 暂时记录教学开启状态，用于切换场景时暂停
	private GameObject m_YindaoActivity = null;	// activity引导
	private GameObject m_YindaoActivity01 = null;
	private GameObject m_YindaoActivity02 = null;
	private GameObject m_YindaoActivity03 = null;
	private GameObject m_YindaoFirst = null;	// 首次引导
	private GameObject m_YindaoQiandao = null;	// 签到引导
	private GameObject m_YindaoItem1 = null;	// 道具1引导
	private GameObject m_YindaoItem11 = null;
	private GameObject m_YindaoItem12 = null;
	private GameObject m_YindaoItem2 = null;	// 道具2引导
	private GameObject m_YindaoItem21 = null;
	private GameObject m_YindaoItem22 = null;
	private GameObject m_YindaoItem3 = null;	// 道具3引导
	private GameObject m_YindaoItem31 = null;
	private GameObject m_YindaoItem32 = null;
	private GameObject m_YindaoBack = null;
	/// <summary>
	/// Set by DoButtonMenu when an item tutorial opens. While it is true, DoButtonPlay grants the
	/// selected items without spending gold.
	/// </summary>
	public bool m_IsItemTeach = false; // 道具引导
	private UISprite m_ChangeMode = null;

	/// <summary>
	/// Level to focus on. Awake picks it and StartDoSomthing may replace it with
	/// InGameManager.NeedNextLevel.
	/// </summary>
	private int thisLevel = 0;
	/// <summary>
	/// Guide effects made for the current tutorial step. CloseTeachEffect destroys them all and
	/// clears the array.
	/// </summary>
	public GameObject[] yindao_effect; // 教学引导特效

	public UnityEngine.AnimationClip xingxing1;
	public UnityEngine.AnimationClip xingxing2;

	//zvuk
	public AudioSource soundmapa;
	public AudioSource soundBegin;
	public AudioSource soundFight;
	public AudioSource soundFight2;
	public AudioSource soundEnter;
	public AudioSource soundEnter1;

	public static bool aktivanNastavi;
	public static bool onPauseExit;
	/// <summary>
	/// Sum of all earned stars from the last InitLevelState run. It is static, so the next run can
	/// tell whether the total changed and a player sync is needed. OtkljucajZvezde compares it with
	/// the world thresholds.
	/// </summary>
	public static uint totalStars;
	/// <summary>
	/// World number read by OtkljucajZvezde to place worldsHolder and to set numberOfWorld.
	/// </summary>
	public static int loadSvetUcitavanje = -1;
	public static int LoadWorld = 1;
	public static int startStars = -1;

	private Animator anim;
	/// <summary>
	/// Set in Awake to Screen.height / (orthographicSize * 1.5). With a 720-pixel screen and size 1
	/// the result is 480.
	/// </summary>
	private float aspectRatio;
	/// <summary>
	/// Cleared by AnimateButton in mode 3.
	/// </summary>
	private GameObject clickedOn;
	private bool Dozvoljeno2;
	private bool Dozvoljeno3;
	private bool Dozvoljeno4;
	private bool Dozvoljeno5;
	private bool Dozvoljeno6;
	private bool Dozvoljeno7;
	private float forceY;
	private Rigidbody glavaZaAnimiranje;
	private bool inAppOut;
	private bool infoOZivotima;
	private bool InsideWorld;
	public GameObject introUno;
	private bool isClicked;
	private bool kupovinaSrca;
	private GameObject leteciTanjir;
	private GameObject levelInformationHolder;
	private bool LoadingActive;
	public GameObject loadingStuff;
	public GameObject MapaSvetovi_1;
	public GameObject MapaSvetovi_2;
	public GameObject MapaSvetovi_3;
	public GameObject MapaSvetovi_4;
	public GameObject MapaSvetovi_5;
	public GameObject MapaSvetovi_6;
	public GameObject MapaSvetovi_7;
	public GameObject panel;
	private bool moveWithForce;
	private bool nastavi1;
	private bool nastavi2;
	private GameObject NivoiHolder;
	public Sprite notSelectedIndicator;
	public Sprite selectedIndicator;
	private string oldPrev;
	private float previousX;
	/// <summary>
	/// Scale a button had before AnimateButton shrank it. Modes 2 and 3 put back the last value
	/// saved, so it tracks only one pressed button at a time.
	/// </summary>
	private Vector3 scaleSave;
	private GameObject selectedWorld;
	private bool skipDeactive2;
	private bool skipDeactive3;
	private bool skipDeactive4;
	private bool skipDeactive5;
	private bool skipDeactive6;
	private bool skipDeactive7;
	private GameObject SpaceHolder;
	private float startX;
	private bool sveDozvoljeno;
	public int totalStars1;
	public int totalStars2;
	public int totalStars3;
	public int totalStars4;
	public int totalStars5;
	public int totalStars6;
	public int totalStars7;
	/// <summary>
	/// Queue of world numbers still waiting for their unlock animation. The head entry is the one
	/// playing.
	/// </summary>
	private List<int> toUnlock;
	
	/// <summary>
	/// Press feedback keyed by Onoff: 1 saves the current scale and shrinks the button to 80% (97%
	/// for objects whose name contains "Mapa Sv"), 2 restores the saved scale, and 3 restores it
	/// and also clears clickedOn. A scale of 1 becomes 0.8 on press. Objects named "Ivice za
	/// Windows" are left unchanged, and other Onoff values do nothing.
	/// </summary>
	private void AnimateButton(GameObject btn, int Onoff)
	{
		if(btn.name != "Ivice za Windows")
		{
			float scale = 0.8f;
			if(btn.name.Contains("Mapa Sv"))
			{
				scale = 0.97f;
			}
			if(Onoff == 1)
			{
				scaleSave = btn.transform.localScale;
				btn.transform.localScale = scaleSave * scale;
			}
			else if(Onoff == 2)
			{
				btn.transform.localScale = scaleSave;
			}
			else if(Onoff == 3)
			{
				btn.transform.localScale = scaleSave;
				clickedOn = null;
			}
		}
	}
	
	/// <summary>
	/// Applies the result of a purchase identified by `what`. The two `if` blocks and the coin
	/// switch are independent, so an identifier only takes effect where it matches, and an unknown
	/// one changes nothing.
	/// </summary>
	private void AnimInApp(string what)
	{
		if(what == "RemoveAds")
		{
			PlayerPrefs.SetInt("RemoveAds", 1);
			PlayerPrefs.Save();
			GameObject.Find("smallBack2").SetActive(false);
			GameObject.Find("ButtonRestore").SetActive(false);
		}
		if(what == "Levels")
		{
			PlayerPrefs.SetInt("Unlocked", 1);
			// Writes 3 into the "Unlocked" key of worlds 7 down to 2.
			for(int i = 7; i >= 2; i--)
			{
				PlayerPrefs.SetInt("world" + i + "Unlocked", 3);
			}
			// Sets star1 to 0 only when the key is missing, so existing progress for a world is
			// kept.
			for(int i = 2; i <= 7; i++)
			{
				if(!PlayerPrefs.HasKey("world" + i + "star1"))
				{
					PlayerPrefs.SetInt("world" + i + "star1", 0);
					PlayerPrefs.Save();
				}
			}
			sveDozvoljeno = true;
			PlayerPrefs.SetInt("Unlocked", 1);
			PlayerPrefs.Save();
			
			// Hides the parent of every unlock object the scene still has and skips names that are
			// not found.
			string[] unlockNames = {"UnlockLevels2", "UnlockLevels", "UnlockLevels3", "UnlockLevels4", "UnlockLevels5", "UnlockLevels6", "UnlockLevels7"};
			for(int i = 0; i < unlockNames.Length; i++)
			{
				GameObject unlock = GameObject.Find(unlockNames[i]);
				if(unlock != null)
				{
					unlock.transform.parent.gameObject.SetActive(false);
				}
			}
			GameObject.Find("funnyText").renderer.enabled = true;
			for(int i = 3; i <= 7; i++)
			{
				GameObject.Find("Mapa Svetovi_" + i).transform.GetChild(0).localScale = Vector3.one;
			}
		}
		
		// Coin packs credit 600, 1800 or 4200 coins without a server call. Several store
		// identifiers map to each amount, and they differ only in how many coin particles are
		// emitted (5, 10 or 20).
		switch(what)
		{
			case "SweetsMania.Small":
			case "small":
			case "sweets.small":
			case "Small600Coins":
			case "SamsungSmall":
				GameObject.Find("coins partikli").particleSystem.Emit(5);
				CoinManager.AddCoinsNoServer(600);
				break;
			case "SweetsMania.Medium":
				GameObject.Find("coins partikli").particleSystem.Emit(5);
				CoinManager.AddCoinsNoServer(1800);
				break;
			case "medium":
			case "Medium1800Coins":
			case "sweets.medium":
			case "SamsungMedium":
				GameObject.Find("coins partikli").particleSystem.Emit(10);
				CoinManager.AddCoinsNoServer(1800);
				break;
			case "SweetsMania.Large":
				GameObject.Find("coins partikli").particleSystem.Emit(5);
				CoinManager.AddCoinsNoServer(4200);
				break;
			case "large":
			case "Large4200Coins":
			case "sweets.large":
			case "SamsungLarge":
				GameObject.Find("coins partikli").particleSystem.Emit(20);
				CoinManager.AddCoinsNoServer(4200);
				break;
		}
	}
	
	// 初始化关卡状态：星星、锁、当前位置
	private void InitLevelState()
	{
		// Rebuilds starsLevel with one entry per level. GetLevelStars returns -1 for a level with
		// no result, and that value is stored unchanged.
		starsLevel = new int[elSingleton<DataBaseManager>.Instance.LevelCount];
		LastLevel = 0;
		LastStepLevel = 0;
		uint allStars = 0;
		
		// The two daily-ticket hints and their parents' animations are turned off when tickets 1
		// and 2 have run out.
		if(elSingleton<Player>.Instance.GetEveryDayTicket(1) <= 0)
		{
			emo_tishi.SetActive(false);
			emo_tishi.transform.parent.animation.enabled = false;
		}
		if(elSingleton<Player>.Instance.GetEveryDayTicket(2) <= 0)
		{
			xue_tishi.SetActive(false);
			xue_tishi.transform.parent.animation.enabled = false;
		}
		
		// Only levels with a result count towards the total. For example, stars [3, 2, -1, -1]
		// give allStars = 5.
		for(int i = 0; i < elSingleton<DataBaseManager>.Instance.LevelCount; i++)
		{
			if(elSingleton<DataBaseManager>.Instance.GetLevelStars(i + 1) != -1)
			{
				starsLevel[i] = elSingleton<DataBaseManager>.Instance.GetLevelStars(i + 1);
				allStars += (uint)starsLevel[i];
			}
			else
			{
				starsLevel[i] = -1;
			}
		}
		
		// A player-data sync is sent only when the network is reachable and the total differs from
		// the previous run. On the first run totalStars starts at 0, so any earned star triggers
		// it.
		uint oldStars = totalStars;
		totalStars = allStars;
		if(elSingleton<elNetManager>.Instance.IsReachable() && oldStars != allStars)
		{
			elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Player(string.Empty);
		}
		
		// Scans from index 1. The last index whose score is above zero, with no score at the index
		// before it, wins. For scores [0, 5, 0, ...], LastStepLevel becomes 1.
		for(int i = 1; i < elSingleton<DataBaseManager>.Instance.ActivityCount.Length; i++)
		{
			if(elSingleton<DataBaseManager>.Instance.GetStepLevelScore(i) > 0 && elSingleton<DataBaseManager>.Instance.GetStepLevelScore(i - 1) <= 0)
			{
				LastStepLevel = i;
			}
		}
		
		// 普通关卡
		for(int i = 0; i < elSingleton<DataBaseManager>.Instance.LevelCount; i++)
		{
			// Node names are "nivo" plus the level number padded to two digits, for example
			// nivo07. Levels without a node in the scene are skipped.
			string later = "nivo" + (i + 1).ToString("00");
			GameObject nivo = GameObject.Find(later);
			if(!nivo)
			{
				continue;
			}
			// Star children Show01..Show03 are shown up to the stored star count, so a 2-star
			// level shows Show01 and Show02.
			for(int j = 0; j < 3; j++)
			{
				Transform star = nivo.transform.FindChild("Show0" + (j + 1));
				if(starsLevel[i] >= j + 1)
				{
					star.GetComponent<UISprite>().enabled = true;
				}
				else
				{
					star.GetComponent<UISprite>().enabled = false;
				}
			}
			
			UISprite nivoSprite = nivo.GetComponent<UISprite>();
			// A next level is pending but has no result yet. The marker stays on the last played
			// node before the first unplayed one, and LastLevel becomes that unplayed level's
			// number: with stars [2, -1], the marker stays on nivo01 and LastLevel is 2. The walk
			// forward is left to the NextLevel coroutine.
			if(InGameManager.NeedNextLevel != 0 && starsLevel[InGameManager.NeedNextLevel - 1] == -1)
			{
				if(human && starsLevel[i] != -1 && i < elSingleton<DataBaseManager>.Instance.LevelCount - 1 && starsLevel[i + 1] == -1)
				{
					human.transform.parent = nivo.transform;
					human.transform.localPosition = new Vector3(0, 0, -50);
					LastLevel = i + 2;
				}
				else if(starsLevel[i] == -1 && i > 0 && starsLevel[i - 1] != -1)
				{
					// The first unplayed node is still marked "b2" while the marker waits on the
					// node before it.
					nivoSprite.spriteName = "b2";
				}
			}
			else if((human && ((i > 0 && starsLevel[i] == -1 && starsLevel[i - 1] != -1) || (i == 0 && starsLevel[i] == -1)))
				|| (i == elSingleton<DataBaseManager>.Instance.LevelCount - 1 && starsLevel[i] != -1))
			{
				nivoSprite.spriteName = "b2";
				human.transform.parent = nivo.transform;
				human.transform.localPosition = new Vector3(0, 0, -50);
				LastLevel = i + 1;
			}
			
			// A node is locked when both it and the level before it have no result. Node 1 is
			// never locked because the check needs i > 0.
			if(i > 0 && starsLevel[i] == -1 && starsLevel[i - 1] == -1 && m_onLock)
			{
				nivoSprite.spriteName = "b3";
				GameObject onLock = Instantiate(m_onLock) as GameObject;
				onLock.transform.parent = nivo.transform;
				onLock.name = "onLock";
				onLock.transform.localScale = Vector3.one;
				onLock.transform.localPosition = new Vector3(0, 0, 0);
			}
			
			Transform background = nivo.transform.Find("Background");
			if(background)
			{
				background.gameObject.SetActive(false);
			}
			Transform finish = nivo.transform.Find("Finish");
			if(finish)
			{
				finish.gameObject.SetActive(false);
			}
			
			// Any node with at least one star is set to "b1", which overrides the "b2" set above.
			if(nivoSprite && starsLevel[i] >= 1)
			{
				nivoSprite.spriteName = "b1";
			}
			// Road sprite names use the 0-based index, padded for indices up to 9. So nivo04 (i =
			// 3) uses "03a" and "03b", and i = 12 uses "12a".
			string roadA;
			string roadB;
			if(i <= 9)
			{
				roadA = "0" + i + "a";
				roadB = "0" + i + "b";
			}
			else
			{
				roadA = i + "a";
				roadB = i + "b";
			}
			// Roads are looked up in the node's grandparent. The pair is shown unless the node
			// ended up locked ("b3").
			Transform roadSpriteA = nivo.transform.parent.parent.Find("road/Foreground/" + roadA);
			Transform roadSpriteB = nivo.transform.parent.parent.Find("road/Foreground/" + roadB);
			if(roadSpriteA && roadSpriteB)
			{
				if(nivoSprite.spriteName == "b3")
				{
					roadSpriteA.GetComponent<UISprite>().enabled = false;
					roadSpriteB.GetComponent<UISprite>().enabled = false;
				}
				else
				{
					roadSpriteA.GetComponent<UISprite>().enabled = true;
					roadSpriteB.GetComponent<UISprite>().enabled = true;
				}
			}
		}
		
		// 活动关卡
		for(int i = 0; i < elSingleton<DataBaseManager>.Instance.ActivityCount.Length; i++)
		{
			// Event nodes use the same two-digit naming, for example event03, and missing ones are
			// skipped.
			string later = "event" + (i + 1).ToString("00");
			GameObject eventObj = GameObject.Find(later);
			if(!eventObj)
			{
				continue;
			}
			UISprite eventSprite = eventObj.GetComponent<UISprite>();
			// Every event node needs a "Background" child, which is always hidden here.
			UISprite eventBackground = eventObj.transform.Find("Background").GetComponent<UISprite>();
			eventBackground.enabled = false;
			
			// ActivityCount[i] holds the 1-based normal level that unlocks this event. With a
			// value of 11, starsLevel[10] must not be -1, meaning level 11 has been played. An
			// index outside starsLevel never locks the event.
			int needLevel = elSingleton<DataBaseManager>.Instance.ActivityCount[i] - 1;
			// An event with a score above zero gets the cleared sprite, and otherwise the current
			// sprite. The lock check below can still replace either one.
			if(elSingleton<DataBaseManager>.Instance.GetStepLevelScore(i + 1) > 0 && eventBackground)
			{
				eventSprite.spriteName = "11_tongguan";
			}
			else
			{
				eventSprite.spriteName = "11_dangqian";
			}
			if(needLevel >= 0 && needLevel < starsLevel.Length && starsLevel[needLevel] == -1)
			{
				GameObject onLock = Instantiate(m_onLock) as GameObject;
				onLock.transform.parent = eventObj.transform;
				onLock.name = "onLock";
				onLock.transform.localScale = Vector3.one;
				onLock.transform.localPosition = new Vector3(0, 0, 0);
				eventSprite.spriteName = "11_weikaiqi";
			}
			
			string roadA;
			string roadB;
			if(i <= 9)
			{
				roadA = "0" + i + "a";
				roadB = "0" + i + "b";
			}
			else
			{
				roadA = i + "a";
				roadB = i + "b";
			}
			// Road pairs for events follow the same naming as level roads and are hidden only for
			// locked events.
			Transform roadSpriteA = eventObj.transform.parent.parent.Find("road/Foreground/" + roadA);
			Transform roadSpriteB = eventObj.transform.parent.parent.Find("road/Foreground/" + roadB);
			if(roadSpriteA && roadSpriteB)
			{
				if(eventSprite.spriteName == "11_weikaiqi")
				{
					roadSpriteA.GetComponent<UISprite>().enabled = false;
					roadSpriteB.GetComponent<UISprite>().enabled = false;
				}
				else
				{
					roadSpriteA.GetComponent<UISprite>().enabled = true;
					roadSpriteB.GetComponent<UISprite>().enabled = true;
				}
			}
		}
	}
	
	public ItemTempTools GetItemTools(int idx)
	{
		return m_ItemTools[idx];
	}
	
	public void SetItemToolsSelect(int idx, bool selec)
	{
		m_ItemTools[idx].SetSelect(selec);
	}
	
	// Use this for initialization
	void Awake ()
	{
		GameObject UIRoot = GameObject.Find("UI Root").gameObject;
		// The shared data prefab is created only when no object named "DataPrefeb" exists.
		// DontDestroyOnLoad keeps it alive across scenes, so reloading this scene does not create
		// a second copy.
		if(GameObject.Find("DataPrefeb") == false)
		{
			GameObject data = (GameObject)Resources.Load("UIPrefab/DataPrefab");
			GameObject dataRoot = Instantiate(data, Vector3.zero, Quaternion.identity) as GameObject;
			dataRoot.name = "DataPrefeb";
			DontDestroyOnLoad(dataRoot);
        }

		soundmapa = GameObject.Find("musicMapa").audio;
		soundBegin = GameObject.Find("musicBegin").audio;
		soundFight = GameObject.Find("soundHover").audio;
		soundFight2 = GameObject.Find("soundHover2").audio;
		soundEnter = GameObject.Find("soundEnter").audio;
		soundEnter1 = GameObject.Find("soundEnter1").audio;
		
		dlgShop = GameObject.Find("dlgShop").GetComponent<DlgShop>();
		dlgTili = GameObject.Find("dlgTiligoumai").GetComponent<DlgTiliGoumai>();
		dlgBox = GameObject.Find("dlgBox").GetComponent<DlgBox>();
		dlgFriend = GameObject.Find("dlgFriend").GetComponent<DlgFriend>();
		dlgMail = GameObject.Find("dlgMail").GetComponent<DlgMail>();
		dlgTopList = GameObject.Find("dlgTopList").GetComponent<DlgTopList>();
		dlgAward = GameObject.Find("dlgAward").GetComponent<DlgAward>();
		dlgHelptips = GameObject.Find("dlgHelptips");
		dlgLuck = GameObject.Find("dlgLuck").GetComponent<DlgLuck>();
		dlgSetting = GameObject.Find("dlgSetting").GetComponent<DlgSetting>();
		dlgExchange = GameObject.Find("dlgExchange").GetComponent<DlgExchange>();
		dlgStar = GameObject.Find("dlgStar").GetComponent<DlgStar>();
		human = GameObject.Find("model_jixiangwu02");
		emo_tishi = GameObject.Find("emo_tishi");
		xue_tishi = GameObject.Find("xue_tishi");
		InitLevelState();

		// 关卡信息初始化
		Enter_panel = dlgEnterMenu.transform.Find("panel").gameObject;
		Enter_event = dlgEnterMenu.transform.Find("panel/all/GameObject/background/event").gameObject;
		Enter_level = dlgEnterMenu.transform.Find("panel/all/spriteinfo/Level").gameObject;
		Enter_Normal = dlgEnterMenu.transform.Find("panel/all/GameObject/background/normaol").gameObject;

		enter_star01 = dlgEnterMenu.transform.Find("panel/all/star01").gameObject;
		enter_star02 = dlgEnterMenu.transform.Find("panel/all/star02").gameObject;
		enter_star03 = dlgEnterMenu.transform.Find("panel/all/star03").gameObject;
		
		Obj_huli = dlgEnterMenu.transform.Find("panel/all/GameObject/obj_huli").gameObject;

		obj_award = dlgAward.transform.Find("Panel/obj_award").gameObject;

		enterTweener = dlgEnterMenu.transform.Find("panel/all").GetComponent<UITweener>();
		dlgLoading  = GameObject.Find("dlgLoading");
		
		// 临时道具初始化
		m_ItemTools = new ItemTempTools[TempItemToolsCount];
		for(int i = 0; i < TempItemToolsCount; ++i)
			m_ItemTools[i].Init(dlgEnterMenu.transform.Find("panel/all/item0" + (i + 1)).gameObject);
		m_shuoming = dlgEnterMenu.transform.Find("panel/all/spriteinfo/Button-shuoming2").gameObject;
		
		// 活动进度按钮
		GameObject dlgGuanKaEnter = GameObject.Find("dlgGuanKaEnter");
		Toolsbutton =dlgGuanKaEnter.transform.Find("GameObject/Bottom").gameObject;
		Toolsbutton.animation.Stop();
		
		//选关卡世界页面初始化
		worldsHolder = dlgGuanKaEnter.transform.Find("panel").gameObject;
		ActivityWorldHolder = dlgGuanKaEnter.transform.Find("ActiviPanel").gameObject;
		EveryActivity = GameObject.Find("eventList");
		// 加载该界面需要的背景
		m_BackGround = dlgGuanKaEnter.transform.Find("di").gameObject;
	
		m_Worldscroll = worldsHolder.transform.GetComponent<UIScrollView>();
		m_ActivityWorldscroll = ActivityWorldHolder.transform.GetComponent<UIScrollView>();
		
		// World pages are matched by 1-based names (Down01 for index 0), in both the normal panel
		// and the activity panel.
		m_WorldDown = new GameObject[elSingleton<DataBaseManager>.Instance.WorldCount.Length];
		for(int i = 0; i < m_WorldDown.Length;i++){
			var name = "Down" +(i + 1).ToString("00");
			var obj = worldsHolder.transform.Find(name);
			if(obj)m_WorldDown[i] = obj.gameObject;
		}

		m_ActivityDown = new GameObject[elSingleton<DataBaseManager>.Instance.ActivityWorldCount.Length];
		for(int i = 0; i < m_ActivityDown.Length;i++){
			var name = "Down" +(i + 1).ToString("00");
			var obj = ActivityWorldHolder.transform.Find(name);
			if(obj)m_ActivityDown[i] = obj.gameObject;
		}
		
		DiTexture = new GameObject[DiTextureCount];
		for(int i = 0; i < DiTextureCount; i++){
			var name = "Texture" + (i+1).ToString("00");
			var obj = m_BackGround.transform.Find(name);
			if(obj)DiTexture[i] = obj.gameObject;
		}
		
		// Reset on every entry to this scene.
		onPauseExit = false;
		GameObject Top = dlgGuanKaEnter.transform.Find("GameObject/Top").gameObject;	
		// 加载该界面的Top层 安卓机杀死进程曾出现无数据报错
		// param:money
		GameObject buttonMoney = Top.transform.Find("Baoshi/ButtonBaoshi").gameObject;
		if(buttonMoney)
		{
			LabelGem = buttonMoney.transform.Find("Label").GetComponent<UILabel>();
			UIEventListener.Get(buttonMoney).onClick = DoButtonMoney;
		}
		//param:commom money
		buttonMoney = Top.transform.Find("Money/ButtonMoney").gameObject;
		if(buttonMoney)
		{
			LabelGold = buttonMoney.transform.Find("Label").GetComponent<UILabel>();
			UIEventListener.Get(buttonMoney).onClick = DoButtonShop;
		}
		
		//param:tili
		buttonMoney = Top.transform.Find("Tili").gameObject;
		if(buttonMoney)
		{
			LabelTili  = buttonMoney.transform.Find("ButtonTili/Labeltili").GetComponent<UILabel>();
			UIEventListener.Get(buttonMoney.transform.Find("ButtonTili").gameObject).onClick = DoButtonTili;
			LabelTiliTime = buttonMoney.transform.Find("ButtonTili/Labeltime").GetComponent<UILabel>();
		}
		
		//param:luck
		buttonMoney = Top.transform.Find("Buttonluck").gameObject;
		if(buttonMoney)
		{
			UIEventListener.Get(buttonMoney).onClick = DoButtonLuck;
		}
				
		UIEventListener.Get(Top.transform.Find("ButtonClose").gameObject).onClick = DoButtonGuankaClose;
		
		// The labels are filled right away, and the time label starts with the full-stamina text.
		UpdateGem();
		UpdateMoney();
		UpdateTili();
		UpdateTiliTime(LanguageManager.fullHpText);
		
		GameObject mainCamera = GameObject.Find("UI Root");
		Camera realCamera = mainCamera.transform.Find("Camera").camera;
		
		aspectRatio = Screen.height / (realCamera.orthographicSize*1.5f);
		
		aktivanNastavi = false;		
		
		InGameManager.levelInRow = 0; // default
		
		StartScreenScript.stopJede = false;
		
		// The previous scene name is kept in oldPrev, and the shared value is replaced with this
		// scene's name.
		oldPrev = StartScreenScript.previousLevel;
		StartScreenScript.previousLevel = Application.loadedLevelName;
		
		// 常规按钮 back select
		GameObject ButtonBack = GameObject.Find("ButtonBack");
		if(ButtonBack)
		{ 
			m_ChangeMode = ButtonBack.transform.Find("Background").GetComponent<UISprite>();
			UIEventListener.Get(ButtonBack).onClick = DoButtonChangeMode;
		}
		GameObject ButtonAward = GameObject.Find("ButtonAward");
		if(ButtonAward){
			UIEventListener.Get(ButtonAward).onClick = DoButtonShowAward;
		}
		GameObject ButtonMail = GameObject.Find("ButtonMail");
		if(ButtonMail){
			UIEventListener.Get(ButtonMail).onClick = DoButtonShowMail;
		}
		GameObject ButtonTop = GameObject.Find("ButtonTop");
		if(ButtonTop){
			UIEventListener.Get(ButtonTop).onClick = DoButtonShowFriend;
		}
		GameObject ButtonShop = GameObject.Find("ButtonShop");
		if(ButtonShop){
			UIEventListener.Get(ButtonShop).onClick = DoButtonShop;
		}
		GameObject ButtonSet = GameObject.Find("ButtonSet");
		if(ButtonSet){
			UIEventListener.Get(ButtonSet).onClick = ShowSetting;
		}
		GameObject ButtonExchange = GameObject.Find("ButtonExchange");
		if(ButtonExchange){
			UIEventListener.Get(ButtonExchange).onClick = ShowExchange;
		}
		GameObject ButtonStar = GameObject.Find("ButtonStar");
		if(ButtonStar){
			UIEventListener.Get(ButtonStar).onClick = ShowStart;
		}
		
		// enter界面按钮 close、start、goodlink
		GameObject ButtonMenuClose =dlgEnterMenu.transform.Find("panel/all/ButtonClose").gameObject;
		UIEventListener.Get(ButtonMenuClose).onClick = DoButtonCloseMenu;
		GameObject ButtonMenuPlay =dlgEnterMenu.transform.Find("panel/all/GameObject/ButtonStart").gameObject;
		UIEventListener.Get(ButtonMenuPlay).onClick = DoButtonPlay;
		GameObject ButtonItemMenu =dlgEnterMenu.transform.Find("panel/all/spriteinfo/Button-shuoming2").gameObject;
		UIEventListener.Get(ButtonItemMenu).onClick = DoButtonitemMenu;
		// The three entry-panel star sprites. A missing child leaves its slot null.
		EnterMenuStars = new UISprite[3];
		string starname;
		for(int i = 0; i < 3; i++){
			starname = "panel/all/star0" +(i+1)+"/sprite_stra02";
			var sp = dlgEnterMenu.transform.FindChild(starname);
			if(sp){
				EnterMenuStars[i] = sp.GetComponent<UISprite>();
			}
		}
		
		// 关卡功能引导
		GameObject guanqiaguide = dlgGuanKaEnter.transform.Find("dlgYinDao").gameObject;
		m_YindaoActivity = guanqiaguide.transform.Find("huodong").gameObject;
		UIEventListener.Get(m_YindaoActivity.transform.Find("Spriteitem").gameObject).onClick = TeachActivity; 
		m_YindaoActivity.SetActive(false);
		m_YindaoActivity01 = guanqiaguide.transform.Find("huodong01").gameObject;
		UIEventListener.Get(m_YindaoActivity01.transform.Find("huodongtem01").gameObject).onClick = TeachActivity; 
		m_YindaoActivity01.SetActive(false);
		m_YindaoActivity02 = guanqiaguide.transform.Find("huodong02").gameObject;
		UIEventListener.Get(m_YindaoActivity02.transform.Find("Start01").gameObject).onClick = TeachActivity; 
		m_YindaoActivity02.SetActive(false);
		m_YindaoActivity03 = guanqiaguide.transform.Find("huodong03").gameObject;
		UIEventListener.Get(m_YindaoActivity03.transform.Find("Tonormal").gameObject).onClick = TeachActivity; 
		m_YindaoActivity03.SetActive(false);
		m_YindaoFirst = guanqiaguide.transform.Find("guanka").gameObject;
		UIEventListener.Get(m_YindaoFirst.transform.Find("newguaqia01").gameObject).onClick = TeachActivity; 
		m_YindaoFirst.SetActive(false);
		
		// 道具功能引导
		GameObject item = dlgEnterMenu.transform.Find("panel/all/dlgyindao").gameObject;
		m_YindaoItem1 = item.transform.Find("item0101").gameObject;
		UIEventListener.Get(m_YindaoItem1).onClick = TeachActivity;
		m_YindaoItem1.SetActive(false);
		m_YindaoItem11 = item.transform.Find("item0102").gameObject;
		UIEventListener.Get(m_YindaoItem11).onClick = TeachActivity;
		m_YindaoItem11.SetActive(false);
		m_YindaoItem12 = item.transform.Find("item0103").gameObject;
		UIEventListener.Get(m_YindaoItem12).onClick = TeachActivity;
		m_YindaoItem12.SetActive(false);
		
		m_YindaoItem2 = item.transform.Find("item0201").gameObject;
		UIEventListener.Get(m_YindaoItem2).onClick = TeachActivity;
		m_YindaoItem2.SetActive(false);
		m_YindaoItem21 = item.transform.Find("item0202").gameObject;
		UIEventListener.Get(m_YindaoItem21).onClick = TeachActivity;
		m_YindaoItem21.SetActive(false);
		m_YindaoItem22 = item.transform.Find("item0203").gameObject;
		UIEventListener.Get(m_YindaoItem22).onClick = TeachActivity;
		m_YindaoItem22.SetActive(false);
		
		m_YindaoItem3 = item.transform.Find("item0301").gameObject;
		UIEventListener.Get(m_YindaoItem3).onClick = TeachActivity;
		m_YindaoItem3.SetActive(false);
		m_YindaoItem31 = item.transform.Find("item0302").gameObject;
		UIEventListener.Get(m_YindaoItem31).onClick = TeachActivity;
		m_YindaoItem31.SetActive(false);
		m_YindaoItem32 = item.transform.Find("item0303").gameObject;
		UIEventListener.Get(m_YindaoItem32).onClick = TeachActivity;
		m_YindaoItem32.SetActive(false);
		
		m_YindaoBack = item.transform.Find("yindaoback").gameObject;
		m_YindaoBack.SetActive(false);
		
		// 新手引导时，点击开始关卡按钮直接进入下一关
		if(InGameManager.LoadLevel == 0 && !InGameManager.IsActivity)
		{ 
			thisLevel = LastLevel;
		}
		else
		{
			thisLevel = InGameManager.LoadLevel;
		}
		
		// Tutorial situations: the first level, the activity return guide at level 11, or tutorial
		// code 10 before any activity step has been cleared.
		bool isfirstlought = false;
		if(LastLevel == 1 )
		{
			isfirstlought = true;
		}
		
		if(LastLevel == 11 && LastStepLevel == 1 && m_Activity == true )
		{
			isfirstlought = true;
		}
		
		if(m_NewTeach >= 0 && m_NewTeach == 10 && LastStepLevel < 1)
		{
			isfirstlought = true;
		}
		
		// Outside these tutorials, a pending next level takes the focus.
		if(!isfirstlought && InGameManager.NeedNextLevel != 0)
		{
			thisLevel = InGameManager.NeedNextLevel;
		}
		
		// During a tutorial with a pending next level, the marker is put back on LastLevel's node,
		// which is marked "b2".
		if(isfirstlought && InGameManager.NeedNextLevel != 0)
		{
			string later = "nivo" + LastLevel.ToString("00");	// 搜索灰色的关卡
			GameObject oldLevel = GameObject.Find(later);
			if(oldLevel)
			{
				UISprite oldSprite = oldLevel.GetComponent<UISprite>();
				oldSprite.spriteName = "b2";
				human.transform.parent = oldLevel.transform;
				human.transform.localPosition = new Vector3(0, 0, -50);
			}
		}
		
		// The world page to show is the one containing the focus level.
		currentWorld = elSingleton<DataBaseManager>.Instance.GetWorldForLevel(thisLevel);
		// Requests the exchange list. When offline, it shows the no-network box instead.
		SendExchange(); // 获取兑换列表
		dlgStar.SetData();// 复活情况
	}
	
	void Start() 
	{		
		// Stops the other music and effects before the map music starts.
		if(soundBegin.isPlaying)
		{
			soundBegin.Stop();
		}
		if(soundFight.isPlaying || soundFight2.isPlaying)
		{ 
			soundFight.Stop(); 
			soundFight2.Stop();
		} 
		soundmapa.Play();
		// 新手引导和活动引导
		GameObject loadingout = dlgLoading.transform.Find("panel_loading_mask").gameObject;
		loadingout.GetComponent<dlgLoading>().DoLoadingStart();
		// StartDoSomthing is registered to run when the loading mask finishes, so tutorials and
		// the next-level flow start only after the loading screen is gone.
		loadingout.GetComponent<dlgLoading>().LoadOutEvent += StartDoSomthing;
		// Every-day flow: the normal panel is moved so the focus node sits where nivo04 sits. The
		// offset is -(page y + node y - nivo04 y). For example, a page at -2048, a node at 300 and
		// nivo04 at 100 give a move of +1848. The page comes from LastLevel's world, while the
		// node comes from thisLevel.
		if(InGameManager.IsEveryDay)
		{	// 在每日活动时直接滑动到显示有效关卡
			int lastcurWorld = elSingleton<DataBaseManager>.Instance.GetWorldForLevel(LastLevel);
			string _evelyNivo = "nivo" + thisLevel.ToString("00");
			GameObject _guankaSource = GameObject.Find(_evelyNivo);
			GameObject _guankaAim = GameObject.Find("nivo04"); // 保证下一世界的按钮显示
			m_Worldscroll.MoveRelative(new Vector3(0f, -(m_WorldDown[lastcurWorld].transform.localPosition.y + _guankaSource.transform.localPosition.y - _guankaAim.transform.localPosition.y), 0f));
			m_Worldscroll.UpdatePosition();
		}
		else if(m_Activity)
		{
			if(thisLevel > 2)
			{
				int _activitycurWorld = elSingleton<DataBaseManager>.Instance.GetActivityWorldForLevel(thisLevel);
				string _activityevelyNivo = "event" + thisLevel.ToString("00");
				GameObject _activityguankaSource = GameObject.Find(_activityevelyNivo);
				GameObject _activityguankaAim = GameObject.Find("event02"); // 保证下一世界的按钮显示
				m_ActivityWorldscroll.MoveRelative(new Vector3(0f, -(m_ActivityDown[_activitycurWorld].transform.localPosition.y + _activityguankaSource.transform.localPosition.y - _activityguankaAim.transform.localPosition.y), 0f));
				m_ActivityWorldscroll.UpdatePosition();
				
				int curWorld = elSingleton<DataBaseManager>.Instance.GetWorldForLevel(LastLevel);
				string evelyNivo = "nivo" + thisLevel.ToString("00");
				GameObject guankaSource = GameObject.Find(evelyNivo);
				GameObject guankaAim = GameObject.Find("nivo04"); // 保证下一世界的按钮显示
				m_Worldscroll.MoveRelative(new Vector3(0f, -(m_WorldDown[curWorld].transform.localPosition.y + guankaSource.transform.localPosition.y - guankaAim.transform.localPosition.y), 0f));
				m_Worldscroll.UpdatePosition();
			}
		}
		else if(thisLevel > 4)
		{	// 让选关世界停留在有新的关卡的背景上
			int curWorld = elSingleton<DataBaseManager>.Instance.GetWorldForLevel(thisLevel);
			string evelyNivo = "nivo" + thisLevel.ToString("00");
			GameObject guankaSource = GameObject.Find(evelyNivo);
			GameObject guankaAim = GameObject.Find("nivo04"); // 保证下一世界的按钮显示
			m_Worldscroll.MoveRelative(new Vector3(0f, -(m_WorldDown[curWorld].transform.localPosition.y + guankaSource.transform.localPosition.y - guankaAim.transform.localPosition.y), 0f));
			m_Worldscroll.UpdatePosition();
		}
		
		// The mode is recomputed from the flags set when the level was chosen. Every-day levels
		// set IsActivity but still show the normal map.
		m_Activity = InGameManager.IsActivity && !InGameManager.IsEveryDay;
		worldsHolder.SetActive(!m_Activity);
		ActivityWorldHolder.SetActive(m_Activity);
		EveryActivity.SetActive(!m_Activity);
		if(m_Activity)
		{
			m_ChangeMode.spriteName = "hud_fanhang";
		}
		else 
		{
			m_ChangeMode.spriteName = "hud_tanxian";
		}

		if(dlgShop)
		{
			dlgShop.gameObject.SetActive(false);
		}
		if(dlgTili)
		{
			dlgTili.gameObject.SetActive(false);
		}
		if(dlgFriend)
		{
			dlgFriend.gameObject.SetActive(false);
		}
		if(dlgMail)
		{
			dlgMail.gameObject.SetActive(false);
		}
		if(dlgEnterMenu)
		{
			dlgEnterMenu.SetActive(false);
		}
		if(dlgAward)
		{
			dlgAward.gameObject.SetActive(false);
		}
		if(dlgHelptips)
		{
			dlgHelptips.gameObject.SetActive(false);
		}
		if(dlgLuck)
		{
			dlgLuck.gameObject.SetActive(false);
		}

		// Brings the background tiles and the active world pages in line with the scroll positions
		// set above.
		MoveBackGround();
		UpdateWorldDown();

		// When offline, the login-reward request and the mail list request are skipped.
		if(!elSingleton<elNetManager>.Instance.IsReachable()) {
			return;
		}
		elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_LoginRewardSend(0, false);
		FenvoBex.Packet_Mail_List_CS packet = new FenvoBex.Packet_Mail_List_CS();
		packet.m_guid = elSingleton<Player>.Instance.GetGuid();
		elSingleton<elNetManager>.Instance.Send(packet.PacketToByte());
	}
	
	/// <summary>
	/// Runs once the loading mask finishes. istrue records whether a guide was shown, and only when
	/// none was does a pending next level open automatically.
	/// </summary>
	public void StartDoSomthing(object sender,EventArgs d)
	{
		bool istrue = true;
		if(LastLevel == 1)
		{
			m_YindaoFirst.SetActive(true);
			GameObject.Find("Labelguanka").GetComponent<UILabel>().text = LanguageManager.guideText44;
		}
		else if(LastLevel == 11 && LastStepLevel == 1 && m_Activity == true && m_NewTeach == 1)
		{
			m_YindaoActivity03.SetActive(true);
			GameObject.Find("Labelzi").GetComponent<UILabel>().text = LanguageManager.guideText43;
		}
		else
		{
			istrue = false;
		}
		
		// 教学
		if(m_NewTeach >= 0)
		{
			if(m_NewTeach == 10 && LastStepLevel < 1)
			{
				if(m_Activity)
				{
					DoTeachEvent(null,null);
				}
				else
				{
					m_YindaoActivity.SetActive(true);
					GameObject.Find("Labelzi").GetComponent<UILabel>().text = LanguageManager.guideText40;
				}
				istrue = true;
			}
			else if(!InGameManager.IsActivity)
			{
				string later = "nivo" + m_NewTeach.ToString("00");	// 搜索灰色的关卡
				GameObject _guanka = GameObject.Find(later).gameObject;
				if(_guanka)
				{
					_guanka.transform.Find("Finish").gameObject.SetActive(true);
		   			_guanka.transform.Find("Finish").GetComponent<MySpriteAnimation>().enabled = true;
				}
			}
		}
		
		// next level
		if(!istrue && InGameManager.NeedNextLevel != 0)
		{
			thisLevel = InGameManager.NeedNextLevel;
			InGameManager.NeedNextLevel = 0;
			string curNivo= "di/group/nivo" + thisLevel.ToString("00");	// 搜索灰色的关卡
			int curWorld = elSingleton<DataBaseManager>.Instance.GetWorldForLevel(thisLevel);
			GameObject curGuanGua = m_WorldDown[curWorld].transform.Find(curNivo).gameObject;
			OnClickLevel(curGuanGua);
			StartCoroutine(NextLevel());
		}

		// While the daily award dialog is open, the visible guides are hidden. A later
		// PauseTeach(false) shows them again.
		if(dlgAward.IsShow()){
			PauseTeach(true);	// 在每日奖励弹出的时候也要暂停引导
		}
	}

	/// <summary>
	/// Refreshes the gem label in the top bar, and the shop's copy too when the shop is open.
	/// UpdateMoney and UpdateTili follow the same pattern.
	/// </summary>
	public void UpdateGem()
	{
		if(LabelGem)
		{
			LabelGem.text = elSingleton<Player>.Instance.GetGem().ToString ();
		}
		if(dlgShop && dlgShop.IsShow()){
			dlgShop.UpdateGem();
		}
	}
	
	public void UpdateMoney()
	{
		if(LabelGold)
		{
			LabelGold.text = elSingleton<Player>.Instance.GetGold().ToString ();
		}
		if(dlgShop && dlgShop.IsShow()){
			dlgShop.UpdateMoney();
		}
	}
	
	public void UpdateTili()
	{
		if(LabelTili)
		{
			LabelTili.text = elSingleton<Player>.Instance.GetTili().ToString ();
			// At 5 or more stamina, the timer label shows the full-stamina text.
			if(elSingleton<Player>.Instance.GetTili() >= 5){
				UpdateTiliTime(LanguageManager.fullHpText);
			}
		}
		if(dlgShop && dlgShop.IsShow()){
			dlgShop.UpdateTili();
		}
	}
	
	/// <summary>
	/// Sends the stamina timer text to the top bar, and also to the stamina and shop dialogs when
	/// they are open.
	/// </summary>
	public void UpdateTiliTime(string tiliTime)
	{
		if(LabelTiliTime)
		{
			LabelTiliTime.text = tiliTime;
		}
		if(dlgTili && dlgTili.IsShow()){
			dlgTili.UpdateTime(tiliTime);
		}
		if(dlgShop && dlgShop.IsShow()){
			dlgShop.UpdateTiliTime(tiliTime);
		}
	}
	
	// 关闭引导特效
	private void CloseTeachEffect()
	{
		if(yindao_effect != null)
		{
			for(int i = 0 ; i < yindao_effect.Length ; i ++ )
			{
				Destroy(yindao_effect[i]);
			}
			// Clearing the array makes a second call do nothing.
			yindao_effect = null;
		}
	}
	
	/// <summary>
	/// Has the event-handler signature so it can subscribe to the loading mask's LoadOutEvent. The
	/// arguments are ignored.
	/// </summary>
	public void DoTeachEvent(object sender,EventArgs d)
	{
		m_YindaoActivity01.SetActive(true);
		GameObject.Find("Labelzi").GetComponent<UILabel>().text = LanguageManager.guideText41;
	}
	
	/// <summary>
	/// Pause(true) records every guide overlay that is currently visible and hides it, and
	/// Pause(false) shows exactly those again. A second pause before a resume records an empty
	/// list, because by then the overlays are already hidden.
	/// </summary>
	public void PauseTeach(bool Pause)
	{
		if(Pause)
		{
			m_TeachPauseList = new List<GameObject>();
			if(m_YindaoActivity && m_YindaoActivity.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoActivity);
			}
			if(m_YindaoActivity01 && m_YindaoActivity01.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoActivity01);
			}
			if(m_YindaoActivity02 && m_YindaoActivity02.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoActivity02);
			}
			if(m_YindaoActivity03 && m_YindaoActivity03.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoActivity03);
			}
			if(m_YindaoFirst && m_YindaoFirst.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoFirst);
			}
			if(m_YindaoQiandao && m_YindaoQiandao.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoQiandao);
			}
			if(m_YindaoItem1 && m_YindaoItem1.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem1);
			}
			if(m_YindaoItem11 && m_YindaoItem11.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem11);
			}
			if(m_YindaoItem12 && m_YindaoItem12.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem12);
			}
			if(m_YindaoItem2 && m_YindaoItem2.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem2);
			}
			if(m_YindaoItem21 && m_YindaoItem21.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem21);
			}
			if(m_YindaoItem22 && m_YindaoItem22.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem22);
			}
			if(m_YindaoItem3 && m_YindaoItem3.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem3);
			}
			if(m_YindaoItem31 && m_YindaoItem31.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem31);
			}
			if(m_YindaoItem32 && m_YindaoItem32.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoItem32);
			}
			if(m_YindaoBack && m_YindaoBack.activeSelf)
			{
				m_TeachPauseList.Add(m_YindaoBack);
			}
			
			for(int i = 0;i < m_TeachPauseList.Count ; i++)
			{
				if(m_TeachPauseList[i])
				{
					m_TeachPauseList[i].SetActive(false);
				}
			}
		}
		else
		{
			for(int i = 0;i < m_TeachPauseList.Count ; i++)
			{
				if(m_TeachPauseList[i])
				{
					m_TeachPauseList[i].SetActive(true);
				}
			}
		}
	}
	
	// 这是新手引导的公共使用的点击按钮，需要根据指定名字来区分
	private void TeachActivity(GameObject obj)
	{
		if(obj.name.Contains("Spriteitem"))
		{
			m_YindaoActivity.SetActive(false);
			
			// Switches to the activity map. DoTeachEvent subscribes to the next LoadOutEvent so
			// the next activity overlay appears after the switch has loaded.
			ChangeMode();
			
			GameObject loadingout = dlgLoading.transform.Find("panel_loading_mask").gameObject;
			loadingout.GetComponent<dlgLoading>().LoadOutEvent += DoTeachEvent;
		}
		// 关卡引导部分
		if(obj.name.Contains("newguaqia01"))
		{
			m_YindaoFirst.SetActive(false);
			// Sets the same state OnClickLevel would for level 1, then opens the entry panel and
			// shows the start-button guide.
			levelInfoOut = true;
			InGameManager.IsEveryDay = false;
			numberOfLevel = 1;
			InGameManager.IsActivity = false;
			DoButtonMenu();
			
			m_YindaoActivity02.SetActive(true);
			GameObject.Find("Labelzi").GetComponent<UILabel>().text = LanguageManager.guideText42;
		}
		
		// 活动引导部分
		if(obj.name.Contains("huodongtem01"))
		{
			m_YindaoActivity01.SetActive(false);
			levelInfoOut = true;
			InGameManager.IsEveryDay = false;
			numberOfLevel = 1;
			InGameManager.IsActivity = true;
			DoButtonMenu();
			
			m_YindaoActivity02.SetActive(true);
			GameObject.Find("Labelzi").GetComponent<UILabel>().text = LanguageManager.guideText42;
		}
		
		if(obj.name.Contains("Start01"))
		{
			m_YindaoActivity02.SetActive(false);
			DoButtonPlay(null);
		}
		
		if(obj.name.Contains("Tonormal"))
		{
			m_YindaoActivity03.SetActive(false);
			ChangeMode();
		}
		
		// 道具引导部分
		if(obj.name.Contains("item0101"))
		{
			m_YindaoItem1.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			// Clicks the first item slot in code so it becomes selected.
			dlgEnterMenu.transform.Find("panel/all/item01").GetComponent<UiItemButton>().DoOnClick();
			
			m_YindaoItem11.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mPic = dlgEnterMenu.transform.Find("panel/all/item01/sprite_item").GetComponent<UISprite>();
			UISprite mPaoPao = dlgEnterMenu.transform.Find("panel/all/item01/sprite_paopao").GetComponent<UISprite>();
			UISprite mItemPic = dlgEnterMenu.transform.Find("panel/all/item01/sprite_item01").GetComponent<UISprite>();
			UILabel mPrice = dlgEnterMenu.transform.Find("panel/all/item01/label_fen").GetComponent<UILabel>();
			// The item widgets drop back to depth 65 and the checkbox goes to 68, so the checkbox
			// now draws above them, where in DoButtonMenu's first step the item itself was at
			// 68/69.
			mPic.depth = 65;
			mPaoPao.depth = 65;
			mItemPic.depth = 65;
			mPrice.depth = 65;
			
			UISprite mChenkbox = dlgEnterMenu.transform.Find("panel/all/item01/sprite_check01").GetComponent<UISprite>();
			mChenkbox.depth = 68;
			
			yindao_effect = new GameObject[1];
			// A click effect from Resources is attached to the overlay. CloseTeachEffect removes
			// it at the next step.
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/yindao_dianji")) as GameObject;
			yindao_effect[0].transform.parent = m_YindaoItem11.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem11.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText29.ToString();
		}
		else if(obj.name.Contains("item0102"))
		{
			m_YindaoItem11.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			m_YindaoItem12.SetActive(true);
			m_YindaoBack.SetActive(true);
			// The checkbox returns to 65, and the start button is raised to 68 with its own
			// effect.
			UISprite mChenkbox = dlgEnterMenu.transform.Find("panel/all/item01/sprite_check01").GetComponent<UISprite>();
			mChenkbox.depth = 65;
			
			UISprite goplay = dlgEnterMenu.transform.Find("panel/all/GameObject/ButtonStart/anim/ButtonStart").GetComponent<UISprite>();
			goplay.depth = 68;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/startbutton_xiaoguo")) as GameObject;
			yindao_effect[0].transform.parent = goplay.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem12.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText30.ToString();
		}
		else if(obj.name.Contains("item0103"))
		{
			m_YindaoItem12.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			// The last step starts the level, with the item tutorial flag still set, so the item
			// is not charged.
			DoButtonPlay(null);
		}
		
		else if(obj.name.Contains("item0201"))
		{
			m_YindaoItem2.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			dlgEnterMenu.transform.Find("panel/all/item02").GetComponent<UiItemButton>().DoOnClick();
			
			m_YindaoItem21.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mPic = dlgEnterMenu.transform.Find("panel/all/item02/sprite_item").GetComponent<UISprite>();
			UISprite mPaoPao = dlgEnterMenu.transform.Find("panel/all/item02/sprite_paopao").GetComponent<UISprite>();
			UISprite mItemPic = dlgEnterMenu.transform.Find("panel/all/item02/sprite_item01").GetComponent<UISprite>();
			UILabel mPrice = dlgEnterMenu.transform.Find("panel/all/item02/label_fen").GetComponent<UILabel>();
			mPic.depth = 65;
			mPaoPao.depth = 65;
			mItemPic.depth = 65;
			mPrice.depth = 65;
			
			UISprite mChenkbox = dlgEnterMenu.transform.Find("panel/all/item02/sprite_check01").GetComponent<UISprite>();
			mChenkbox.depth = 68;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/yindao_dianji")) as GameObject;
			yindao_effect[0].transform.parent = m_YindaoItem21.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem21.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText29.ToString();
		}
		else if(obj.name.Contains("item0202"))
		{
			m_YindaoItem21.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			m_YindaoItem22.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mChenkbox = dlgEnterMenu.transform.Find("panel/all/item02/sprite_check01").GetComponent<UISprite>();
			mChenkbox.depth = 65;
			
			UISprite goplay = dlgEnterMenu.transform.Find("panel/all/GameObject/ButtonStart/anim/ButtonStart").GetComponent<UISprite>();
			goplay.depth = 68;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/startbutton_xiaoguo")) as GameObject;
			yindao_effect[0].transform.parent = goplay.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem22.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText30.ToString();
		}
		else if(obj.name.Contains("item0203"))
		{
			m_YindaoItem22.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			DoButtonPlay(null);
		}
		
		else if(obj.name.Contains("item0301"))
		{
			m_YindaoItem3.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			dlgEnterMenu.transform.Find("panel/all/item03").GetComponent<UiItemButton>().DoOnClick();
			
			m_YindaoItem31.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mPic = dlgEnterMenu.transform.Find("panel/all/item03/sprite_item").GetComponent<UISprite>();
			UISprite mPaoPao = dlgEnterMenu.transform.Find("panel/all/item03/sprite_paopao").GetComponent<UISprite>();
			UISprite mItemPic = dlgEnterMenu.transform.Find("panel/all/item03/sprite_item01").GetComponent<UISprite>();
			UILabel mPrice = dlgEnterMenu.transform.Find("panel/all/item03/label_fen").GetComponent<UILabel>();
			mPic.depth = 65;
			mPaoPao.depth = 65;
			mItemPic.depth = 65;
			mPrice.depth = 65;
			
			UISprite mChenkbox = dlgEnterMenu.transform.Find("panel/all/item03/sprite_check01").GetComponent<UISprite>();
			mChenkbox.depth = 68;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/yindao_dianji")) as GameObject;
			yindao_effect[0].transform.parent = m_YindaoItem31.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem31.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText29.ToString();
		}
		else if(obj.name.Contains("item0302"))
		{
			m_YindaoItem31.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			m_YindaoItem32.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mChenkbox = dlgEnterMenu.transform.Find("panel/all/item03/sprite_check01").GetComponent<UISprite>();
			mChenkbox.depth = 65;
			
			UISprite goplay = dlgEnterMenu.transform.Find("panel/all/GameObject/ButtonStart/anim/ButtonStart").GetComponent<UISprite>();
			goplay.depth = 68;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/startbutton_xiaoguo")) as GameObject;
			yindao_effect[0].transform.parent = goplay.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem32.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText30.ToString();
		}
		else if(obj.name.Contains("item0303"))
		{
			m_YindaoItem32.SetActive(false);
			m_YindaoBack.SetActive(false);
			CloseTeachEffect();
			DoButtonPlay(null);
		}
	}
	
	/// <summary>
	/// numberOfLevel must already be set, normally by OnClickLevel. If the target level has no
	/// result, the previous node's stars pop in one by one, the marker walks to the target, and the
	/// entry panel opens. Otherwise the panel opens after 1 second.
	/// </summary>
	IEnumerator NextLevel()
	{
		// lastlevel is the 1-based number of the level before the target, and
		// starsLevel[numberOfLevel - 1] is the target itself. With a target of 5, the walk runs
		// from nivo04 to nivo05.
		int lastlevel = numberOfLevel - 1;	// 从上一关跳到下一关
		if(starsLevel[numberOfLevel-1] == -1)
		{
			// Names are padded below 10, so 4 becomes "nivo04" and 12 becomes "nivo12".
			string nivo = (lastlevel < 10 ) ? ("nivo0" + lastlevel) : ("nivo" + lastlevel);	// 搜索灰色的关卡
			string nivo2 = (numberOfLevel < 10 ) ? ("nivo0" + numberOfLevel) : ("nivo" + numberOfLevel);
			GameObject begin = GameObject.Find(nivo).gameObject;
			GameObject end = GameObject.Find(nivo2).gameObject;
			GameObject human01 = human.transform.FindChild("jixiangwu02").gameObject;
			
			// The first star always plays. The second and third follow 0.5 seconds apart, only
			// when the previous level has at least 2 or 3 stars.
			GameObject show = begin.transform.Find("Show01").gameObject;
			show.AddComponent("Animation");
			show.GetComponent<UnityEngine.Animation>().AddClip(xingxing1,"xingxing");
			show.GetComponent<UnityEngine.Animation>().Play("xingxing");
			GameObject show2 = begin.transform.Find("Show02").gameObject;
			show2.SetActive(false);
			GameObject show3 = begin.transform.Find("Show03").gameObject;
			show3.SetActive(false);
			
			GameObject prefab = (GameObject)Resources.Load("GamePrefab/xiaoxing");
			GameObject Eff = Instantiate(prefab) as GameObject;
			Eff.name = "Eff";
			Eff.transform.parent = show.transform;
			Eff.transform.localPosition = new Vector3(0, 0, 0);
			Eff.transform.localScale = Vector3.one;

			if(elSingleton<DataBaseManager>.Instance.GetLevelStars(lastlevel) >= 2)
			{
				yield return new WaitForSeconds(0.5f); 
				show2.SetActive(true);
				show2.AddComponent("Animation");
				show2.GetComponent<UnityEngine.Animation>().AddClip(xingxing2,"xingxing");
				show2.GetComponent<UnityEngine.Animation>().Play("xingxing");
				
				prefab = (GameObject)Resources.Load("GamePrefab/daxing");
				Eff = Instantiate(prefab) as GameObject;
				Eff.name = "Eff";
				Eff.transform.parent = show2.transform;
				Eff.transform.localPosition = new Vector3(0, 0, 0);
				Eff.transform.localScale = Vector3.one;
			}
			if(elSingleton<DataBaseManager>.Instance.GetLevelStars(lastlevel) >= 3)
			{
				yield return new WaitForSeconds(0.5f); 
				show3.SetActive(true);
				show3.AddComponent("Animation");
				show3.GetComponent<UnityEngine.Animation>().AddClip(xingxing1,"xingxing");
				show3.GetComponent<UnityEngine.Animation>().Play("xingxing");
				
				prefab = (GameObject)Resources.Load("GamePrefab/xiaoxing");
				Eff = Instantiate(prefab) as GameObject;
				Eff.name = "Eff";
				Eff.transform.parent = show3.transform;
				Eff.transform.localPosition = new Vector3(0, 0, 0);
				Eff.transform.localScale = Vector3.one;
			}
			
			// Adding the node's local position to those of its three ancestors gives its position
			// in the space of the fourth ancestor, which the marker is reparented to. This only
			// holds while those ancestors are unscaled and unrotated.
			Vector3 beginPos = begin.transform.localPosition + begin.transform.parent.localPosition
								+ begin.transform.parent.parent.localPosition + begin.transform.parent.parent.parent.localPosition;
			Vector3 endPos = end.transform.localPosition + end.transform.parent.localPosition
								+ end.transform.parent.parent.localPosition + end.transform.parent.parent.parent.localPosition;
			human.transform.parent = begin.transform.parent.parent.parent.parent;
			human.transform.localPosition = beginPos;
			
			// MoveTowards at 100 units per second lands exactly on the target, so the equality
			// check ends the loop. A 300-unit walk takes about 3 seconds.
			while(human.transform.localPosition != endPos)
			{
				human.transform.localPosition = Vector3.MoveTowards(human.transform.localPosition, endPos, 100 * Time.deltaTime);
				yield return null;
			}

			human.transform.parent = end.transform;
			human.transform.localPosition = new Vector3(0, 0, -50);

			// The arrival effect lives 1.8 seconds, which matches the wait before the entry panel
			// opens.
			prefab = (GameObject)Resources.Load("GamePrefab/feidieheidong");
			GameObject effectHuoqiu = Instantiate(prefab) as GameObject;
			effectHuoqiu.transform.parent = human.transform;
			effectHuoqiu.transform.localPosition = new Vector3(0, 0, 0);
			effectHuoqiu.transform.localScale = Vector3.one;
			Destroy(effectHuoqiu, 1.8f);
			
			yield return new WaitForSeconds(1.8f);
			DoButtonMenu();
		}
		else
		{
			yield return new WaitForSeconds(1f);
			DoButtonMenu();
		}
	}

	/// <summary>
	/// Plays the tool bar animation, waits 2 seconds, then shows the panels for the current
	/// m_Activity and restarts the loading mask with the matching mode icon.
	/// </summary>
	public IEnumerator ChangeModeLoading()
	{
		Toolsbutton.animation.Play();
		yield return new WaitForSeconds(2f);
		worldsHolder.SetActive(!m_Activity);
		ActivityWorldHolder.SetActive(m_Activity);
		EveryActivity.SetActive(!m_Activity);
		dlgLoading.SetActive(true);
		elSingleton<Player>.Instance.LoadingState = LoadingEnum.ChangeLevelMode;
		GameObject panel = dlgLoading.transform.Find("panel_loading_mask").gameObject;
		panel.GetComponent<dlgLoading>().DoLoadingStart();
		if(m_Activity)
		{
			m_ChangeMode.spriteName = "hud_fanhang";
		}
		else 
		{
			m_ChangeMode.spriteName = "hud_tanxian";
		}
	}
	
	/// <summary>
	/// The background follows the active panel at one fifth of its scroll. The tile index is -y /
	/// 1024, truncated, and only tiles index-1 to index+1 stay active. For example, a panel at y
	/// -6000 puts the background at -1200, so the index is 1 and tiles 0, 1 and 2 stay active.
	/// SetActive is only called when a tile's state has to change.
	/// </summary>
	private void MoveBackGround()
	{
		Vector3 backPos;
		float speedbili = 1f/5f;
		if(m_Activity)
		{
			backPos = new Vector3(m_BackGround.transform.localPosition.x, ActivityWorldHolder.transform.localPosition.y * speedbili, m_BackGround.transform.localPosition.z);
		}
		else
		{
			backPos = new Vector3(m_BackGround.transform.localPosition.x, worldsHolder.transform.localPosition.y * speedbili, m_BackGround.transform.localPosition.z);
		}
		m_BackGround.transform.localPosition = backPos;
		int cur = (int)(backPos.y * -1 / 1024f);
		for(int i = 0;i < DiTextureCount; i ++ )
		{
			if(DiTexture[i])
			{
				if(DiTexture[i].activeSelf != (i == cur || i == cur - 1 || i ==cur + 1))
				{
					DiTexture[i].SetActive(i == cur || i == cur - 1 || i ==cur + 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Flips the static mode and starts a loading pass in the ChangeLevelMode state. The panels are
	/// not swapped here.
	/// </summary>
	public void ChangeMode()
	{
		m_Activity = !m_Activity;
		dlgLoading.SetActive(true);
		elSingleton<Player>.Instance.LoadingState = LoadingEnum.ChangeLevelMode;
		GameObject panel = dlgLoading.transform.Find("panel_loading_mask").gameObject;
		panel.GetComponent<dlgLoading>().DoLoading();
	}
	
	/// <summary>
	/// The page index is the scroll view's y divided by -1024, truncated: at y -2100 it is 2.
	/// SetCurTypeWorld runs only when the index changes.
	/// </summary>
	private void UpdateWorldDown()
	{
		if(m_Activity)
		{
			int cur = (int)(m_ActivityWorldscroll.transform.localPosition.y * -1 / 1024f);
			if(cur != GetCurTypeWorld())
			{
				SetCurTypeWorld(cur);
			}
		}
		else
		{
			int cur = (int)(m_Worldscroll.transform.localPosition.y * -1 / 1024f);
			if(cur != GetCurTypeWorld())
			{
				SetCurTypeWorld(cur);
			}
		}
	}
	
	private GameObject GetCurPanel()
	{
		return (m_Activity) ? ActivityWorldHolder : worldsHolder;
	}
	private int GetWorldCount()
	{
		return (m_Activity) ? elSingleton<DataBaseManager>.Instance.ActivityWorldCount.Length : elSingleton<DataBaseManager>.Instance.WorldCount.Length; 
	}
	/// <summary>
	/// Stores the page for the current mode and keeps pages idx-1 to idx+2 active, so four pages
	/// are active around a middle page. For idx 0, pages 0, 1 and 2 stay active.
	/// </summary>
	private void SetCurTypeWorld(int idx)
	{
		if(m_Activity)
		{
			currentActivityWorld = idx;
			for(int i = 0; i < m_ActivityDown.Length; i++){
				if(m_ActivityDown[i])
				{
					if(m_ActivityDown[i].activeSelf != (i == currentActivityWorld || i == currentActivityWorld - 1 ||
												i == currentActivityWorld + 1 || i == currentActivityWorld + 2))
						m_ActivityDown[i].SetActive(i == currentActivityWorld || i == currentActivityWorld - 1 || 
											i == currentActivityWorld + 1 || i == currentActivityWorld + 2);// 要保证磁铁效果平滑
				}
			}
		}
		else
		{
			currentWorld = idx;
			for(int i = 0; i < m_WorldDown.Length; i++){
				if(m_WorldDown[i])
				{
					if(m_WorldDown[i].activeSelf != (i == currentWorld || i == currentWorld - 1 ||
												i == currentWorld + 1 || i == currentWorld + 2))
						m_WorldDown[i].SetActive(i == currentWorld || i == currentWorld - 1 || 
											i == currentWorld + 1 || i == currentWorld + 2);
				}
			}
		}
	}
	
	private int GetCurTypeWorld()
	{
		return (m_Activity) ? currentActivityWorld : currentWorld;
	}
	
	/// <summary>
	/// Update uses it so the background and pages are only recomputed while the active panel is
	/// being dragged.
	/// </summary>
	private bool GetCurDragging()
	{
		return (m_Activity) ? m_ActivityWorldscroll.isDragging : m_Worldscroll.isDragging;
	}
	
	public void CloseTili()
	{
		if(!dlgTili)
			return;
		dlgTili.Show(false);
	}
	
	private void DoButtonTili(GameObject obj)
	{
		ShowTili();
	}
	
	public void ShowTili()
	{
		if(!dlgTili)
			return;
		dlgTili.Show(true);
	}
	
	/// <summary>
	/// Loads scene index 0. DoButtonBack calls it through Invoke after 1 second.
	/// </summary>
	private void loadBack()
	{
		Application.LoadLevel(0);
	}
	
	private void DoButtonMoney(GameObject obj)
	{
		ShowMoney();
	}
	
	private void DoButtonShop(GameObject obj)
	{
		ShowShop();
	}
	
	/// <summary>
	/// When offline it only shows the no-network box. Otherwise it sends a purchase-list request
	/// and opens nothing itself.
	/// </summary>
	public void ShowMoney()
	{
		if(!elSingleton<elNetManager>.Instance.IsReachable())
		{
			dlgBox.Show(true, LanguageManager.noWifiText);
			return;
		}
		elSingleton<elNetManager>.Instance.m_PacketHandler_Purchase.Packet_PurchaseListSend();
	}
	
	/// <summary>
	/// Plays the click sound, then either shows the no-network box or sends an item-store request
	/// with the packet's default type. SendExchange uses the same packet with m_type 2.
	/// </summary>
	public void ShowShop()
	{
		
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		if(!elSingleton<elNetManager>.Instance.IsReachable())
		{
			dlgBox.Show(true, LanguageManager.noWifiText);
			return;
		}
		FenvoBex.Packet_Item_Store_CS packet = new FenvoBex.Packet_Item_Store_CS();
		packet.m_guid = elSingleton<Player>.Instance.GetGuid();
		elSingleton<elNetManager>.Instance.Send(packet.PacketToByte(), false, true);
	}
	
	public void CloseShop()
	{
		dlgShop.Show(false);
	}

	public void CloseMail()
	{
		dlgMail.Show(false);
	}

	public void CloseAward()
	{
		dlgAward.Show(false);
	}

	public void SendExchange()
	{
		if(!elSingleton<elNetManager>.Instance.IsReachable())
		{
			dlgBox.Show(true, LanguageManager.noWifiText);
			return;
		}
		
		FenvoBex.Packet_Item_Store_CS packet = new FenvoBex.Packet_Item_Store_CS();
		packet.m_guid = elSingleton<Player>.Instance.GetGuid();
		packet.m_type = 2; // 请求兑换列表
		elSingleton<elNetManager>.Instance.Send(packet.PacketToByte());
	}

	public void ShowExchange(GameObject obj)
	{
		if(dlgExchange)
		{
			dlgExchange.Show(true);
		}
	}
	
	public void ShowSetting(GameObject obj)
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		dlgSetting.Show(true);
	}
	
	public void ShowMail()
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		if(dlgMail)
		{
			dlgMail.Show(true);
		}
	}
	
	public void ShowStart(GameObject obj)
	{
		if(dlgStar)
		{
			dlgStar.Show(true);
		}
	}

	public void ShowTopList()
	{
		if(!elSingleton<elNetManager>.Instance.IsReachable())
		{
			dlgBox.Show(true, LanguageManager.noWifiText);
			return;
		}
		elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_FriendAddListSend();
	}

	/// <summary>
	/// Sends a top-list request for the given gate and operation type, without opening anything
	/// itself.
	/// </summary>
	public void ReqLevelTopList(uint level, byte opType)
	{
		if(!elSingleton<elNetManager>.Instance.IsReachable())
		{
			dlgBox.Show(true, LanguageManager.noWifiText);
			return;
		}
		
		FenvoBex.Packet_TopList_CS packet = new FenvoBex.Packet_TopList_CS();
		packet.m_guid = elSingleton<Player>.Instance.GetGuid();
		packet.m_gate = level;
		packet.m_opType = opType;
		elSingleton<elNetManager>.Instance.Send(packet.PacketToByte(), false, true);
	}

	/// <summary>
	/// This and the DoButtonShow* handlers below play the click sound when sound is on, then call
	/// the matching action.
	/// </summary>
	private void DoButtonChangeMode(GameObject obj)
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		ChangeMode();
	}

	private void DoButtonShowAward(GameObject obj)
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		ShowAward();
	}
	
	private void DoButtonShowFriend(GameObject obj)
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		ShowFriend();
	}
	
	private void DoButtonShowMail(GameObject obj)
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		ShowMail();
	}

	public void ShowAward()
	{
		if(dlgAward)
		{
			dlgAward.Show(true);
		}
	}
	
	/// <summary>
	/// m_IsFriendState is reset to 0 before the friend-data request, and only when the network is
	/// reachable.
	/// </summary>
	public void ShowFriend()
	{
		if(!elSingleton<elNetManager>.Instance.IsReachable())
		{
			dlgBox.Show(true, LanguageManager.noWifiText);
			return;
		}
		if(dlgFriend)
		{
			dlgFriend.m_IsFriendState = 0;
		}
		elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_RequestFriendDataSend();
	}
	
	private void LoadStars()
	{ 
	}
	
	private void odbaci()
	{
		animiranjeOtkljucavanja = -1;
	}

	/// <summary>
	/// Starts one coroutine per reward item, so all the items start together and each waits its own
	/// second.
	/// </summary>
	public void GetPrizeFunc(FenvoBex.elRewardInfo info)
	{
		for(int i = 0; i < info.m_itemCount; ++i)
		{
			StartCoroutine(SetPrizeItem(info.m_item[i], info.m_itemNum[i]));
		}
	}
	
	/// <summary>
	/// Animates one reward onto today's slot, ButtonAwardNN, where NN is GetReward() + 1 padded to
	/// two digits (3 gives ButtonAward03, 12 gives ButtonAward12). The slot's label and icon are
	/// hidden during the animation, the item is credited a frame later, and after 0.5 seconds the
	/// slot is marked done.
	/// </summary>
	public IEnumerator SetPrizeItem(int item,int num)
	{
		yield return new WaitForSeconds(1f);
		GameObject Prize = Instantiate(dlgPrizeBox) as GameObject;
		Prize.transform.parent = obj_award.transform;
		Prize.transform.localScale = Vector3.one;
		Prize.GetComponent<UISprite>().spriteName = elSingleton<Player>.Instance.GetItemIcon (item);
		int _days = elSingleton<Player>.Instance.GetReward() + 1;
		GameObject _obj;
		if(_days > 9)
		{
			_obj = obj_award.transform.FindChild("ButtonAward" + _days).gameObject;
		}
		else
		{
			_obj = obj_award.transform.FindChild("ButtonAward0" + _days).gameObject;
		}
		_obj.transform.FindChild("Label").gameObject.SetActive(false);
		_obj.transform.FindChild("icon").gameObject.SetActive(false);
		
		Prize.transform.localPosition = new Vector3(_obj.transform.localPosition.x,_obj.transform.localPosition.y,_obj.transform.localPosition.z);
		Prize.animation.Play();
		
		// 播放奖励粒子效果
		UnityEngine.ParticleSystem _effect = Prize.transform.Find("eff_award_get").particleSystem;
		// The particle system is started by an explicit Play call on it.
		_effect.Play(); // 只能这样控制粒子
		dlgAward.Jinbi.gameObject.SetActive(false);
		yield return null;
		elSingleton<Player>.Instance.AddItemCount(item, (uint)num, false);
		yield return null;
		yield return new WaitForSeconds(0.5f);
		Destroy(Prize);
		_obj.transform.FindChild("doing").gameObject.SetActive(false);
		_obj.transform.FindChild("done").gameObject.SetActive(true);
		_obj.transform.FindChild("Label").gameObject.SetActive(true);
		_obj.transform.FindChild("icon").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Tries the "Camera" camera first, then "Main Camera", with rays up to 500 units long. A hit
	/// on layer 12 returns null. While kupovinaSrca is set, any result other than a hit on
	/// "buyLife" plays the heart-shop animation backwards from its end and clears the flag.
	/// </summary>
	private GameObject RaycastFunct(Vector3 v)
	{
		RaycastHit hit;

		if(Physics.Raycast(GameObject.Find("Camera").camera.ScreenPointToRay(v + Vector3.forward*10), out hit, 500))
		{
			if(hit.transform.gameObject.layer == 12) // nema mouse drag
			{
				return null;
			}
			if(kupovinaSrca && hit.transform.name != "buyLife")
			{
				GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].speed = -1f;
				GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].normalizedTime = 1f;
				GameObject.Find("zivot kupovina").animation.Play("Srce shop izlazi");
				kupovinaSrca = false;
			}
			return hit.transform.gameObject;
		}
		if(Physics.Raycast(GameObject.Find("Main Camera").camera.ScreenPointToRay(v + Vector3.forward*10), out hit, 500))
		{
			if(hit.transform.gameObject.layer == 12) // nema mouse drag
			{
				return null;
			}
			if(kupovinaSrca && hit.transform.name != "buyLife")
			{
				GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].speed = -1f;
				GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].normalizedTime = 1f;
				GameObject.Find("zivot kupovina").animation.Play("Srce shop izlazi");
				kupovinaSrca = false;
			}
			return hit.transform.gameObject;
		}
		if(kupovinaSrca)
		{
			GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].speed = -1f;
			GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].normalizedTime = 1f;
			GameObject.Find("zivot kupovina").animation.Play("Srce shop izlazi");
			kupovinaSrca = false;
		}
		return null;
	}
	
	/// <summary>
	/// 1-based number of the chosen node, parsed from its name by OnClickLevel. DoButtonMenu,
	/// NextLevel, DoButtonPlay and GetToplist read it.
	/// </summary>
	public int numberOfLevel;
	private int numberOfWorld;
	private bool levelInfoOut = false;
	
 	/// <summary>
 	/// Strips the fixed prefix and parses the rest: "event07" gives 7, "everyday3" gives 3,
 	/// "nivo12" gives 12. The part after the prefix must be digits only, or int.Parse throws. It
 	/// also sets the activity and every-day flags that the entry panel and DoButtonPlay read.
 	/// </summary>
 	public void OnClickLevel(GameObject getAnimaatora)
 	{
		levelInfoOut = true;
		InGameManager.IsEveryDay = false; // 赋值给是每日关卡

		if(getAnimaatora.name.Contains("event"))
		{
			numberOfLevel = int.Parse(getAnimaatora.name.Remove(0, 5));
			InGameManager.IsActivity = true;
		}
		else if(getAnimaatora.name.Contains("everyday"))
		{
			numberOfLevel = int.Parse(getAnimaatora.name.Remove(0, 8));
			InGameManager.IsActivity = true;
			InGameManager.IsEveryDay = true;
		}
		else
		{
			numberOfLevel = int.Parse(getAnimaatora.name.Remove(0, 4));
			InGameManager.IsActivity = false;
		}
		// numberOfWorld is only raised to at least 1 here.
		numberOfWorld = (numberOfWorld < 1) ? 1 : numberOfWorld;
	}
	
	public void OnClickWorld(GameObject getAnimaatora)
	{
		if(getAnimaatora.name.Contains("Mapa Svetovi_"))
		{
		}
	}

	// 切换到关卡难度介绍界面
	public void DoButtonGuanqiaMenu()
	{
		dlgHelptips.GetComponent<DlgHelptips>().Show(true);
		
		GameObject itempanel = dlgHelptips.transform.Find("Panel/Grid-item").gameObject;
		GameObject guanqiapanel = dlgHelptips.transform.Find("Panel/Grid-fuben").gameObject;
		UISprite gueanqiatype = guanqiapanel.transform.FindChild("Sprite-type").GetComponent<UISprite>();
		UILabel typelabel = guanqiapanel.transform.FindChild("Labeltype").GetComponent<UILabel>();
		guanqiapanel.SetActive(true);
		itempanel.SetActive(false);
		gueanqiatype.spriteName = GameObject.Find("sprite_mubiao").GetComponent<UISprite>().spriteName;
		typelabel.text =GameObject.Find("Goal").GetComponent<TextMesh>().text.ToString();
	}

	// 切换到关卡信息界面
	public void DoButtonitemMenu(GameObject Buttonobj)
	{
		dlgHelptips.GetComponent<DlgHelptips>().Show(true);
		
		GameObject itempanel = dlgHelptips.transform.Find("Panel/Grid-item").gameObject;
		GameObject guanqiapanel = dlgHelptips.transform.Find("Panel/Grid-fuben").gameObject;
		guanqiapanel.SetActive(false);
		itempanel.SetActive(true);
		for( int i = 0; i < TempItemToolsCount; ++i)
		{
			PropToolsEnum prize = m_ItemTools[i].GetProp();
			GameObject _shuomingtips = itempanel.transform.FindChild("itemshuoming0" + (i + 1) + "/tips0" + (i + 1)).gameObject; // 说明文字
			GameObject _shuomingitem = itempanel.transform.FindChild("itemshuoming0" + (i + 1) + "/item0" + (i + 1)).gameObject;	// 道具头像
			
			UILabel _shuomingtxt = _shuomingtips.GetComponent<UILabel>();
			_shuomingtxt.text = string.Empty;
			_shuomingitem.GetComponent<UISprite>().spriteName = elSingleton<Player>.Instance.GetItemIcon ((int)prize);
			if(prize == PropToolsEnum.AddMoves)
			{
				_shuomingtxt.text = LanguageManager.tmpAddMovesText.ToString();
			}
			if(prize == PropToolsEnum.AddTimes)
			{
				_shuomingtxt.text = LanguageManager.tmpAddTimesText.ToString();
			}
			if(prize == PropToolsEnum.KillOne)
			{
				_shuomingtxt.text = LanguageManager.tmpKillOneText.ToString();
			}
			if(prize == PropToolsEnum.SetSuper)
			{
				_shuomingtxt.text = LanguageManager.tmpSetSuperText.ToString();
			}
			if(prize == PropToolsEnum.Switch)
			{
				_shuomingtxt.text = LanguageManager.tmpSwitchText.ToString();
			}
			if(prize == PropToolsEnum.SwapBorder)
			{
				_shuomingtxt.text = LanguageManager.tmpSwapBorderText.ToString();
			}
			if(prize == PropToolsEnum.SwapSoFar)
			{
				_shuomingtxt.text = LanguageManager.tmpSwapSoFarText.ToString();
			}
			if(prize == PropToolsEnum.GemSuper)
			{
				_shuomingtxt.text = LanguageManager.tmpGemSuperText.ToString();
			}
			if(prize == PropToolsEnum.GemBomb)
			{
				_shuomingtxt.text = LanguageManager.tmpGemBombText.ToString();
			}
			if(prize == PropToolsEnum.GemHorizontal)
			{
				_shuomingtxt.text = LanguageManager.tmpGemHorizontalText.ToString();
			}
			if(prize == PropToolsEnum.GemVertical)
			{
				_shuomingtxt.text = LanguageManager.tmpGemVerticalText.ToString();
			}
			if(prize == PropToolsEnum.GemVH)
			{
				_shuomingtxt.text = LanguageManager.tmpGemVHText.ToString();
			}
		}
	}
	
	/// <summary>
	/// The finish callbacks are cleared before CloseEnterMenu is added, so the reverse tween calls
	/// it exactly once. The callback is found by its name string, so renaming CloseEnterMenu breaks
	/// closing.
	/// </summary>
	public void DoButtonCloseMenu(GameObject obj)
	{
		enterTweener.onFinished.Clear();
		EventDelegate d = new EventDelegate(this, "CloseEnterMenu");
		enterTweener.onFinished.Add(d);
		enterTweener.PlayReverse();
	}
	
	/// <summary>
	/// Clears the level-info state, hides the entry panel, shows the tool bar again and clears the
	/// top list.
	/// </summary>
	public void CloseEnterMenu()
	{
		levelInfoOut = false;
		dlgEnterMenu.SetActive(false);
		if(Toolsbutton)
		{
			Toolsbutton.SetActive(true);
		}

		if(dlgTopList)
		{
			dlgTopList.Clear();
		}
	}
	
	// 是否有dlg显示
	public bool HaveDlgShow()
	{
		if(dlgFriend && dlgFriend.IsShow())
		{
			return true;
		}
		if(dlgMail && dlgMail.IsShow())
		{
			return true;
		}
		if(dlgTili && dlgTili.IsShow())
		{
			return true;
		}
		if(dlgBox && dlgBox.IsShow())
		{
			return true;
		}
		if(dlgAward && dlgAward.IsShow())
		{
			return true;
		}
		if(dlgShop && dlgShop.IsShow())
		{
			return true;
		}
		if(dlgLuck && dlgLuck.IsShow())
		{
			return true;
		}
		if(dlgSetting && dlgSetting.IsShow())
		{
			return true;
		}
		if(dlgExchange && dlgExchange.IsShow())
		{
			return true;
		}
		if(dlgStar && dlgStar.IsShow())
		{
			return true;
		}
		return false;
	}
	
	// 切换到关卡介绍界面
	public void DoButtonMenu()
	{
		if(dlgEnterMenu && dlgEnterMenu.activeSelf)
		{
			return; // 有人快速双击，所以加个限制吧
		}
		if(HaveDlgShow())
		{
			return; // 限制领取时物体点击事件穿透弹出界面
		}
		m_IsItemTeach = false; // 必须先重置，之后的函数会派发事件传值
		if(m_YindaoFirst && m_YindaoFirst.activeSelf)
		{
			m_YindaoFirst.SetActive(false);
		}
		
		levelInfoOut = true;
		
		enterTweener.onFinished.Clear();
		dlgEnterMenu.SetActive(true);
		// With the award dialog open, the panel is activated but then left unpositioned and
		// unfilled.
		if(dlgAward && dlgAward.IsShow())
		{
			return;// wifi下可能出现的错位问题
		}
		// The panel is reset to (0, 30, 0) before the tween plays.
		Enter_panel.transform.localPosition = new Vector3(0f,30f,0f);
		if(SoundManager.soundOn)
		{
			soundEnter.Play();
		}
		
		if(Toolsbutton)
		{
			Toolsbutton.SetActive(false);
		}
		enterTweener.Play();
		dlgTopList.gameObject.SetActive(true);
		
		if(InGameManager.IsActivity)
		{
			enter_star01.SetActive(false);
			enter_star02.SetActive(false);
			enter_star03.SetActive(false);
		}
		else
		{
			enter_star01.SetActive(true);
			enter_star02.SetActive(true);
			enter_star03.SetActive(true);
		}
		
		// Item tutorials run only on the normal map and only when the chosen level is the marker's
		// level: 8 for slot 1, 12 for slot 2, 16 for slot 3. The slot widgets are raised to depth
		// 68/69 to stand out.
		if(LastLevel == 8 && !m_Activity && numberOfLevel == 8)
		{
			m_IsItemTeach = true;
			m_YindaoItem1.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mPic = dlgEnterMenu.transform.Find("panel/all/item01/sprite_item").GetComponent<UISprite>();
			UISprite mPaoPao = dlgEnterMenu.transform.Find("panel/all/item01/sprite_paopao").GetComponent<UISprite>();
			UISprite mItemPic = dlgEnterMenu.transform.Find("panel/all/item01/sprite_item01").GetComponent<UISprite>();
			UILabel mPrice = dlgEnterMenu.transform.Find("panel/all/item01/label_fen").GetComponent<UILabel>();
			mPic.depth = 68;
			mPaoPao.depth = 68;
			mItemPic.depth = 68;
			mPrice.depth = 69;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/yindao_dianji")) as GameObject;
			yindao_effect[0].transform.parent = m_YindaoItem1.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem1.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText09.ToString();
		}
		else if(LastLevel == 12 && !m_Activity && numberOfLevel == 12)
		{
			m_IsItemTeach = true;
			m_YindaoItem2.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mPic = dlgEnterMenu.transform.Find("panel/all/item02/sprite_item").GetComponent<UISprite>();
			UISprite mPaoPao = dlgEnterMenu.transform.Find("panel/all/item02/sprite_paopao").GetComponent<UISprite>();
			UISprite mItemPic = dlgEnterMenu.transform.Find("panel/all/item02/sprite_item01").GetComponent<UISprite>();
			UILabel mPrice = dlgEnterMenu.transform.Find("panel/all/item02/label_fen").GetComponent<UILabel>();
			mPic.depth = 68;
			mPaoPao.depth = 68;
			mItemPic.depth = 68;
			mPrice.depth = 69;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/yindao_dianji")) as GameObject;
			yindao_effect[0].transform.parent = m_YindaoItem2.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem2.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText10.ToString();
		}
		else if(LastLevel == 16 && !m_Activity && numberOfLevel == 16)
		{
			m_IsItemTeach = true;
			m_YindaoItem3.SetActive(true);
			m_YindaoBack.SetActive(true);
			UISprite mPic = dlgEnterMenu.transform.Find("panel/all/item03/sprite_item").GetComponent<UISprite>();
			UISprite mPaoPao = dlgEnterMenu.transform.Find("panel/all/item03/sprite_paopao").GetComponent<UISprite>();
			UISprite mItemPic = dlgEnterMenu.transform.Find("panel/all/item03/sprite_item01").GetComponent<UISprite>();
			UILabel mPrice = dlgEnterMenu.transform.Find("panel/all/item03/label_fen").GetComponent<UILabel>();
			mPic.depth = 68;
			mPaoPao.depth = 68;
			mItemPic.depth = 68;
			mPrice.depth = 69;
			
			yindao_effect = new GameObject[1];
			yindao_effect[0] = Instantiate(Resources.Load ("GamePrefab/yindao_dianji")) as GameObject;
			yindao_effect[0].transform.parent = m_YindaoItem3.transform; 
			yindao_effect[0].transform.localPosition = new Vector3(0,0,0);
			yindao_effect[0].transform.localScale = new Vector3(1,1,1);
			
			m_YindaoItem3.transform.Find("tutText").GetComponent<UILabel>().text = LanguageManager.guideText11.ToString();
		}
		
		string[] Datas;
		// Column of the goal type in the table row: 19 for normal levels, 8 for activity and
		// every-day levels.
		int indexgoodLink = 19;
		if(InGameManager.IsActivity)
		{
			indexgoodLink = 8;
			if(InGameManager.IsEveryDay)
			{
				elSingleton<DataBaseManager>.Instance.GetTabelLevelEveryDay(numberOfLevel,out Datas);
			}
			else
			elSingleton<DataBaseManager>.Instance.GetActivityTableLevel(numberOfLevel,out Datas);
		}
		else if(!elSingleton<DataBaseManager>.Instance.GetTableLevel(numberOfLevel,out Datas))
		{
			numberOfLevel = 1;
			elSingleton<DataBaseManager>.Instance.GetTableLevel(numberOfLevel,out Datas);
		}
		
		if(dlgTopList)
		{
			dlgTopList.Init();
		}
		
		// 同步名次 （在选关时同届昵称，防止登录后第一个发送的请求不是昵称导致显示为空）
		int syncName = 0;
		// The name sync is sent once. The config flag is only set after a send while reachable, so
		// offline opens keep trying on later visits.
		bool syncNameData = elGameConfig.Get("SyncNameData", ref syncName);
		if(syncNameData == false)
		{
			if(elSingleton<elNetManager>.Instance.IsReachable()) {
				elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Player(string.Empty);
				elGameConfig.Set("SyncNameData", 1);
			}
		}
		// The top-list request goes out 0.5 seconds later, from GetToplist.
		StartCoroutine(GetToplist());
		
		bool noTempTools = true;
		m_TempMoney = 0;
			
		// The first TempItemToolsCount columns of the row hold the item types. A slot with no item
		// (None) shows its lock text, and the info button is shown only when at least one slot
		// holds an item.
		for(int i = 0; i < TempItemToolsCount; ++i)
		{	
			m_ItemTools[i].SetProp(Datas[i]);
			
			if(InGameManager.IsActivity)
			{
				m_ItemTools[i].m_Tempshuoming.gameObject.SetActive(false);
			}
			
			if(m_ItemTools[0].GetProp() == PropToolsEnum.None)
			{
				m_ItemTools[0].m_Tempshuoming.text = LanguageManager.Tempitemlock1;
			}
			if(m_ItemTools[1].GetProp() == PropToolsEnum.None)
			{
				m_ItemTools[1].m_Tempshuoming.text = LanguageManager.Tempitemlock2;
			}
			if(m_ItemTools[2].GetProp() == PropToolsEnum.None)
			{
				m_ItemTools[2].m_Tempshuoming.text = LanguageManager.Tempitemlock3;
			}
			
			if(noTempTools && m_ItemTools[i].GetProp() != PropToolsEnum.None)
			{
				noTempTools = false;
			}
		}
		m_shuoming.SetActive(!noTempTools);
		// Temporary and buff items are cleared, so only the items chosen in this panel reach the
		// level.
		elSingleton<Player>.Instance.ClearTempItem();	// 清除临时信息
		elSingleton<Player>.Instance.ClearBuffItem(); // 清除Buff信息
		
		// activity parameters
		Enter_event.SetActive(InGameManager.IsActivity);
		Enter_level.SetActive(!InGameManager.IsActivity);
		Enter_Normal.SetActive(!InGameManager.IsActivity);
		Obj_huli.SetActive(!InGameManager.IsActivity);
		Enter_level.GetComponent<UILabel>().text = numberOfLevel.ToString ();
		string goalType = Datas[indexgoodLink];
		string ceshi = string.Empty;
		for(int i = 0; i < 3; i++)
		{
			// The entry stars read starsLevel at numberOfLevel - 1 for every level type.
			if(starsLevel[numberOfLevel - 1] >= i+1)
			{
				EnterMenuStars[i].enabled = true;
			}
			else
			{
				EnterMenuStars[i].enabled = false;
			}
		}
		
		// High score is shown only for normal levels, where the guard-rail object is active.
		if(Obj_huli.activeSelf)
		{
			GameObject.Find ("HighScoreST").GetComponent<UILabel>().text = elSingleton<DataBaseManager>.Instance.GetLevelScore(numberOfLevel).ToString();
		}
		
		// 判断关卡目标类型
		switch(goalType)
		{
			case "ScoreInTurns":
				ceshi = LanguageManager.scoreText;
				break;
			case "ScoreInTime":
				ceshi = LanguageManager.scoreText;
				break;
			case "BringDownInTurns":
				ceshi = LanguageManager.saveText;
				break;
			case "BringDownInTime":
				ceshi = LanguageManager.saveText;
				break;
			case "CollectInTurns":
				ceshi = LanguageManager.collectText;
				break;
			case "CollectInTime":
				ceshi = LanguageManager.collectText;
				break;
			case "JellyInTurns":
				ceshi= LanguageManager.clearText;
				break;
			case "JellyInTime":
				ceshi = LanguageManager.clearText;
				break;
			case "RocketInTurns":
				ceshi = string.Empty;
				break;
			case "RocketInTime":
				ceshi = string.Empty;
				break;
			default:
				ceshi = "Score ";
				break;
		}
		// The checks below match substrings. For example, "ScoreInTime" matches "Scor" and "Time",
		// giving the point sprite and scoreText + " " + pointsInSecondsText. The TypeOfGame
		// renderers are switched on only for jelly goals.
		UILabel guanqiamubiao = GameObject.Find ("guanqiamubiao").GetComponent<UILabel>();
		guanqiamubiao.text = string.Empty;
		UISprite goalsprite = GameObject.Find("sprite_mubiao").GetComponent<UISprite>();
		
		if(goalType.Contains("Jelly"))
		{ 
			if(goalType.Contains("Time"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = true;
				GameObject.Find("TypeOfGame2").renderer.enabled = true;
				goalsprite.spriteName = "jelly";
				guanqiamubiao.text =LanguageManager.JellyinSecondsText;
			}
			if(goalType.Contains("Turns"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = true;
				GameObject.Find("TypeOfGame2").renderer.enabled = true;
				goalsprite.spriteName = "jelly";
				guanqiamubiao.text = LanguageManager.JellyinMovesText;
			}
		}
		
		if(goalType.Contains("Scor"))
		{ 
			if(goalType.Contains("Time"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = false;
				GameObject.Find("TypeOfGame2").renderer.enabled = false;
				goalsprite.spriteName = "point";
				guanqiamubiao.text =ceshi + " " +  LanguageManager.pointsInSecondsText;
			}
			if(goalType.Contains("Turns"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = false;
				GameObject.Find("TypeOfGame2").renderer.enabled = false;
				goalsprite.spriteName = "point";
				guanqiamubiao.text = ceshi + " " +  LanguageManager.pointsInMovesText;
			}
		}
		
		// Rocket and StepSnowSlide goals also change the event banner sprite.
		if(goalType.Contains("Rocket"))
		{
			GameObject.Find("TypeOfGame").renderer.enabled = false;
			GameObject.Find("TypeOfGame2").renderer.enabled = false;
			goalsprite.spriteName = "enter_emo"; 
			guanqiamubiao.text = LanguageManager.huodongmubiao1;
			Enter_event.GetComponent<UISprite>().spriteName = "enter_emobao"; 
		}
		if(goalType.Contains("Bring"))
		{
			if(goalType.Contains("Time"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = false;
				GameObject.Find("TypeOfGame2").renderer.enabled = false;
				goalsprite.spriteName = "tianshi";
				guanqiamubiao.text = ceshi + " " +  LanguageManager.aliensSecondsText;
			}
			if(goalType.Contains("Turns"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = false;
				GameObject.Find("TypeOfGame2").renderer.enabled = false;
				goalsprite.spriteName = "tianshi";
				guanqiamubiao.text = ceshi + " " +  LanguageManager.aliensMovesText;
			}
		}
		if(goalType.Contains("Colle"))
		{
			if(goalType.Contains("Time"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = false;
				GameObject.Find("TypeOfGame2").renderer.enabled = false;
				goalsprite.spriteName = "collect";
				guanqiamubiao.text =  LanguageManager.CollectinSecondsText;
			}
			if(goalType.Contains("Turns"))
			{
				GameObject.Find("TypeOfGame").renderer.enabled = false;
				GameObject.Find("TypeOfGame2").renderer.enabled = false;
				goalsprite.spriteName = "collect";
				guanqiamubiao.text =  LanguageManager.CollectinMovesText;
			}
		}
		if(goalType.Contains("StepSnowSlide"))
		{
			GameObject.Find("TypeOfGame").renderer.enabled = false;
			GameObject.Find("TypeOfGame2").renderer.enabled = false;
			goalsprite.spriteName = "enter_bingkuai"; 
			guanqiamubiao.text = LanguageManager.huodongmubiao2;
			Enter_event.GetComponent<UISprite>().spriteName = "enter_dataowang";
		}

		// StepByStep goals hide the top list that was activated above.
		if(goalType.Contains("StepByStep"))
		{
			GameObject.Find("TypeOfGame").renderer.enabled = false;
			GameObject.Find("TypeOfGame2").renderer.enabled = false;
			goalsprite.spriteName = "collect"; 
			guanqiamubiao.text = LanguageManager.sbsTarget01;
			dlgTopList.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Waits 0.5 seconds, then requests the top list with an offset gate id: every-day levels add
	/// 2000 and activity levels add 1000. Activity level 7 becomes 1007, and every-day level 3
	/// becomes 2003.
	/// </summary>
	IEnumerator GetToplist()
	{
		yield return new WaitForSeconds(0.5f);
		if(elSingleton<elNetManager>.Instance.IsReachable()) {
			int level = numberOfLevel;
			if(InGameManager.IsEveryDay) {
				level += 2000;
			}
			else if(InGameManager.IsActivity) {
				level += 1000;
			}
			FenvoBex.Packet_TopList_CS req = new FenvoBex.Packet_TopList_CS();
			req.m_guid = elSingleton<Player>.Instance.GetGuid();
			req.m_gate = (uint)level;
			req.m_opType = 1;
			elSingleton<elNetManager>.Instance.Send(req.PacketToByte());
		}
	}
	
	/// <summary>
	/// These handlers are callbacks passed to dlgBox.Show.
	/// </summary>
	private void NoEveryDayTicket(object sender,EventArgs d)
	{
		Debug.Log("no ticket---------------");
	}
	private void NoTili(object sender,EventArgs d)
	{
		ShowTili();
	}
	
	/// <summary>
	/// Shows the not-enough-gold box, whose callback opens the shop.
	/// </summary>
	public void NoMoneyBox()
	{
		dlgBox.Show(true, LanguageManager.lackgoldText, NoMoney);
	}
	
	private void NoMoney(object sender,EventArgs d)
	{
		ShowShop();
	}
	
	public void NoGemBox()
	{
		dlgBox.Show(true, LanguageManager.lackgemText, NoGem);
	}
	
	/// <summary>
	/// Opens the shop on its gem page, setting m_type to 0 first.
	/// </summary>
	private void NoGem(object sender,EventArgs d)
	{
		if(dlgShop)
		{
			dlgShop.m_type = 0;
			dlgShop.DoButtonGem(null);
		}
	}
	
	/// <summary>
	/// Checks stamina for normal levels only and uses up a daily ticket for every-day levels. It
	/// then grants each selected item, closes the panel, records the level and world for the game
	/// scene, and starts loading.
	/// </summary>
	public void DoButtonPlay(GameObject obj)
	{
		if(SoundManager.soundOn)
		{
			soundEnter1.Play();
		}
		if(elSingleton<Player>.Instance.GetTili() <= 0 && !InGameManager.IsActivity)
		{
			dlgBox.Show(true, LanguageManager.lacktiliText, NoTili, null, true, false);
			return;
		}
		
		if(InGameManager.IsEveryDay)
		{
			if(elSingleton<Player>.Instance.GetEveryDayTicket(numberOfLevel) <= 0)
			{
				dlgBox.Show(true, LanguageManager.huodongFinshedText, NoEveryDayTicket, null, true, false);
				return;
			}
			elSingleton<Player>.Instance.UseEveryDayTicket(numberOfLevel);
		}
		
		// 临时道具的加入
		for(int i = 0; i < TempItemToolsCount; ++i)
		{
			if(m_ItemTools[i].IsSelect())
			{
				// Gold is charged per selected item unless an item tutorial is running. A failed
				// charge skips only that item.
				if(m_IsItemTeach == false && elSingleton<Player>.Instance.SpendGold(m_ItemTools[i].GetMoney()) == false)
				{
					continue;	// 必须有足够的钱
				}
				
				if(m_ItemTools[i].IsBuff())
				{
					elSingleton<Player>.Instance.SetBuffItemCount((int)m_ItemTools[i].GetProp(),m_ItemTools[i].GetCount());
					
				}
				else
				{
					elSingleton<Player>.Instance.SetTempItemCount((int)m_ItemTools[i].GetProp(),m_ItemTools[i].GetCount());
				}
			}
		}
		
		if(dlgTopList)
		{
			dlgTopList.Clear();
		}
		if(Toolsbutton)
		{
			Toolsbutton.SetActive(true);
		}
		dlgEnterMenu.SetActive(false);
		
		// The game scene reads these two values. The analytics call records them as "world,level",
		// for example "1,12".
		InGameManager.LoadLevel = numberOfLevel;
		InGameManager.LoadWorld = numberOfWorld;
		
		DoGameLoading();
		
		DCLevels.begin(InGameManager.LoadWorld.ToString() + "," + InGameManager.LoadLevel.ToString());
	}
	
	/// <summary>
	/// True for levels 1 to 6 and for levels 8, 9, 10, 11, 12, 14, 16, 18, 22 and 24.
	/// </summary>
	public bool IsTeachLevel()
	{
		if(numberOfLevel <= 6 || numberOfLevel == 8 || numberOfLevel == 9 || numberOfLevel == 10
			|| numberOfLevel == 11 || numberOfLevel == 12 || numberOfLevel == 14 || numberOfLevel == 16
			|| numberOfLevel == 18 || numberOfLevel == 22 || numberOfLevel == 24 )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Calls the Java method UnityExit on the current Android activity through JNI, which only
	/// works in an Android player.
	/// </summary>
	public void DoButtonGuankaClose(GameObject obj)
	{
		AndroidJavaClass jo=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity=jo.GetStatic<AndroidJavaObject>("currentActivity"); 
        currentActivity.Call("UnityExit", new object[] {currentActivity});
	}
	
	public void DoButtonLuck(GameObject obj)
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		dlgLuck.Show(true);
	}
	
	public void DoButtonBack()
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		Invoke("loadBack", 1f);
	}
	
	void Update()
	{
		if(GetCurDragging())
		{
			MoveBackGround();
			UpdateWorldDown();
		}
	}
	
	/// <summary>
	/// Plays the exit animation of every child named "Holder kockica loading" + index, 0.01 seconds
	/// apart. Each index is drawn at random from a list of those not yet used, so each child plays
	/// once. LoadingActive stays true until 0.5 seconds after the last one.
	/// </summary>
	IEnumerator LoadingAnimacijaIzlaz() // 启动时候的加载界面消失
	{
		LoadingActive = true;
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundLoadingOdlazi").audio.Play();
		}
		 
		yield return new WaitForSeconds(1f);

		GameObject loading = GameObject.Find("loading").gameObject;
		List<int> nizKraj = new List<int>();
		
		for(int i = 0; i < loading.transform.childCount; i++)
		{
			 nizKraj.Add(i);
		}
		
			for(int i = 0; i < loading.transform.childCount; i++)
			{
				int range = UnityEngine.Random.Range(0, nizKraj.Count);
				int val = nizKraj[range];
				nizKraj.RemoveAt(range);
				loading.transform.FindChild("Holder kockica loading"+val).GetComponentInChildren<UnityEngine.Animation>().Play("Loading se sklanja");
				yield return new WaitForSeconds(0.01f);
			}
		
		
		yield return new WaitForSeconds(0.5f);

		LoadingActive = false;
	}
	
	/// <summary>
	/// Without a loading dialog it loads GameScene directly. Otherwise it shows the loading mask in
	/// the MapToGame state and requests today's horoscope if none is cached.
	/// </summary>
	public void DoGameLoading()
	{
		if(!dlgLoading)
		{
			Application.LoadLevel("GameScene");
			return;
		}
		dlgLoading.SetActive(true);
		elSingleton<Player>.Instance.LoadingState = LoadingEnum.MapToGame;
		GameObject panel = dlgLoading.transform.Find("panel_loading_mask").gameObject;
		panel.GetComponent<dlgLoading>().DoLoading();
		if(GameManager.instance.m_Horoscope == null)
		{
			 GameManager.instance.Horoscope(elSingleton<Player>.Instance.GetConstell(), "today");
		}
	}
	
	
	/// <summary>
	/// Waits 2.5 seconds in total, then starts loading the game.
	/// </summary>
	IEnumerator LoadingAnimacijaPojavljivanje()
	{
		
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundLoadingOdlazi").audio.Play();
		}
		
		yield return new WaitForSeconds(2f);
		
		yield return new WaitForSeconds(0.5f);
		
		DoGameLoading();
	}

	/// <summary>
	/// Plays several animations backwards to leave the world view, re-enables the selected world's
	/// collider and clears the selection, then snaps by 0 and by 1 world in sequence before
	/// resetting the unlock state to -1.
	/// </summary>
	IEnumerator MoveToNext()
	{
		NivoiHolder.animation.Stop();
		
		UnityEngine.GameObject.Find("ButtonBack").animation["buttonBackEnters"].speed = -1;
		UnityEngine.GameObject.Find("ButtonBack").animation["buttonBackEnters"].normalizedTime = 1f;
		UnityEngine.GameObject.Find("ButtonBack").animation.Play("buttonBackEnters");
		UnityEngine.GameObject.Find("Texture Mapa pozadina monitor").animation["Monitor odlazi"].speed = -1;
		UnityEngine.GameObject.Find("Texture Mapa pozadina monitor").animation["Monitor odlazi"].normalizedTime = 1f;
		UnityEngine.GameObject.Find("Texture Mapa pozadina monitor").animation.Play("Monitor odlazi");
		NivoiHolder.transform.position = new Vector3(12.5f,-8.4042f,2.24395f);
		
		InsideWorld = false;
		selectedWorld.collider.enabled = true;
		selectedWorld.animation.Stop();
		selectedWorld.animation["Svet se vraca"].speed = 1f;
		selectedWorld.animation["Svet se vraca"].normalizedTime = 0f;
		selectedWorld.animation.Play("Svet se vraca");
		selectedWorld = null;
		numberOfWorld = -1;
		
		GameObject.Find("Mapa leteci tanjir2").animation["Leteci tanjir mapa warp nazad"].speed = 1f;
		GameObject.Find("Mapa leteci tanjir2").animation["Leteci tanjir mapa warp nazad"].normalizedTime = 0f;
		GameObject.Find("Mapa leteci tanjir2").animation.Play("Leteci tanjir mapa warp nazad");
		
		animation["Mapa Worp kamera"].speed = 1f;
		animation["Mapa Worp kamera"].normalizedTime = 0f;
		animation.Play("Mapa Worp kamera nazad");
		
		leteciTanjir.GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("WARP").GetComponent<Animator>().speed = 1f;
		GameObject.Find("WARP").GetComponent<Animator>().Play("Warp pozadina nazad",0,0f);
		
		yield return StartCoroutine(SnapToWorldButton (0));
		yield return StartCoroutine(SnapToWorldButton (1));

		animiranjeOtkljucavanja = -1;
	}

	/// <summary>
	/// Adds the world to the unlock queue, starting the animation only when the queue was empty or
	/// null. Otherwise the running animation picks it up when it finishes. OtkljucajSvetReg does
	/// the same.
	/// </summary>
	IEnumerator OtkljucajSvet(int animOtk)
	{
		if(toUnlock != null)
		{
			if(toUnlock.Count == 0)
			{
				Debug.Log (4444);
				toUnlock.Add (animOtk);
				StartCoroutine(OtkljucajSvetNow(animOtk));
			}
			else
			{
				Debug.Log (6666);
				toUnlock.Add (animOtk);
			}
		}
		else
		{
			Debug.Log (333);
			toUnlock = new List<int>();
			toUnlock.Add (animOtk);
			StartCoroutine(OtkljucajSvetNow(animOtk));
		}
		
		yield return null;
	}
	
	IEnumerator OtkljucajSvetReg(int animOtk)
	{		
		if(toUnlock != null)
		{
			if(toUnlock.Count == 0)
			{
				Debug.Log (4444);
				toUnlock.Add (animOtk);
				StartCoroutine(OtkljucajSvetNow(animOtk));
			}
			else
			{
				Debug.Log (6666);
				toUnlock.Add (animOtk);
			}
		}
		else
		{
			Debug.Log (333);
			toUnlock = new List<int>();
			toUnlock.Add (animOtk);
			StartCoroutine(OtkljucajSvetNow(animOtk));
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Records in PlayerPrefs that this world's unlock animation played. A world with star1 above 0
	/// stops here.
	/// </summary>
	IEnumerator OtkljucajSvetNow(int animOtk)
	{
		Debug.Log ("Njaaaa" + animOtk);
		
		PlayerPrefs.SetInt("world" + animOtk + "UnlockedAnim",1);
		PlayerPrefs.Save();
		
		if(PlayerPrefs.GetInt("world"+(animOtk)+"star1") > 0)
		{
			Debug.Log (11111);
			yield break;
		}
		
		switch(animOtk)
		{
			case 2:
				skipDeactive2 = true;
				MapaSvetovi_2.SetActive(true);
				break;
			case 3:
				skipDeactive3 = true;
				MapaSvetovi_3.SetActive(true);
				break;
			case 4:
				skipDeactive4 = true;
				MapaSvetovi_4.SetActive(true);
				break;
			case 5:
				skipDeactive5 = true;
				MapaSvetovi_5.SetActive(true);
				break;
			case 6:
				skipDeactive6 = true;
				MapaSvetovi_6.SetActive(true);
				break;
			case 7:
				skipDeactive7 = true;
				MapaSvetovi_7.SetActive(true);
				break;
		}
		
		// The star counter starts at scale 0 and the planet is dimmed to 0.3 grey before the
		// reveal.
		GameObject.Find("skupljeneZvezde" + animOtk).transform.localScale = Vector3.zero;
		GameObject.Find("Mapa Svetovi_" + animOtk).GetComponent<SpriteRenderer>().color = new Color(0.3f,0.3f,0.3f);
		yield return null;
		
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundUnlockPlanet").audio.Play();
		}
		
		GameObject.Find("LevelIndicator0").GetComponent<SpriteRenderer>().sprite = notSelectedIndicator;
		GameObject.Find("LevelIndicator" + (animOtk-1)).GetComponent<SpriteRenderer>().sprite = selectedIndicator;
		
		// The impulse grows with the distance between worlds: moving from world 0 to world 2
		// pushes by -200.
		glavaZaAnimiranje.rigidbody.AddForce(((currentWorld - (animOtk-1))*100),0,0,ForceMode.Impulse);
		
		// Lerps 20% of the way each frame towards y = -6 × (world - 1), snapping once within 0.05.
		// World 3 ends at y -12.
		while(worldsHolder.transform.localPosition != Vector3.down * (animOtk-1) * 6)
		{
			worldsHolder.transform.localPosition = Vector3.Lerp(worldsHolder.transform.localPosition,Vector3.down * (animOtk-1) * 6, 0.2f);
			if(Vector3.Distance(worldsHolder.transform.localPosition,Vector3.down * (animOtk-1) * 6) < 0.05f)
			{
				worldsHolder.transform.localPosition = Vector3.down * (animOtk-1) * 6;
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		leteciTanjir.transform.parent.localPosition = new Vector3(6 * (animiranjeOtkljucavanja-1), 2.790409f, 1f);
		
		leteciTanjir.animation.PlayQueued("Mapa tanjir se javlja",QueueMode.PlayNow);
		
		currentWorld = (animOtk-1);
		
		yield return new WaitForSeconds(0.2f);
		
		GameObject.Find("Mapa Svetovi_" + animOtk).transform.GetChild(0).animation["kad otkljuca svet"].speed = 1f;
		GameObject.Find("Mapa Svetovi_" + animOtk).transform.GetChild(0).animation.Play("kad otkljuca svet");
		float val = 0f;
		GameObject.Find("Mapa Svetovi_" + animOtk).collider.enabled = true;
		float cc = GameObject.Find("Mapa Svetovi_" + animOtk).GetComponent<SpriteRenderer>().color.r;
		
		// Over 20 frames, val goes from 0 to 1 in steps of 0.05 while the planet colour brightens
		// by the same step. The colour is then set to white.
		while(val < 1f)
		{
			GameObject.Find("Mapa Svetovi_" + animOtk).GetComponent<SpriteRenderer>().color = new Color(cc + 0.05f, cc + 0.05f, cc + 0.05f);
			GameObject.Find("skupljeneZvezde" + animOtk).transform.localScale = new Vector3(val + 0.05f, val + 0.05f, val + 0.05f);
			cc += 0.05f;
			val += 0.05f;
			yield return new WaitForEndOfFrame();
		}
		
		GameObject.Find("Mapa Svetovi_" + animOtk).GetComponent<SpriteRenderer>().color = Color.white;
		
		LoadStars();
		
		string queueText = string.Empty;
		foreach(int world in toUnlock)
		{
			queueText = queueText + world + "###";
		}
		Debug.Log(queueText);
		// The finished head entry is removed. The next queued world starts, or the unlock state
		// returns to -1 when the queue is empty.
		toUnlock.RemoveAt(0);
		queueText = string.Empty;
		foreach(int world in toUnlock)
		{
			queueText = queueText + world + "###";
		}
		Debug.Log(queueText);
		
		if(toUnlock.Count > 0)
		{
			StartCoroutine(OtkljucajSvetNow(toUnlock[0]));
		}
		else
		{
			animiranjeOtkljucavanja = -1;
		}
	}
	
	/// <summary>
	/// Plays the star-collection sequence for the world in animiranjeOtkljucavanja, then unlocks
	/// later worlds in order. World 2 follows world 1 with no star requirement, and worlds 3 to 7
	/// need 50, 90, 130, 170 and 210 stars. Each unlock happens only once, guarded by its
	/// "UnlockedAnim" key.
	/// </summary>
	IEnumerator OtkljucajZvezde()
	{
		GameObject.Find("LevelIndicator0").GetComponent<SpriteRenderer>().sprite = notSelectedIndicator;
		GameObject.Find("LevelIndicator" + (animiranjeOtkljucavanja-1)).GetComponent<SpriteRenderer>().sprite = selectedIndicator;
		
		worldsHolder.transform.localPosition = new Vector3(0,(float)(-6 * (loadSvetUcitavanje - 1)),0);
		
		numberOfWorld = loadSvetUcitavanje;
		
		yield return new WaitForSeconds(2f);
		
		GameObject.Find("nivoZvezda").transform.Translate(-50,0,0);
		GameObject.Find("nivoZvezda").transform.parent = GameObject.Find("Svetovi").transform;
		GameObject.Find("nivoZvezda").animation.Play();
		nastavi1 = true;
		

		GameObject.Find("dodaci novi_5").animation.Play();
		GameObject.Find("skupljeneZvezde" + animiranjeOtkljucavanja).animation.Play();
		// Keeps the text before the first '/' and appends "/60", so "45/30" becomes "45/60".
		char[] delimiter = new char[] { '/' };
		string[] splitedText = GameObject.Find("skupljeneZvezde" + animiranjeOtkljucavanja).GetComponent<TextMesh>().text.Split(delimiter);
		GameObject.Find("skupljeneZvezde" + animiranjeOtkljucavanja).GetComponent<TextMesh>().text = splitedText[0] + "/60";
		GameObject.Find("skupljeneZvezde" + animiranjeOtkljucavanja).transform.GetChild(0).
			GetComponent<TextMesh>().text = splitedText[0] + "/60";
		
		yield return new WaitForSeconds(0.5f);
		
		if(animiranjeOtkljucavanja == 1)
		{
			Debug.Log (2222);
			if(PlayerPrefs.HasKey("world2UnlockedAnim") == false)
			{
				Debug.Log (1111);
				PlayerPrefs.SetInt("world2star1", 0);
				PlayerPrefs.SetInt("world2Unlocked", 2);
				PlayerPrefs.Save();
				animiranjeOtkljucavanja = 2;
				
				yield return StartCoroutine(OtkljucajSvet(animiranjeOtkljucavanja));
			}
		}	

		if (animiranjeOtkljucavanja == 2 && totalStars >= 50 && PlayerPrefs.HasKey("world3UnlockedAnim") == false)
		{
			PlayerPrefs.SetInt("world3star1", 0);
			PlayerPrefs.SetInt("world3Unlocked", 2);
			PlayerPrefs.Save();
			animiranjeOtkljucavanja = 3;

			yield return StartCoroutine(OtkljucajSvet(animiranjeOtkljucavanja));
		}
		
		if(animiranjeOtkljucavanja == 3 && totalStars >= 90 && PlayerPrefs.HasKey("world4UnlockedAnim") == false)
		{
			PlayerPrefs.SetInt("world4star1", 0);
			PlayerPrefs.SetInt("world4Unlocked", 2);
			PlayerPrefs.Save();
			animiranjeOtkljucavanja = 4;
			
			yield return StartCoroutine(OtkljucajSvet(animiranjeOtkljucavanja));
		}
		
		if(animiranjeOtkljucavanja == 4 && totalStars >= 130 && PlayerPrefs.HasKey("world5UnlockedAnim") == false)
		{
			PlayerPrefs.SetInt("world5star1", 0);
			PlayerPrefs.SetInt("world5Unlocked", 2);
			PlayerPrefs.Save();
			animiranjeOtkljucavanja = 5;
			
			yield return StartCoroutine(OtkljucajSvet(animiranjeOtkljucavanja));
		}
		
		if(animiranjeOtkljucavanja == 5 && totalStars >= 170 && PlayerPrefs.HasKey("world6UnlockedAnim") == false)
		{
			PlayerPrefs.SetInt("world6star1", 0);
			PlayerPrefs.SetInt("world6Unlocked", 2);
			PlayerPrefs.Save();
			animiranjeOtkljucavanja = 6;
			
			yield return StartCoroutine(OtkljucajSvet(animiranjeOtkljucavanja));
		}
		
		if(animiranjeOtkljucavanja == 6 && totalStars >= 210 && PlayerPrefs.HasKey("world7UnlockedAnim") == false)
		{
			PlayerPrefs.SetInt("world7star1", 0);
			PlayerPrefs.SetInt("world7Unlocked", 2);
			PlayerPrefs.Save();
			animiranjeOtkljucavanja = 7;
			
			yield return StartCoroutine(OtkljucajSvet(animiranjeOtkljucavanja));
		}
			
		LoadStars();
		
		animiranjeOtkljucavanja = -1;
	}
	
	/// <summary>
	/// Snaps the active panel to a whole page after a drag. A fling with |forceY| &gt; 30 moves one
	/// page in its direction. Otherwise a drift of more than 20% of a page from the current page
	/// picks the neighbour, and anything less rounds to the nearest page.
	/// </summary>
	IEnumerator SnapToWorld()
	{
		if(GameObject.Find("nivoZvezda") != null)
		{
			Destroy(GameObject.Find("nivoZvezda"));
		}
		yield return null;
		
		userScrolControl = false;
		float snapToValue;
		if(Mathf.Abs(forceY) > 30)
		{
			snapToValue = Mathf.RoundToInt(GetCurPanel().transform.localPosition.y / PageHeight) + Mathf.Sign(forceY);
		}
		else if((GetCurTypeWorld() * -PageHeight - GetCurPanel().transform.localPosition.y) < -0.2f * PageHeight)
		{
			snapToValue = (int)(GetCurPanel().transform.localPosition.y / PageHeight);
		}
		else if((GetCurTypeWorld() * -PageHeight - GetCurPanel().transform.localPosition.y) > 0.2f * PageHeight)
		{
			snapToValue = (int)(GetCurPanel().transform.localPosition.y / PageHeight) - 1;
		}
		else
		{
			snapToValue = Mathf.RoundToInt(GetCurPanel().transform.localPosition.y / PageHeight);
		}
		// The target is kept between page 0 and page (world count - 1).
		if(snapToValue>0)snapToValue = 0;
		
		if(snapToValue < -1 * GetWorldCount() + 1)
		{
			snapToValue = -1f * GetWorldCount() + 1;
		}
		// 磁铁效果 start
		while(GetCurPanel().transform.localPosition != Vector3.up * (snapToValue) * PageHeight)
		{
			GetCurPanel().transform.localPosition = Vector3.Lerp(
				GetCurPanel().transform.localPosition,
				Vector3.up * (snapToValue) * PageHeight,
				10*Time.deltaTime);
			for(int i = 0;i < m_MapScroll.Length; i ++ )
			{
				m_MapScroll[i].ScrollObj.transform.localPosition = Vector3.Lerp(
				m_MapScroll[i].ScrollObj.transform.localPosition,
				Vector3.up * (snapToValue) * PageHeight * m_MapScroll[i].ScrollBili,
				10*Time.deltaTime);
			}
			if(Vector3.Distance(GetCurPanel().transform.localPosition,Vector3.up * (snapToValue) * PageHeight) < 
				0.2f * PageHeight)
			{
				GetCurPanel().transform.localPosition = Vector3.up * (snapToValue) * PageHeight;
				for(int i = 0;i < m_MapScroll.Length; i ++ )
				{
					m_MapScroll[i].ScrollObj.transform.localPosition = Vector3.up * (snapToValue) * PageHeight * m_MapScroll[i].ScrollBili;
				}
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}// end
		
		// The page index is the negated snap value.
		SetCurTypeWorld((int)(-snapToValue));
		
		userScrolControl = true;
	}
	
	/// <summary>
	/// Moves to world currentWorld + vred, clamped to 0..7. It updates the indicators, pushes the
	/// head, and lerps worldsHolder to y = -6 × target and SpaceHolder to x = 1 - target / 2.5. For
	/// target 2 these are y -12 and x 0.2.
	/// </summary>
	IEnumerator SnapToWorldButton(int vred)
	{
		if(GameObject.Find("nivoZvezda") != null)
		{
			Destroy (GameObject.Find("nivoZvezda"));
		}
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundSwooshPlanet").audio.Play();
		}
		userScrolControl = false;
		float snapToValue = currentWorld;
		snapToValue += vred;
		if(snapToValue < 0)
			snapToValue = 0;
		if(snapToValue > 7)
			snapToValue = 7;
							
			GameObject.Find("LevelIndicator" + currentWorld).GetComponent<SpriteRenderer>().sprite = notSelectedIndicator;
			GameObject.Find("LevelIndicator" + (int)snapToValue).GetComponent<SpriteRenderer>().sprite = selectedIndicator;
			glavaZaAnimiranje.rigidbody.AddForce(((currentWorld - (int)snapToValue)*100),0,0,ForceMode.Impulse);
			
			while(worldsHolder.transform.localPosition != Vector3.down * (snapToValue) * 6)
			{
				worldsHolder.transform.localPosition = Vector3.Lerp(worldsHolder.transform.localPosition,
					Vector3.down * (snapToValue) * 6, 10*Time.deltaTime);
				SpaceHolder.transform.position = Vector3.Lerp(SpaceHolder.transform.position,
					new Vector3(1f - snapToValue / 2.5f, 0f, 9.424f), 10 * Time.deltaTime);
				if(Vector3.Distance(worldsHolder.transform.localPosition,Vector3.down * (snapToValue) * 6) < 0.05f) {
					worldsHolder.transform.localPosition = Vector3.down * (snapToValue) * 6;
				} else {
					yield return new WaitForEndOfFrame();
				}
			}
			
			leteciTanjir.transform.parent.localPosition = new Vector3(6 * (int)snapToValue, 2.790409f, 1f);
			
			leteciTanjir.animation.PlayQueued("Mapa tanjir se javlja",QueueMode.PlayNow);
			
			GameObject.Find("WARP leteceg tanjira").GetComponent<Animator>().Play("Worp za leteci tanjir",0,0f);
			
			currentWorld = (int)snapToValue;
			
			// On world 5 a random value from 0 to 79 picks one of four texts, each with a
			// one-in-four chance. Values of 60 and above keep myCakeText.
			if(snapToValue == 5)
			{
				string text_ = LanguageManager.myCakeText;
				int val = UnityEngine.Random.Range(0,80);
				if(val < 20)
				{
					text_ = LanguageManager.commingSoonText;
				}
				else if(val < 40)
				{
					text_ = LanguageManager.notCakeText;
				}
				else if(val < 60)
				{
					text_ = LanguageManager.cherryCakeText;
				}
				
				GameObject.Find("funnyText").GetComponent<TextMesh>().text = text_;
				TextMeshExtensions.AdjustFontSize(GameObject.Find("funnyText").GetComponent<TextMesh>(), true, true);
			}
			
		userScrolControl = true;
	}
}
