/*
 * Acts as the scene's central MonoBehaviour. Awake copies inspector-set fonts, level counts,
 * prices and player defaults into the LanguageManager, DataBaseManager and Player singletons, then
 * calls their Init methods in a fixed order. Update pumps the message, network and battle
 * singletons every frame. The class also shows and hides a connection-wait dialog, captures
 * screenshots and toggles music and sound from a string flag. A coroutine requests horoscope data
 * over HTTP, parses the JSON reply into m_Horoscope and pushes a destiny score and a friend
 * constellation into Player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FenvoBex;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Returns m_Instance, which stays null until some GameManager has run Awake.
    /// </summary>
    public static GameManager instance { get { return m_Instance; } }

    private static GameManager	m_Instance;

    void Awake()
    {
        // The first GameManager to wake becomes the instance. A later one does not replace it, but
        // it still runs the rest of Awake and copies its own inspector values into the singletons
        // again.
        if (m_Instance == null)
            m_Instance = this;

        // 语言管理中的字体设置
        elSingleton<LanguageManager>.Instance.fallBackFont = L_fallBackFont;
        elSingleton<LanguageManager>.Instance.koreanFont = L_koreanFont;
        elSingleton<LanguageManager>.Instance.ludFont = L_ludFont;
        elSingleton<LanguageManager>.Instance.regularFont = L_regularFont;
		
        // 数据库中关卡数量等游戏进度参数设置
		elSingleton<DataBaseManager>.Instance.WorldCount = new int[D_WorldCount.Length];
		System.Array.Copy (D_WorldCount, elSingleton<DataBaseManager>.Instance.WorldCount, D_WorldCount.Length);
		elSingleton<DataBaseManager>.Instance.ActivityWorldCount = new int[D_ActivityWorldCount.Length];
		System.Array.Copy (D_ActivityWorldCount, elSingleton<DataBaseManager>.Instance.ActivityWorldCount, D_ActivityWorldCount.Length);
        // Scalar settings are plain value assignments, so no copy step is needed for them.
        elSingleton<DataBaseManager>.Instance.LevelCount = D_LevelCount;
        elSingleton<DataBaseManager>.Instance.ActivityTeachCount = D_ActivityTeachCount;
        elSingleton<DataBaseManager>.Instance.TutorijalCount = D_TutorijalCount;

        elSingleton<DataBaseManager>.Instance.ActivityCount = new int[D_ActivityCount.Length];
        System.Array.Copy (D_ActivityCount, elSingleton<DataBaseManager>.Instance.ActivityCount, D_ActivityCount.Length);
        elSingleton<DataBaseManager>.Instance.EveryDayCount = new int[D_EveryDayCount.Length];
        System.Array.Copy (D_EveryDayCount, elSingleton<DataBaseManager>.Instance.EveryDayCount, D_EveryDayCount.Length);

        elSingleton<DataBaseManager>.Instance.ItemUseLock = new int[D_ItemUseLock.Length];
        System.Array.Copy (D_ItemUseLock, elSingleton<DataBaseManager>.Instance.ItemUseLock, D_ItemUseLock.Length);

        elSingleton<DataBaseManager>.Instance.TiliMoney = new int[D_TiliMoney.Length];
        System.Array.Copy(D_TiliMoney, elSingleton<DataBaseManager>.Instance.TiliMoney, D_TiliMoney.Length);

        elSingleton<DataBaseManager>.Instance.HeadName = new string[D_HeadName.Length];
        // The copy duplicates the string references, which is enough here because strings are
        // immutable.
        System.Array.Copy (D_HeadName, elSingleton<DataBaseManager>.Instance.HeadName, D_HeadName.Length);

		elSingleton<DataBaseManager>.Instance.StartsPrise = new int[D_StartsPrise.Length];
		System.Array.Copy (D_StartsPrise, elSingleton<DataBaseManager>.Instance.StartsPrise, D_StartsPrise.Length);
		elSingleton<DataBaseManager>.Instance.StartsPriseItem = new int[D_StartsPriseItem.Length];
		System.Array.Copy (D_StartsPriseItem, elSingleton<DataBaseManager>.Instance.StartsPriseItem, D_StartsPriseItem.Length);
        elSingleton<DataBaseManager>.Instance.StartsPriseCount = new int[D_StartsPriseCount.Length];
		System.Array.Copy (D_StartsPriseCount, elSingleton<DataBaseManager>.Instance.StartsPriseCount, D_StartsPriseCount.Length);


        // 角色佈置，道具設置
        elSingleton<Player>.Instance.PropItemName = new string[P_PropItemName.Length];
        System.Array.Copy(P_PropItemName, elSingleton<Player>.Instance.PropItemName, P_PropItemName.Length);

        elSingleton<Player>.Instance.SelectItemMaxCount = P_SelectItemMaxCount;

		// m_everyDayTicket takes its length from D_EveryDayCount, so the two arrays share indexes.
		// Its slots start at zero.
		elSingleton<Player>.Instance.m_everyDayTicket = new int[D_EveryDayCount.Length];
        elSingleton<Player>.Instance.m_EnergyCount = P_EnergyCount;
		
		elSingleton<Player>.Instance.m_ProperSkillLevel = P_ProperSkillLevel;
		// This is an unchecked cast, so a negative inspector value wraps around; for example, -1
		// becomes 4294967295.
		elSingleton<Player>.Instance.m_ProperSkillMoney = (uint)P_ProperSkillMoney;
		
		elSingleton<Player>.Instance.m_DestinyCount =  P_DestinyCount;
        elSingleton<Player>.Instance.m_continueGem = P_continueGem;
        
        elSingleton<Player>.Instance.m_UseItemCount = new int[P_UseItemCount.Length];
        System.Array.Copy(P_UseItemCount, elSingleton<Player>.Instance.m_UseItemCount, P_UseItemCount.Length);

        // The Init calls come after every field above has been assigned, so anything Init reads
        // from those fields already holds the configured values. Moving a call above the
        // assignments would run it before those values exist.
        elSingleton<Player>.Instance.Init();
        elSingleton<DataBaseManager>.Instance.Init();
        elSingleton<LanguageManager>.Instance.Init();
        elSingleton<SoundManager>.Instance.Init();

        // SDK setup runs only for the PT_ANDROID_UC platform type. Log level, orientation and the
        // login UI switch are set before initSDK is called.
        if (elPlatformConfig.PLATFORM_TYPE == elPlatformConfig.ePlatformType.PT_ANDROID_UC)
        {
            UCGameSdk.setLogLevel(UCConfig.logLevel);

            UCGameSdk.setOrientation(UCConfig.orientation);
            UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);

            UCGameSdk.initSDK(UCConfig.debugMode, UCConfig.logLevel, UCConfig.cpid, UCConfig.gameid, UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);
        }

        // TakeScreenshot uses this as the base file name and returns early when it is empty.
        m_screenshotFile = "XiaoChu";
    }

    void Start()
    {
        // The friend list is created in Start rather than Awake, so another object's Awake still
        // sees it as null.
        m_halflingFriendList = new List<HalflingWarsFriend>();
        // BattleManager is initialized in Start, after every singleton configured in Awake.
        elSingleton<BattleManager>.Instance.Init();

        {
            // Initializes the analytics agent with an app id and a channel id.
            DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DCAGENT_APP_ID", "UNITY_CHANNELID");
        }

        // 返回游戏
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("UnityMusicEnabled", jo);
    }

    public void OnAndroidExit(string str)
    {
        // Quits whatever string arrives.
        Application.Quit();
    }

    void Update()
    {
        // Releasing Q captures a level-1 screenshot with auto numbering, so an existing file is
        // not overwritten.
        if (Input.GetKeyUp(KeyCode.Q))
        TakeScreenshot(1, true);

        // On Android, Unity reports the back button as Escape, so pressing back invokes the
        // activity's UnityExit Java method.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // 返回游戏
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UnityExit", jo);
        }

        // The message, network and battle singletons are advanced once per frame, always in this
        // order.
        elSingleton<elGameMessageManager>.Instance.Update();
        elSingleton<elNetManager>.Instance.Update();
        elSingleton<BattleManager>.Instance.Update();

        if (elPlatformConfig.PLATFORM_TYPE == elPlatformConfig.ePlatformType.PT_ANDROID_UC)
        {
        }
    }

    public void ShowWait(bool show, bool NoConnect = false)
    {
        // Any previous dialog is destroyed first, so at most one is held. Unity defers Destroy to
        // the end of the frame, so WaitObj still compares non-null below whenever a dialog
        // existed.
        Destroy(WaitObj);

        if (show)
        {
            // Loads the dlgConnect prefab from Resources and reparents it under "UI Root". When no
            // "UI Root" exists, the dialog stays at the scene root.
            WaitObj = Instantiate(Resources.Load("UIPrefab/dlgConnect")) as GameObject;

            GameObject uiRoot = GameObject.Find("UI Root");
            if (uiRoot != null)
            {
                // Reparenting through transform.parent keeps the world transform, so the local
                // scale is reset to one.
                WaitObj.transform.parent = uiRoot.transform;
                WaitObj.transform.localScale = Vector3.one;
            }
        }
        else if (WaitObj != null)
        {
            // The no-internet message appears only when hiding a dialog that existed and NoConnect
            // is true. The message goes to the dlgBox of the current scene's Root component,
            // chosen by the loaded scene name; any other scene shows nothing.
            if (true == NoConnect)
            {
                if ("GameScene" == Application.loadedLevelName)
                {
                    GameObject.Find("Root").GetComponent<InGameManager>().dlgBox.Show(true, LanguageManager.Nointernet, null, null, false, false, 3);
                }
                else if ("Mapscena" == Application.loadedLevelName)
                {
                    // The map scene passes true as the fifth Show argument, where the other two
                    // scenes pass false.
                    GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox.Show(true, LanguageManager.Nointernet, null, null, true, false, 3);
                }
                else if ("dlgBegin" == Application.loadedLevelName)
                {
                    GameObject.Find("Root").GetComponent<StartScreenScript>().dlgBox.Show(true, LanguageManager.Nointernet, null, null, false, false, 3);
                }
            }
        }
    }

    // ============================ 命运星座 =============================
    public elHoroscope m_Horoscope = null;
    // 获取运势根据网络
    // 12个星座：白羊座、金牛座、双子座、巨蟹座、狮子座、处女座、天秤座、天蝎座、射手座、摩羯座、水瓶座、双鱼座
    // type：  today:今日，tomorrow：明日，week：本周，nextweek：下周，month：本月，year：年
    public void Horoscope(int _starType, string _dateStr = "today")
    {
        // The service key and endpoint are combined with the chosen sign and period into a GET
        // query below.
        string key = "YOUR_HAOSERVICE_KEY";
        string url = "http://apis.haoservice.com/lifeservice/constellation/GetAll?";
        string constellat = "白羊座";
        // The integer codes do not follow the order of the list above; for example, 8 selects the
        // second name. A code outside 0 to 11 keeps the default, which is the same as code 0.
        switch(_starType) 
        {
            case 0: constellat = "白羊座"; break;
            case 8: constellat = "金牛座"; break;
            case 4: constellat = "双子座"; break;
            case 9: constellat = "巨蟹座"; break;
            case 2: constellat = "狮子座"; break;
            case 7: constellat = "处女座"; break;
            case 1: constellat = "天秤座"; break;
            case 6: constellat = "天蝎座"; break;
            case 3: constellat = "射手座"; break;
            case 10: constellat = "摩羯座"; break;
            case 5: constellat = "水瓶座"; break;
            case 11: constellat = "双鱼座"; break;
        }

        // Parameters are appended in the order consName, type, key. For example, code 8 with
        // "week" produces "...GetAll?consName=<second name>&type=week&key=<key>".
        string queryUrl = url;
        queryUrl += "consName=" + constellat;
        queryUrl += "&type=" + _dateStr;
        queryUrl += "&key=" + key;

        // The request runs as a coroutine, so m_Horoscope keeps its previous value until a valid
        // reply has been parsed.
        StartCoroutine(wwwGet(queryUrl));
    }

    private IEnumerator wwwGet(string url)
    {
        // Yielding the WWW object suspends the coroutine until the download finishes or fails.
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else
        {
            Debug.Log("request result :" + www.text);
            // The decoder returns a Hashtable for a JSON object; any other top-level value or a
            // parse failure ends up null after the as-cast.
            Hashtable _decodedHash = MiniJSON.jsonDecode(www.text) as Hashtable;
            if(_decodedHash == null) 
            {
                Debug.LogWarning("Unable to parse Json file !!");
            }
            else
            {
                string _errorCode = _decodedHash["error_code"].ToString();
                string _reason = _decodedHash["reason"].ToString();

                // result为子表
                Hashtable _resultHash = (Hashtable)_decodedHash["result"];
                if(_resultHash == null) 
                {
                    Debug.LogWarning("Unable to parse Json file !!");
                }
                else
                {
                    // A new elHoroscope replaces the old one only after "result" is present.
                    // String fields go through ToString, and numeric fields through Convert.
                    m_Horoscope = new elHoroscope();

                    m_Horoscope.m_constellat = _resultHash["name"].ToString();
                    m_Horoscope.m_dateTime = _resultHash["datetime"].ToString();
                    uint _date = System.Convert.ToUInt32(_resultHash["date"]);

                    m_Horoscope.m_all = _resultHash["all"].ToString();
                    m_Horoscope.m_color = _resultHash["color"].ToString();
                    m_Horoscope.m_health = _resultHash["health"].ToString();
                    m_Horoscope.m_love = _resultHash["love"].ToString();
                    m_Horoscope.m_money = _resultHash["money"].ToString();
                    m_Horoscope.m_number = System.Convert.ToInt32(_resultHash["number"]);
                    m_Horoscope.m_OFriend = _resultHash["OFriend"].ToString();
                    m_Horoscope.m_summary = _resultHash["summary"].ToString();
                    m_Horoscope.m_work = _resultHash["work"].ToString();

                    // 运势分数,第一位%
                    int _pos = m_Horoscope.m_all.IndexOf("%");
                    elSingleton<Player>.Instance.m_DestinyScore = int.Parse(m_Horoscope.m_all.Remove(_pos, 1));

                    // 好友星座
                    elSingleton<Player>.Instance.SetFriendFriendConstella(m_Horoscope.m_OFriend);
                }
            }
        }
    }

    /// <summary>
    /// Turns every dictionary pair into a form field and posts it; the coroutine only logs the
    /// error or the response text.
    /// </summary>
    private IEnumerator wwwPost(string url, Dictionary<string, string> postData)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> postArg in postData)
        {
            form.AddField(postArg.Key, postArg.Value);
        }
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else
        {
            Debug.Log("request result :" + www.text);
        }
    }

    // ====================== 好友闯关 ========================
    // 好友
    public class HalflingWarsFriend
    {
        /// <summary>
        /// The id, name and picture name are fixed at construction. The texture, registration flag
        /// and status change later through their properties.
        /// </summary>
        private string          friendId;
        private string          friendName;
        private string          profilePictureName;
        Texture2D               profilePicture;
        private bool            alreadyRegistered;
        private int             userStatus;


        /// <summary>
        /// A new friend starts with no texture, not registered, and status 0.
        /// </summary>
        public HalflingWarsFriend (string id, string name, string pic)
        {
            friendId                = id;
            friendName              = name;
            profilePictureName      = pic;
            profilePicture          = null;

            alreadyRegistered       = false;
            userStatus              = 0;
        }

        public string Id
        {
            get{ return friendId;}
        }

        public string PictureName
        {
            get{ return profilePictureName;}
        }

        public Texture2D ProfilePicture
        {
            get{ return profilePicture;}
            set{ profilePicture = value; }
        }

        public string FullName
        {
            get{ return friendName;}
        }

        public bool RegisteredUser
        {
            get{ return alreadyRegistered;}
            set{ alreadyRegistered = value;}
        }

        public int UserStatus
        {
            get{ return userStatus;}
            set{ userStatus = value;}
        }
    }
    public const string STORE_GAMEOBJ = "DataPrefeb";
    /// <summary>
    /// Created empty in Start.
    /// </summary>
    public List<HalflingWarsFriend> m_halflingFriendList;

    // =========================== 字体 =============================
    // 在GameManager.cs Awake()有对语言进行处理
    public Font L_fallBackFont;
    public Font L_koreanFont;
    public Font L_ludFont;
    public Font L_regularFont;

    // =========================== 数据库信息 =============================
    public int[]    D_WorldCount;
    /// <summary>
    /// Awake reads Length on each of these array fields before copying, so each one needs an
    /// inspector value, even if only an empty array.
    /// </summary>
    public int[]    D_ActivityWorldCount;
    public int      D_LevelCount;
    public int      D_TutorijalCount;
    public int      D_ActivityTeachCount;
    public int[]    D_ActivityCount;
    public int[]    D_EveryDayCount;
    public int[]    D_ItemUseLock;
    public int[]    D_TiliMoney;
    public string[] D_HeadName;
    public int[]    D_StartsPrise;
    public int[]    D_StartsPriseItem;
    public int[]    D_StartsPriseCount;

    // =========================== 玩家相关 =============================
    public string[] P_PropItemName;  //道具表
    public int      P_SelectItemMaxCount;
	public int      P_EnergyCount;     // 体力值
	
	public int      P_ProperSkillLevel;
	public int		P_ProperSkillMoney;
	
	public int		P_DestinyCount;    // 运势值
    public int      P_continueGem;     // 连续消除
    /// <summary>
    /// Awake copies this into Player.m_UseItemCount.
    /// </summary>
    public int[] P_UseItemCount ;  //每种商品的使用次数

    /// <summary>
    /// Holds the dialog instantiated by ShowWait so that the next call can destroy it.
    /// </summary>
    private GameObject WaitObj = null;      //Connect Dialog

    // 截图编号
    public string m_screenshotFile = null;
    /// <summary>
    /// The counter survives between calls, so auto-numbered names continue from the last number
    /// used instead of restarting.
    /// </summary>
    private int m_screenshotCount = 0;

    public bool appStoreSandbox = true;

    public void TakeScreenshot(int _level, bool _autoNumber = false)
    {
        if (m_screenshotFile.Equals(string.Empty))
        {
            return;
        }

        // Files go into the user's Pictures folder, named base name plus number plus ".png".
        string _directoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "/";
        string _screenshotFile = _directoryPath + m_screenshotFile + _level.ToString() + ".png";

        // With base "XiaoChu" and level 1, the first name is "XiaoChu1.png". If that file exists,
        // the counter rises to 1 and gives the same name, then to 2, giving "XiaoChu2.png". Once
        // renaming starts, the level no longer appears in the name.
        if (_autoNumber)
        {
            while(System.IO.File.Exists(_screenshotFile))
            {
                ++m_screenshotCount;
                _screenshotFile = _directoryPath + m_screenshotFile + m_screenshotCount.ToString() + ".png";
            }
        }

        Debug.Log("****** screenShot:" + _screenshotFile);
        // Unity writes the capture at the end of the frame, not immediately.
        Application.CaptureScreenshot(_screenshotFile);
    }

    // 设置是否开启音乐
    public void OnMusicState(string str)
    {
        // Compare returns 0 only for exactly "0", which turns both music and sound off. Any other
        // string, empty or null included, turns both on.
        int result = string.Compare(str, "0");
        if (result == 0)
        {
            // Music and sound are always switched together, and each setting is saved right after
            // it changes.
            SoundManager.musicOn = false;
            elSingleton<SoundManager>.Instance.SaveMusic();
            SoundManager.soundOn = false;
            elSingleton<SoundManager>.Instance.SaveSound();
        }
        else
        {
            SoundManager.musicOn = true;
            elSingleton<SoundManager>.Instance.SaveMusic();
            SoundManager.soundOn = true;
            elSingleton<SoundManager>.Instance.SaveSound();
        }
    }
}
