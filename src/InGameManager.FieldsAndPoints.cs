/*
 * Holds the match-board manager's state and its scoring path. Most fields are editor-assigned
 * references to effects, sounds, dialogs, tutorial objects and event tuning lists. The static
 * fields (score, moves, seconds, pause and level flags) are shared by every instance. Either
 * AddPoints overload multiplies the awarded points by a combo counter that rises on every call,
 * adds the result to the turn total and the global score, and plays the score animations. For
 * Normal and PointsTurns levels it also resizes the energy bar. It then calls UpdateScoreRate,
 * which lights up to three stars against StarsLimit and picks one of ten progress-bar sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Time = UnityEngine.Time;


public partial class InGameManager : MonoBehaviour
{
	#region Public Fields
	// Editable stuff
	public int brojKolona = 9;
	public int brojRazlBoja = 6;
	public int brojVrsta = 9;
	/// <summary>
	/// Static, so this and the other static fields below are shared by every InGameManager, and
	/// their initializers run once per application domain, not each time a manager is created.
	/// </summary>
	public static bool paused = false;
	public static int LoadLevel = 0;
	public static int LoadWorld = 1;
	public static bool readyToFall = true;
	public static bool endOfGame = false;
	public static int movesSoFar = 50;
	public static int startMoves = 50;
	public static int startSeconds = 500;
	public static int secondsSoFar = 500;
	public int potrebanBrZaLanac = 3;
	public float idleTime = 3.0f;
	public float idleStartTime = 4.0f;
	[HideInInspector]
	private float levelScoreCap = 200;
	public static bool killBomb = false;
	public bool win = false;
	public static bool NextLevel = false;
	public static int NeedNextLevel = 0;
	private float speedUpRocket;
	public GameTypes tipNivoa = GameTypes.PointsTurns;
	public static int levelInRow = 0;
	/// <summary>
	/// Running total that AddPoints adds to and writes into scoreSoFar; UpdateScoreRate compares it
	/// against StarsLimit on every level type except ActivityRocket.
	/// </summary>
	public static int score = 0;
	public static int startStars = -1;
	public static int whatMusic = 2;
	private static Vector2 selektovanaLoptica = new Vector2(-1f, -1f);

	/// <summary>
	/// Static events keep each subscriber reachable until it unsubscribes, so a handler attached by
	/// a scene object has to be removed when that object goes away.
	/// </summary>
	public static event EventHandler EndOfMove;
	public static event EventHandler EndOfMoveRocket;
	#endregion

	#region Private Fields

	/// <summary>
	/// Although grouped under Private Fields, this and destroyAgain are public static and can be
	/// read or written from any class.
	/// </summary>
	public static int animacija = 0;
	public static bool destroyAgain = false;
	private int linshi = 0;
	private int aktivneBombe = 0;
	private bool animiranjeDoKraja;

	private GameObject m_Camera = null;
		
	public Animation animaCamera;
	public GameObject animaScore;
	public Animation animaCameraEffect;
	public int m_TempMoney = 0;
	public int TempItemToolsCount = 0;

	public UITweener enterTweener;
	public GameObject dlgHelptips;

	public ItemTempTools[] m_ItemTempTools;
	private string cheatString = "";
	/// <summary>
	/// Starts at 1; each AddPoints call uses the current value and then raises it by one, so three
	/// 10-point awards in a row add 10, 20 and 30.
	/// </summary>
	private int comboMultiplier = 1;

	private GameObject m_shuoming ;
	private UISprite[] EnterMenuStars;

	public GameObject bljesak;
	public ParticleSystem bljesakBomba;
	public ParticleSystem bljesakCrnaUbija;
	public ParticleSystem bljesakHorizontalna1;
	public ParticleSystem bljesakHorizontalna2;
	public ParticleSystem bljesakHorizontalna3;
	public ParticleSystem bljesakKameleon;
	public ParticleSystem bljesakKamenPuca;
	public ParticleSystem bljesakKamenPuca1;
	public ParticleSystem breakIce;
	public GameObject huoqiuluoxia;

	public GameObject cellLianxian;
	public GameObject effFlydian;

	/// <summary>
	/// Played on every AddPoints call, whatever level type is running.
	/// </summary>
	public ParticleSystem bljesakPoeni;

	public ParticleSystem bljesakSpecijalna;
	public ParticleSystem bljesakVertikalna1;
	public ParticleSystem bljesakVertikalna2;
	public ParticleSystem bljesakVertikalna3;
	//eff 
	ParticleSystem eff_xishouguangci;	//吸收光圈 一个
	ParticleSystem eff_zhongjianliang;	//中间亮 4个
	ParticleSystem eff_xishouguangquan;	//吸收光圈 四个小的
	ParticleSystem tubiao_dianji ;	//进度条的图标 点亮
	ParticleSystem tubiao_xuanzhong ;	//进度条的图标 选中
	/// <summary>
	/// Marker that UpdateScoreRate moves to the progress-bar step matching the current score.
	/// </summary>
	ParticleSystem effect_jindutiao ;	//进度条的特效
	/// <summary>
	/// Position that effect_jindutiao returns to when progress falls below one tenth of the top
	/// star limit.
	/// </summary>
	Vector3 jindutiao_position ;	//进度条的初始位置

	//背景的特效
	public GameObject m_BackEff;
	public GameObject m_BackEff2;
	public GameObject m_BackEff3;
	public GameObject m_BackEff4;

	GameObject enter_star01 ;
	GameObject enter_star02 ;
	GameObject enter_star03 ;

	List<GameObject> m_BackEffList1 ;	//进入界面用的集合
	List<GameObject> m_BackEffList2 ;	//进入界面用的集合

	private int 			bombDefault;
	private float 			bombDropRate;
	public int 				bombOnScreen = 0;
	public int[,] 			transferBeginPos;
	public int[,] 			transferEndPos;
	public int[] 			bringDownStartPos;
	public int[] 			bringDownEndPos;
	public int 				bringDownNumber = 0;
	public int 				bringDownNumberToSpawn;
	public int 				bringDownOnScreen;
	public int 				bringFromPrevious;
	public int 				bringdownpoints = 0;
	public int 				jellypoints = 0;
	public int 				killbombpoints = 0;

	private static int brojGrananja;
	public static List<GemScript> brojLopticaKojeSeKrecu;
	private static int brojPomerenihLoptica;
	public GemColorEnum[] brojassembly;
	public float brojLRSym;
	public float brojUDSym;
	public static float brzinaPada;
	public static float brzinaRokade;
	public GameObject chameleonMarkPrefab;
	private float chameleonRate = 0.00f;
	private bool checkForMoves;
	private GameObject clickedOn;
	public int CollectCandyCount = 0;

	public CandyForCollecting[] collectCandy;

	public ItemTools[] m_ItemTools ;

	private SpriteRenderer comboSpriteRenderer;
	private Animator comboAnimator;
	public Sprite[] comboSprites;
	public static GemColorEnum destroyedBoja;
	private bool destroyedContagious = false;
	public GameObject donjaIvice;
	public GameObject dropDownAlien;
	private static int duzinaLanca;
	public bool EndOfSeccess = false;
	public bool endRocketGame = false;
	private bool firsClick;
	public bool foundContagious = false;
	public GemScript[,] maybeHave;
	public GemScript[,] glavnaMatrica;
	public GameObject HolderKill;
	public GameObject HolderMake;
	public GameObject HolderShuffle;
	private float idle;
	private float idleStart;
	private bool inAppOut;
	public GameObject intro2;
	private bool isCorutineRunning;
	private Transform iviceDonjeParent;
	public Sprite jelly;
	public Sprite jelly2;
	public GemScript[,] jellyMatrica;
	public Sprite killActiveSprite;
	public GameObject killerBomb;
	private bool killSwitchDrag = false;
	private float killSwitchStart = 3.387394f;
	public Sprite killUnactiveSprite;
	public PropToolsEnum m_PropToolsState;
	private int CurProperState = -1;
	GameObject  m_KillOneEff;
	private int m_PropPlan;

	public GameObject BackEmpty;
	public GameObject PropSwitch;
	Vector2 PropSelectGem;

	Coroutine korutinaKamen;
	private bool kupovinaSrca;
	private List<GemScript> listaZaShuffle;
	private Animator listicZaPoteze;
	public GameObject loadingStuff;
	public static bool IsActivity = false;
	public static bool IsEveryDay = false;
	public GameObject lopticaObjekat;
	private Transform lopticeHolder;
	public Sprite makeActiveSprite, makeUnactiveSprite;
	private float makeSpecialStart = 6.693573f;
	private bool makeSpecialDrag = false;
	public GameObject malecakBroji;
	private Animator maleckiAlien;
	public Sprite musicOffSprite;
	public Sprite musicOnSprite;
	public int numberOfSpecial;
	private Vector2 objectToCheck1;
	private Vector2 objectToCheck2;
	private bool onece;
	private bool onlyOnce = false;
	private bool outOfLives = false;
	private int[] overTable;
	public GameObject localHolder;
	public GameObject toolBar;
	public bool NAllowGemDes;
	private bool Exit;
	private bool ResetEd;
	public GameObject pauzaHolder;
	/// <summary>
	/// Collects the same multiplied points that go into score.
	/// </summary>
	private int pointsInTurn;
	private static Vector2[] pomereneLoptice;
	public static bool potezDozvoljen;
	public int CheckNullNum = 0;
	public List<Vector3> pozicijeZaKamenPartikle;
	private List<Vector2> pozicijeZaShuffle;
	private Vector3 pozitionOutside;
	public float previousLoptice;
	private static bool pronadjenLanac;
	public int proveraLanaca;
	public bool proveriLance;
	private bool proveriLanceSmall = false;
	public bool proveriRupe;
	private bool pustiPrase = false;
	private float reapeat;
	public bool restarting;
	private bool rocketEndMove = false;
	public int rocketOnScreen = 0;
	public Vector2[] rocketPositions;
	public GameObject[] rocketPrefab;
	private float rocketRate = 0.00f;
	private bool rocketTurnHelper = false;
	private Vector3 scaleSave;
	public GameObject ScoreText;
	private bool setRocket = false;
	public Sprite shuffleActiveSprite;
	private bool shuffleDrag;
	private bool shuffleInThisMove;
	public Sprite shuffleUnactiveSprite;
	private float shuffleStart = 0.104497f;
	public bool shuffling;
	public AudioSource soundEnter;
	public AudioSource soundEnter1;
	public AudioSource soundFight;
	public AudioSource soundFight2;
	public AudioSource soundBegin;
	public AudioSource soundmapa;

	#region Audio
	public AudioSource soundBombAndBomb;
	public AudioSource soundBombAndSuper;
	public AudioSource soundConnect3Combo1;
	public AudioSource soundConnect3Combo1v2;
	public AudioSource soundConnect3Combo2;
	public AudioSource soundConnect3Combo3;
	public AudioSource soundConnect3Combo4;
	public AudioSource soundConnect3Combo5;
	public AudioSource soundDestroyBomb;
	public AudioSource soundDestroyFrozen;
	public AudioSource soundDestroyInfected;
	public AudioSource soundDestroyStone;
	public AudioSource soundDestroyStriped;
	public AudioSource soundDestroySuper;
	public AudioSource soundExcellent;
	public AudioSource soundLoading;
	public AudioSource soundLoadingOdlazi;
	public AudioSource soundMakeBomb;
	public AudioSource soundMakeInfected;
	public AudioSource soundMakeStriped;
	public AudioSource soundMakeSuper;
	public AudioSource soundMarvellous;
	public Sprite soundOffSprite;
	public Sprite soundOnSprite;
	public AudioSource soundReplaceWrong;
	public AudioSource soundStripedAndBomb;
	public AudioSource soundStripedAndStriped;
	public AudioSource soundStripedAndSuper;
	public AudioSource soundSuperAndSuper;
	public AudioSource soundSweet;
	public AudioSource soundTerrific;
	#endregion


	public GameObject SpecialAnimation;
	public string[] SpritesCandy;
	public string[] SpritesColor;
	public string[] SpritesType;
	public int startBringDown;
	public int startJelly;
	private float startPomeraj;
	/// <summary>
	/// Read by UpdateScoreRate at indices 0, 1 and 2, which must rise in that order for the star
	/// branches to work; index 2 also counts as a completely full progress bar.
	/// </summary>
	public int[] StarsLimit;
	private bool switchV;
	private UILabel timeSoFar;
	private UILabel turnSoFar;
	private UILabel scoreCapSoFar;
	public UILabel scoreSoFar;
	private int toRememberShuffle;
	public int totalCollect;
	private int totalJelly;
	private int totalSoFar;
 
	private GameObject TeachBian4xiao;
	private GameObject TeachDian4xiao;
	private GameObject TeachZaoqiu;
	private GameObject TeachJiaohuan1;
	private GameObject TeachJiaohuan2;
	private GameObject TeachJizhong;
	private GameObject Teachdiaoluo01; 
	private GameObject Teachdiaoluo02; 
	private GameObject Teachdiaoluo03; 
	private GameObject Teachbox;
	private GameObject Teachjineng;
	private GameObject Teach22list;
	private GameObject Teach5xiaolist;
	private GameObject TeachTxiaolist;
	private GameObject Teach4xiaolist;
	private GameObject Sprite3xiaoheng;
	private GameObject Teachdaoju1; 
	private GameObject Teachdaoju2; 
	private GameObject Teachdaoju3;
	private GameObject Teachdaoju4; 
	private GameObject Teachdaoju5; 
	private GameObject Teachyindaobushu;
	private GameObject Teachyindaomubiao;
	private GameObject TeachThreeXiao;
	private GameObject TeachForeXiao;
	private GameObject TeachForeXiao2;
	private GameObject TeachFiveXiao;
	private GameObject TeachFiveXiao2;
	private GameObject TeachTXiao;
	private GameObject TeachTXiao2;
	private GameObject TeachTeshu;
	private GameObject TeachJelly;
	private GameObject TeachFinish;
	private UILabel m_finishtext;
	public Material tutorialMaterijal;
	// we need to know if tutorijal is on
	private bool tutorijalActive = false;
	public GameObject tutorijalHolder;
	// we need to know if tutorjal is on this level 
	private int tutorijalNededOverride;
	private bool tutorijalOnThisLevel;
	private int TeachGemColorIdx;
	private GameObject target;
	private float targetPx1;
	private float targetPx2;
	private string m_TeachTwo;
	private string m_TeachOne;
	private string m_TeachThree;
	GameObject[] yindao_effect;
	GameObject m_YindaoBack;

	private float verovatnocaPadanja;
	private bool waitForNext;
	private Vector2 wherebomb;
	public GameObject znakZaDrop;
	public Sprite Zvezde3;
	private GameObject BtSkill;

	GameObject m_PassRecord;
	ParticleSystem m_cannonParticle;
	/// <summary>
	/// When true, AddPoints adds the raw points without the combo multiplier, although the
	/// multiplier still rises on each call.
	/// </summary>
	public bool JieSuaning;		//解锁  判断开始是否是解锁的启动的选项
	public GameObject dlgWinScorePass;
	public GameObject dlgWinSpriteEmo;
	public GameObject dlgWinNormal;
	public GameObject dlgLoseAgain;
	public GameObject dlgLoseConfirm;
	public GameObject dlgEvent;
	public GameObject dlgWinEvent;
	public GameObject dlgWinAgain;
	public DlgWin dlgWin;
	public DlgLose dlgLose;
	
	public GameObject Spritemubiao;
	public GameObject scoreCapText;
	private UISlider ScoreRate;
	/// <summary>
	/// Its spriteName is swapped between an empty name and hud_jindu1 to hud_jindu10 to draw how
	/// far the score has progressed.
	/// </summary>
	UISprite jindutiao;
	/// <summary>
	/// UpdateScoreRate reads indices 0 to 2 and looks for a child named jindutiao_xingxing under
	/// each one, so it needs three entries with that child.
	/// </summary>
	UISprite[] ScoreStars;
	public bool HaveTeachGem;
	public DlgTiliGoumai dlgTili;
	public DlgShop dlgShop;
	public GameObject m_dlgLoading;
	public DlgBox dlgBox;
	public GameObject dlgContinue;
	UILabel dlgContinueDaojishi;
	UILabel dlgContinueLabelContinue;
	UILabel dlgContinueGem;
	UILabel dlgContinueItemCount;
	/// <summary>
	/// Its active state decides whether AddPoints plays the animDianbo and score-text animations.
	/// </summary>
	public GameObject sprite_objPoint;//放在进度条旁边的一个cube  用来拿坐标的
	public GameObject sprite_objPoint02;//放在进度条旁边的一个cube  用来拿坐标的
	public GameObject obj_scoreText;	//分数字 动画
	public GameObject obj_Collect;	//第一关的小雷达 的容器
	public GameObject labelScoreText;	//得分
	
	Vector3[] poz_collect;
	ParticleSystem effect_girlWin;
	public GameObject girl_win;
	public GameObject girl_normal;
	//可爱的
	GameObject girl_normal2;
	//性感的
	public SkeletonAnimation girl_act;//蜕变
	SkeletonAnimation girl_act2;
	int GirlRelaxTime = 0;
	
	public GameObject effect_winStars;
	GameObject effect_kaixiangzi;
	GameObject effect_kaixiangzi2;
	ParticleSystem eff_grilChange;
	GameObject girlHappy;
	GameObject girlAd;
	SkeletonAnimation girlKeletonAnima;
	ParticleSystem effect_zhipianluoxia;
	ParticleSystem effectLunzifashe;//轮子兵能力的特效
	ParticleSystem effectYadiannaFashe;
	ParticleSystem effectYadiannaShandian;
	/// <summary>
	/// UpdateScoreRate reads indices 0 to 9, one for each progress step, so it needs ten positions.
	/// </summary>
	Vector3[] obj_starsPosition;
	GameObject[] obj_stars;
	ParticleSystem effect_superStep1;
	ParticleSystem effect_superStep2;
	GameObject animDianbo;//点播
	UILabel labelStarLimit;
	UISprite sprite_lunzi;
	public UITexture sprite_ditu;
	UILabel LabelText;
	GameObject itemTips;
	UISprite itemTipsIcon;
	GameObject itemTipsBG;
	UILabel itemTipsLabel;
	GameObject flyObj;//用来飞工具的
	GameObject m_DlgEnter ;   //进入界面

	GameObject Enter_event ;
	GameObject Enter_level ;
	GameObject Enter_Normal ;
	GameObject Obj_huli ;   //小精灵
	ParticleSystem effect_addmoves;//effect_addmoves
	ParticleSystem effect_addtimes;//effect_addtimes
	public DlgStop m_DlgStop;
	public GameObject obj_huodongmubiao;	//活动目标的容器
	public GameObject obj_xunbaoxiangzi;// 活动引擎的排行榜 ，远源图标的容器
	public GameObject obj_xichengqi;//得分系数的容器
	public GameObject obj_jifenpai;//积分牌的容器
	GameObject eff_shangsheng;
	GameObject eff_xichenqi;
	public GameObject eff_xuehua;
	public SkeletonAnimation emo_act;//emo的动画组件
	
	UILabel label_emoShuliang;//emo当前数量   活动界面右上角的那个emo
	UILabel label_huodongmubiao;//活动目标  活动界面中心的label
	UILabel label_notes;
	UILabel label_skillcount;//活动工具的数量
	int ActivitySnowSofar;				//走到了第几轮
	List<int> ActivitySnowNextReset;		//第几轮冰冻清零
	List<int> ActivitySnowReset;			//冻住了
	List<int> ActivitySnowBuff;				//得分加成第几轮变几
	List<int> ActivitySnowDebuff;			//减少几分之一的分数				
	List<int> ActivitySnowDebuffAdd;		//几分之一的分数 后几轮减少
	float[] ActivitySnowPro;				//生成特效的概率
	float[] ActivitySnowProChange;			//概率的变化
	float[] ActivitySnowCount;				//能生成特效的个数
	float[] ActivitySnowCountChange;		//变化的个数
	float[] ActivitySnowTurn;				//第几轮开始生成
	float[] ActivitySnowRange;				//时间间隔
	int ActivitySnowTimes = 0;				//下一次在第几步生成特效

	/// <summary>
	/// Its animation plays on every AddPoints call, whether or not sprite_objPoint is active.
	/// </summary>
	GameObject animaLunzi;
	int DoActivityEventTime = 0;
	int ActivityEventTime;						//每一轮的时间/10

	//星座
	GameObject Feichuan;
	GameObject XingzuoJindu;
	UISprite XingzuoJinduShui;
	GameObject XingzuoJinduBolang;
	
	//星科座
	public GameObject skill_Aries;
	//白羊座 水平穿透全屏消行
	public GameObject skill_Aries_tuowei;			//白羊座拖尾
	public GameObject skill_LibraH;
	//天秤座 水平消除仅增加能量×2
	public GameObject skill_LibraV;
	//天秤座 垂直消除仅增加能量×2
	public GameObject skill_Leo;				//狮子座 2.3x连击横消，右下最后滑落的宝石颜色推向左上，
	public GameObject skill_LeoT;
	public GameObject skill_LeoD;
	public GameObject skill_sagittariusL;		//人马，左边是从左往右，夹杂上下边的特效
	public GameObject skill_sagittariusR;		//人马，左边是从右往左，夹杂上下边的特效
	public GameObject skill_Gemini;
	public GameObject skill_Gemini_tuowei;
	public GameObject skill_Gemini_lianxian;
	public GameObject skill_Gemini_cell;		//双子座 消砖一格 3.4.5连击释放 随机宝石继续释放
	public GameObject skill_Gemini_hit;
	public GameObject skill_aquarius_bingjing;	//冰晶
	public GameObject skill_aquarius_fengbao;
	public GameObject skill_aquarius_bingdong;
	public GameObject skill_aquarius_jiedong;
	public GameObject skill_scorpio;			//天蝎座 3.4.5连击横消，产生一排毒瓶
	public GameObject skill_scorpio_cell;
	public GameObject skill_scorpio_hit;
	public GameObject skill_virgo;				//3.4.5 处女座 横消攻击 设定 *2
	public GameObject skill_virgo_cell;
	public GameObject skill_virgo_hit;
	public GameObject skill_Taurus;				//金牛座：横消，右下角落下
	public GameObject skill_Cancer;
	public GameObject skill_Cancer_cell;		//巨蟹座 7x7
	public GameObject skill_Cancer_lianxian;
	public GameObject skill_Cancer_hit;
	public GameObject skill_Capricornus ;
	public GameObject skill_CapricornusT;
	public GameObject skill_CapricornusD;		//摩羯
	public GameObject skill_CapricornusL;
	public GameObject skill_CapricornusR;
	public GameObject skill_Pisces;				//3.4.5 双鱼拖尾 回合结束，空块少于3，出现一行随机颜色一个特效宝石+sun表达一格
	public GameObject skill_Pisces_tuowei;
	public GameObject skill_Pisces_cell;		//双鱼
	
	//无间深渊的火球
	GameObject skill_name;
	ParticleSystem skill_nameeffect;
	UILabel skill_label;

	int ActivityRocketRNum;				//掉落了几个
	List<int> ActivityRocketReset;		//第几批重置数量
	List<int> ActivityRocketCount;		//每次掉落几个
	List<int[]> ActivityRocketRange;	//掉落的宽度
	List<int> ActivityRocketChange;
	List<int> ActivityRocketNext;		//掉落几个之后改变
	/// <summary>
	/// On ActivityRocket levels, UpdateScoreRate uses this value instead of score when choosing
	/// stars and progress.
	/// </summary>
	int ActivityRocketXiaochu;

	private float MySticalJilv;				//事件发生的几率
	public string[] m_ContainerRes;
	public string[] m_ContentRes;
	List<int> RainPrize;		//掉落的类型和数量，最后一个是概率 类型中没有一个是69
	int RainTurn;		//第几轮降雨
	int StartRain;		//已经是第几次降雨
	int[] RainCount; //每个宝箱生成的金豆数量
	int MySticalMax;						//每局最多发生的数量
	public int MySticalCount = 0;				//已经发生的数量
	public List<int> PrizeItemId;//获取的道具ID
	float PrizeJilv;		 //关卡失败后获取道具的几率
	int PrizeMax;			 //获取道具的个数
	public int PrizeCount = 0;	 //实际获取的道具数量
	public string[] PassPrize; //宝石和道具
	public string[] LosePrize; //宝石和道具
	public int AquarTime = 0;				//掉落的次数
	public bool BombEnd ;		//炸死自己了
	int[] UseItemCount ;
	GameObject Odbrojavanje;
	public GameObject CandyCell ;
	bool NOaddEnergy = false;
	
	bool ProperPress;
	bool properPressWaiting;
	private Vector2 animirana1 = Vector2.one * -1f;
	private Vector2 animirana2 = Vector2.one * -1f;
	public int emoMaxAward = 100;
	public int xueMaxAward = 20000;
	#endregion

	#region Private Methods

	private void AddPoints(int x, int y, int points, Color c, bool playAudio)
	{

		// The sound is skipped when global sound is off or the caller passes playAudio false. The
		// current multiplier is passed before it is raised, so the first award of a chain plays
		// the level-1 connect sound.
		if (SoundManager.soundOn && playAudio)
		{
			PlayRightAudioConnect(AudioNames.Connect3, this.comboMultiplier);		
		}
		
		// Post-increment: the product uses the old multiplier and the field then goes up by one.
		// At multiplier 3 with 10 points, 30 is added and the multiplier becomes 4.
		int pointsAdded = points * this.comboMultiplier++;
		// Settling awards bypass the combo. At multiplier 3, 10 points add only 10, but the
		// increment above has already moved the multiplier to 4.
		if (JieSuaning) pointsAdded = points;
			
		// The turn total and the global score both get the same amount, so they stay in step
		// within a turn.
		pointsInTurn += pointsAdded;
		score += pointsAdded;

		// The dianbo and score-text animations are played only while the point marker beside the
		// progress bar is shown.
		if(sprite_objPoint.activeSelf){
			this.animDianbo.animation.Play();
			this.obj_scoreText.animation.Play();	//分数字动画
		}
		this.animaLunzi.animation.Play();	//能量条动画
		
		// The energy bar is drawn only on these two level types; other types leave it unchanged.
		if(this.tipNivoa == GameTypes.PointsTurns || this.tipNivoa == GameTypes.Normal)
		{
			// The fraction is clamped to 1 below. With levelScoreCap 200, a score of 150 gives
			// 0.75, and a score of 260 gives 1.3, which is clamped to 1.
			float level = (1f * score) / levelScoreCap;
			float levela = (1f * score) / levelScoreCap; //
			if (level > 1) level = 1;
			if (levela > 1) levela = 1;
			// GameObject.Find searches active objects by name on every call, so if either named
			// object is inactive or absent, the member access throws. The texture scale is set to
			// the same height fraction as the holder, so the bar shows that share of its image
			// instead of squashing the whole image.
			GameObject.Find("Energija poeniholder").transform.localScale = new Vector3(1f, level, 1f);
			GameObject.Find("Energija poeni").transform.renderer.material.mainTextureScale = new Vector2(1f, level);
		}
		
		this.bljesakPoeni.Play();
		
		// The cast uses Unity's Object truth test, which is false for a null reference and for a
		// destroyed component, so the label is only written while it exists.
		if((UnityEngine.Object)this.scoreSoFar)
		{
			this.scoreSoFar.text = score.ToString();
		}
		// Runs last so the stars and progress bar see the score that was just updated.
		this.UpdateScoreRate();
	}


	// 更新得分评级
	void UpdateScoreRate()
	{
		// All three stars are switched off first, and only the ones the current score earns are
		// switched back on, so each call fully redraws the star row.
		for(int i = 0; i < 3; i++)
			ScoreStars[i].enabled = false;
		
		int theScore = score;
		// On rocket-activity levels the star rating follows ActivityRocketXiaochu instead of
		// score.
		if(tipNivoa == GameTypes.ActivityRocket)
		{
			theScore = ActivityRocketXiaochu;
		}
		// Each branch compares against theScore. With StarsLimit {1000, 2000, 3000}, a score of 999
		// lights no star, 1500 lights one, 2500 lights two, and 3000 or more lights all three.
		if(theScore < StarsLimit[0])
		{
		}
		else if(theScore < StarsLimit[1])
		{
			// The sparkle child is turned on and played only if it is still inactive, so crossing
			// the first limit triggers the effect once and later awards in this band do not
			// restart it.
			ScoreStars[0].enabled = true; 
			if(!ScoreStars[0].transform.Find("jindutiao_xingxing").gameObject.activeSelf)
			{
				 ScoreStars[0].transform.Find("jindutiao_xingxing").gameObject.SetActive(true);
				ScoreStars[0].transform.Find("jindutiao_xingxing").particleSystem.Play();
			}
		}
		else if(theScore < StarsLimit[2])
		{
			// Each branch turns on the sparkle only for its own highest star. If a single award
			// jumps the score straight past StarsLimit[1], the sparkle under star 0 is never
			// turned on.
			ScoreStars[1].enabled = true; 
			ScoreStars[0].enabled = true;
			if(!ScoreStars[1].transform.Find("jindutiao_xingxing").gameObject.activeSelf)
			{
				ScoreStars[1].transform.Find("jindutiao_xingxing").gameObject.SetActive(true);
				ScoreStars[1].transform.Find("jindutiao_xingxing").particleSystem.Play();
			}
		}
		else
		{
			// Reached when theScore is at least StarsLimit[2]; all three stars show, and the third
			// sparkle plays the first time.
			ScoreStars[0].enabled = true; 
			ScoreStars[1].enabled = true; 
			ScoreStars[2].enabled = true; 
			if(!ScoreStars[2].transform.Find("jindutiao_xingxing").gameObject.activeSelf)
			{
				ScoreStars[2].transform.Find("jindutiao_xingxing").gameObject.SetActive(true);
				ScoreStars[2].transform.Find("jindutiao_xingxing").particleSystem.Play();
			}
		}
		// Progress is measured against the top star limit in tenths. With StarsLimit[2] at 3000
		// and a score of 1350, the fraction is 0.45, which picks hud_jindu4 and
		// obj_starsPosition[3].
		float levela = (1f * theScore) / StarsLimit[2]; //
		// Below one tenth the bar sprite name is cleared and the marker goes back to its start
		// position; the marker's active state is not changed here.
		if (levela < 0.1)
		{   //0 认为没有进度条
			jindutiao.spriteName = string.Empty;
			effect_jindutiao.transform.localPosition = jindutiao_position;
		}
		else if (levela < 0.2)
		{
			// From here on, each band of 0.1 maps to sprite hud_jinduN and marker position
			// obj_starsPosition[N-1], and the marker is made active.
			jindutiao.spriteName = "hud_jindu1";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[0];
		}
		else if (levela < 0.3)
		{
			
			jindutiao.spriteName = "hud_jindu2";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[1];
		}
		else if (levela < 0.4)
		{
			
			jindutiao.spriteName = "hud_jindu3";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[2];
		}
		else if (levela < 0.5)
		{
			
			jindutiao.spriteName = "hud_jindu4";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[3];
		}
		else if (levela < 0.6)
		{
			
			jindutiao.spriteName = "hud_jindu5";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[4];
		}
		else if (levela < 0.7)
		{
			
			jindutiao.spriteName = "hud_jindu6";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[5];
		}
		else if (levela < 0.8)
		{
			jindutiao.spriteName = "hud_jindu7";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[6];
		}
		else if (levela < 0.9)
		{
			jindutiao.spriteName = "hud_jindu8";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[7];
		}
		else if (levela < 1)
		{
			
			jindutiao.spriteName = "hud_jindu9";
			effect_jindutiao.gameObject.SetActive(true);
			effect_jindutiao.transform.localPosition = obj_starsPosition[8];
		}
		else
		{
			
			// At or above the top limit the bar shows its last sprite and the marker is hidden.
			jindutiao.spriteName = "hud_jindu10";
			effect_jindutiao.gameObject.SetActive(false);
			effect_jindutiao.transform.localPosition = obj_starsPosition[9];
		}
	}

	// Points
	private void AddPoints(float x, float y, int points, Color c, bool playAudio)
	{
		
		// Same steps as the integer-coordinate overload. Both overloads raise the same
		// comboMultiplier and add to the same score, so mixing calls to the two keeps a single
		// combo count.
		if (SoundManager.soundOn && playAudio)
		{
			PlayRightAudioConnect(AudioNames.Connect3, this.comboMultiplier);		
		}
		
		// Post-increment as in the other overload: at multiplier 2, 15 points add 30 and the
		// multiplier becomes 3.
		int pointsAdded = points * this.comboMultiplier++;
		// JieSuaning again replaces the combo result with the raw points, after the multiplier has
		// already been raised.
		if (JieSuaning) pointsAdded = points;

		pointsInTurn += pointsAdded;
		score += pointsAdded;
		
		if(sprite_objPoint.activeSelf){
			this.animDianbo.animation.Play();
			
			this.obj_scoreText.animation.Play();	//分数字动画
		}
		this.animaLunzi.animation.Play();	//能量条动画
		
		// As above, the energy bar only changes on PointsTurns and Normal levels, using score over
		// levelScoreCap clamped to 1.
		if(this.tipNivoa == GameTypes.PointsTurns || this.tipNivoa == GameTypes.Normal)
		{
			float level = (1f * score) / levelScoreCap;
			float levela = (1f * score) / levelScoreCap; //
			if (level > 1) level = 1;
			if (levela > 1) levela = 1;
			// Looked up by name on each call, so renaming or deactivating either object breaks
			// this line at run time.
			GameObject.Find("Energija poeniholder").transform.localScale = new Vector3(1f, level, 1f);
			GameObject.Find("Energija poeni").transform.renderer.material.mainTextureScale = new Vector2(1f, level);
		}
		
		this.bljesakPoeni.Play();
		
		// Unity's Object truth test skips the label write when the label is missing or destroyed.
		if((UnityEngine.Object)this.scoreSoFar)
		{
			this.scoreSoFar.text = score.ToString();
		}
		// Star and progress display follow right after the new score is written.
		this.UpdateScoreRate();
	}
	#endregion

}
