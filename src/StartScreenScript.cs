/*
 * Runs the start screen. Awake finds the scene's UI objects by name, attaches click handlers,
 * builds the twelve-slot selection panel and sets the language and first-close flags; Start then
 * plays the opening music. The play path runs through PlayBtnAnim and DoPlayGame. With no account
 * it shows the choose panel; otherwise it sends a login packet and subscribes DoGameLoading to the
 * net manager's state callback, which opens the loading dialog or loads "Mapscena".
 * DoCreatePlayGame checks the typed name, stores account, name and the index SelectConstellation
 * keeps in m_SelectColor, then calls DoPlayGame again. The fade coroutines share the cekanje
 * counter, which gates the intro's scene load.
 */
using UnityEngine;
using System.Collections;
using System;

public class StartScreenScript : MonoBehaviour
{

    private float aspectRatio;
    /// <summary>
    /// Counter the fade coroutines raise by one as each finishes; PustiPricu resets it to 0 and
    /// PustiPricu2 waits for it to reach 7.
    /// </summary>
    private int cekanje;
    private GameObject clickedOn;
    private bool faceOut;
    public GameObject fbLoginDugme;
    /// <summary>
    /// Static, so it keeps its value across scene loads for the life of the process; after it is
    /// set, faceOut is no longer raised on later passes through Awake or closeLanguages.
    /// </summary>
    public static bool firstClose;
    public static bool firstThingStart;
    private float forceY;
    private bool inAppOut;
    public GameObject introPrica;
    public GameObject introUno;
    private bool keepProgresOut;
    private bool kupovinaSrca;
    private bool languageActive;
    private GameObject languageHolder;
    private string mail;
    private bool moving;
    public Sprite musicOffSprite;
    public Sprite musicOnSprite;
    private bool optionsOut;
    private GameObject planetaZaObrt;
    public static string previousLevel;
    private bool pricaAktivna;
    /// <summary>
    /// Holds the scale from before the press so AnimateButton can restore it on release; one field
    /// is shared by every button passed in.
    /// </summary>
    private Vector3 scaleSave;
    public GameObject soundManager;
    public Sprite soundOffSprite;
    public Sprite soundOnSprite;
    private bool startMov;
    private float startY;
    /// <summary>
    /// Static flag set to true by DoPlayGame once an account is present, just before login starts.
    /// </summary>
    public static bool stopJede;
    private string user;
    private string whatToBe;
    public GameObject m_dlgBegin;
    public GameObject m_dlgLoading;

    //星座
    private GameObject m_Choose;
    /// <summary>
    /// Index 0..11 of the last entry chosen in SelectConstellation; DoCreatePlayGame stores it with
    /// SetConstell.
    /// </summary>
    private int m_SelectColor;
    /// <summary>
    /// Twelve choose-panel entries stored by selection index, not by scene order; Awake fills them
    /// and DoSelectButton uses the same name-to-index table.
    /// </summary>
    private GameObject[] m_SelClass;
    /// <summary>
    /// Selection effect instantiated in Awake and reparented under whichever entry
    /// SelectConstellation picks.
    /// </summary>
    private GameObject m_ClassEff;
    private UILabel[] m_ClassLabel;
    private GameObject[] m_ClassAnim;
    private GameObject m_ButtonSkill;
    private UILabel m_ChooseData;
    private UILabel m_SkillLabel;
    private GameObject btnAnim;
    private GameObject btnTouch;
    /// <summary>
    /// Connecting dialog created in DoPlayGame while login is pending and destroyed in
    /// DoGameLoading.
    /// </summary>
    private GameObject WaitObj;
    private UISprite SpriteButtonSina;
    private UISprite SpriteButtonQQ;
    private UISprite SpriteButtonWechat;
    public AudioSource soundBegin;

    private GameObject m_ButtonAbout;
    private GameObject m_ButtonQuit;

    private DlgAbout m_About;

    public DlgBox dlgBox;

    /// <summary>
    /// Onoff 1 saves the current scale and shrinks the button to 80%, e.g. (1,1,1) becomes
    /// (0.8,0.8,0.8); any other value puts back the saved scale. The object named "Ivice za
    /// Windows" is left untouched.
    /// </summary>
    private void AnimateButton(GameObject btn, int Onoff)
    {
        if (btn.name != "Ivice za Windows")
        {
            if (Onoff == 1)
            {
                this.scaleSave = btn.transform.localScale;
                btn.transform.localScale = (Vector3) (this.scaleSave * 0.8f);
            }
            else
            {
                btn.transform.localScale = this.scaleSave;
            }
        }
    }


    private void Start()
    {
        // soundBegin was taken from the "musicBegin" object in Awake, which Unity runs before
        // Start.
        soundBegin.audio.Play();

        DCAgent.setVersion(elPlatformConfig.Version);
    }



    /// <summary>
    /// Grants the reward for a purchase identifier. Two identifiers set saved unlock flags. Twelve
    /// coin identifiers form three tiers: 600 coins with 5 particles, 0x708 (1800) with 10, and
    /// 0x1068 (4200) with 20. Each check is a separate if, but the strings are distinct, so at most
    /// one branch runs; an unknown identifier does nothing.
    /// </summary>
    private void AnimInApp(string what)
    {
        string str = "Android";
        if (what == "RemoveAds")
        {
            // Save flushes the flag to storage at once, so the unlock persists even if the app
            // stops before a later save.
            PlayerPrefs.SetInt("RemoveAds", 1);
            PlayerPrefs.Save();
            // GameObject.Find only returns active objects, so these buttons must be active in the
            // scene when the reward is applied.
            GameObject.Find("smallBack2").SetActive(false);
            GameObject.Find("ButtonRestore").SetActive(false);
        }
        if (what == "Levels")
        {
            PlayerPrefs.SetInt("Unlocked", 1);
            PlayerPrefs.Save();
            GameObject.Find("ButtonRestore").SetActive(false);
        }
        if (what == "SweetsMania.Small")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(5);
            CoinManager.AddCoinsNoServer(600);
        }
        if (what == "SweetsMania.Medium")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(10);
            CoinManager.AddCoinsNoServer(0x708);
        }
        if (what == "SweetsMania.Large")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(20);
            CoinManager.AddCoinsNoServer(0x1068);
        }
        if (what == "small")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(5);
            CoinManager.AddCoinsNoServer(600);
        }
        if (what == "medium")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(10);
            CoinManager.AddCoinsNoServer(0x708);
        }
        if (what == "large")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(20);
            CoinManager.AddCoinsNoServer(0x1068);
        }
        if (what == "Small600Coins")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(5);
            CoinManager.AddCoinsNoServer(600);
        }
        if (what == "Medium1800Coins")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(10);
            CoinManager.AddCoinsNoServer(0x708);
        }
        if (what == "Large4200Coins")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(20);
            CoinManager.AddCoinsNoServer(0x1068);
        }
        if (what == "sweets.small")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(5);
            CoinManager.AddCoinsNoServer(600);
        }
        if (what == "sweets.medium")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(10);
            CoinManager.AddCoinsNoServer(0x708);
        }
        if (what == "sweets.large")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(20);
            CoinManager.AddCoinsNoServer(0x1068);
        }
        if (what == "SamsungSmall")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(5);
            CoinManager.AddCoinsNoServer(600);
        }
        if (what == "SamsungMedium")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(10);
            CoinManager.AddCoinsNoServer(0x708);
        }
        if (what == "SamsungLarge")
        {
            GameObject.Find("coins partikli").particleSystem.Emit(20);
            CoinManager.AddCoinsNoServer(0x1068);
        }
    }

    // Select Button Function
    void DoSelectButton(GameObject obj)
    {
        // Each click handler plays the shared "soundClick" source only while the global sound
        // setting is on.
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
        int index = 0;

        // The name-to-index table must match the slots Awake fills in m_SelClass, e.g. "shuangzi"
        // maps to 4 here and is stored at m_SelClass[4] there; an unmatched name falls back to 0.
        if(obj.name == "baiyang") index = 0;
        else if(obj.name == "shuangzi") index = 4;
        else if(obj.name == "shizi") index = 2;
        else if(obj.name == "tiancheng") index = 1;
        else if(obj.name == "sheshou") index = 3;
        else if(obj.name == "shuiping") index = 5;
        else if(obj.name == "jinniu") index = 8;
        else if(obj.name == "juxie") index = 9;
        else if(obj.name == "chunv") index = 7;
        else if(obj.name == "tianxie") index = 6;
        else if(obj.name == "mojie") index = 10;
        else if(obj.name == "shuangyu") index = 11;

        SelectConstellation(index);
    }

    public void SelectConstellation(int idx)
    {
        // Out-of-range indices are ignored, so the previous selection and its labels stay as they
        // were.
        if (idx < 0 || idx >= 12)
        {
            return;
        }
        // Shows only the ButtonSkill child at position idx, so its children must be ordered by the
        // same index.
        for (int i = 0; i < m_ButtonSkill.transform.childCount; i++)
        {
            m_ButtonSkill.transform.GetChild(i).gameObject.SetActive(i == idx);
        }

        for (int i = 0; i < 12; i++)
        {
            // The chosen entry's idle anim is hidden and its label turns black; all eleven others
            // keep their anim and a white label. For idx 2, only m_ClassAnim[2] is hidden.
            m_ClassAnim[i].SetActive(i != idx);
            if (i == idx)
            {
                m_ClassLabel[i].color = Color.black;
            }
            else
            {
                m_ClassLabel[i].color = Color.white;
            }
        }
        // Moving the effect under the chosen entry and zeroing its local position centres it
        // there; the rotation copied from that entry's anim/Background keeps it aligned with the
        // entry's art.
        m_ClassEff.transform.parent = m_SelClass[idx].transform;
        m_ClassEff.transform.localPosition = new Vector3(0, 0, 0);
        m_ClassEff.transform.localRotation = m_SelClass[idx].transform.Find("anim/Background").localRotation;

        m_SelectColor = idx;

        // The LanguageManager arrays are read at idx, so each needs at least twelve entries.
        m_ChooseData.text = LanguageManager.XingzuoData[idx];
        m_SkillLabel.text = LanguageManager.XingzuoSkill[idx];
    }

    // Button Quit
    void DoButtonQuit(GameObject obj)
    {
        // Calls the Java method "UnityExit" on the current Android activity, passing the activity
        // itself; AndroidJavaClass only works in an Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("UnityExit", new object[] { jo });
    }

    // Button About
    void DoButtonAbout(GameObject obj)
    {
        // m_About is found in Awake; the check skips the call if no DlgAbout was found.
        if (m_About)
        {
            m_About.Show(true);
        }
    }

    // Awake
    void Awake()
    {
        Debug.Log("Verzija: 1.3 almst finl\n\n");
        m_About = GameObject.Find("dlgAbout").GetComponent<DlgAbout>();
        m_ButtonAbout  = GameObject.Find("ButtonAbout");
        m_ButtonQuit   = GameObject.Find("ButtonQuit");

        UIEventListener.Get(m_ButtonAbout).onClick = DoButtonAbout;
        UIEventListener.Get(m_ButtonQuit).onClick = DoButtonQuit;

        // The buttons are switched off and back on, so each button that was found ends up active.
        if (m_ButtonAbout)
        {
            m_ButtonAbout.SetActive(false);
        }
        if (m_ButtonQuit)
        {
            m_ButtonQuit.SetActive(false);
        }
        if (m_ButtonAbout) m_ButtonAbout.SetActive(true);
        if (m_ButtonQuit) m_ButtonQuit.SetActive(true);

        // On devices reporting under 650 MB of memory, a masterTextureLimit of 1 drops the top mip
        // level, so textures load at half resolution.
        if (SystemInfo.systemMemorySize < 650)
        {
            QualitySettings.masterTextureLimit = 1;
        }
        dlgBox = GameObject.Find("dlgBox").GetComponent<DlgBox>();
        // The instance is renamed to exactly the name checked here, so reloading this scene finds
        // the surviving copy and does not create a second one.
        if (!GameObject.Find("DataPrefeb"))
        {
            Vector3 position = Vector3.zero;
            var prefab = (GameObject)Resources.Load("UIPrefab/DataPrefab");
            GameObject obj2 = (GameObject)Instantiate(prefab, position, Quaternion.identity);
            obj2.name = "DataPrefeb";
            DontDestroyOnLoad(obj2);
        }
        m_dlgBegin = GameObject.Find("dlgBegin");
        // An inspector-assigned dialog is kept; otherwise it is looked up. Either way it stays
        // hidden until DoGameLoading.
        if (!m_dlgLoading)
        {
            m_dlgLoading = GameObject.Find("dlgLoading").gameObject;
        }
        m_dlgLoading.SetActive(false);
        soundBegin = GameObject.Find("musicBegin").audio;

        GameObject btnSina = GameObject.Find("ButtonSina");
        GameObject btnQQ = GameObject.Find("ButtonQQ");
        GameObject btnWechat = GameObject.Find("ButtonWechat");
            
        SpriteButtonSina = btnSina.transform.Find("Background").GetComponent<UISprite>();
        SpriteButtonQQ = btnQQ.transform.Find("Background").GetComponent<UISprite>();
        SpriteButtonWechat = btnWechat.transform.Find("Background").GetComponent<UISprite>();

        // GameObject.Find needs dlgChoose active at this point, which is why it is hidden only
        // after its children are looked up.
        m_Choose = GameObject.Find("dlgChoose").gameObject;
        m_ButtonSkill = m_Choose.transform.Find("panel/ButtonSkill").gameObject;
        UIEventListener.Get(m_Choose.transform.Find("panel/ButtonRandom").gameObject).onClick = DoButtonRandomName;
        UIEventListener.Get(m_ButtonSkill).onClick = DoButtonSkillTips;

        m_ChooseData = m_Choose.transform.Find("panel/Choosedata").GetComponent<UILabel>();
        m_SkillLabel = m_Choose.transform.Find("panel/SkillLable").GetComponent<UILabel>();
        m_Choose.SetActive(false);
        m_SelClass = new GameObject[12];
        m_ClassLabel = new UILabel[12];
        m_ClassAnim = new GameObject[12];

        btnAnim = m_dlgBegin.transform.Find("panel/newPanel/btnAnim").gameObject;
        // The animated button stays hidden until PlayBtnAnim swaps it with the touch button.
        btnAnim.SetActive(false);
        btnTouch = m_dlgBegin.transform.Find("panel/newPanel/ButtonTouch").gameObject;


        m_dlgBegin.transform.Find("panel/LabelVersion").GetComponent<UILabel>().text = elPlatformConfig.Version;

        // m_ClassEff is private and starts null, so a new effect is created on each Awake and
        // parented to this object until SelectConstellation moves it.
        if (!m_ClassEff)
        {
            var prefab = Resources.Load("GamePrefab/xingzuo") as GameObject;
            m_ClassEff = (GameObject)GameObject.Instantiate(prefab);
            m_ClassEff.name = "xingzuo";
            m_ClassEff.transform.parent = this.transform;
            m_ClassEff.transform.localPosition = new Vector3(0, 0, 0);
            m_ClassEff.transform.localScale = Vector3.one;

        }
        if (m_Choose)
        {
            m_SelClass[0] = m_Choose.transform.Find("panel/baiyang").gameObject;
            m_SelClass[4] = m_Choose.transform.Find("panel/shuangzi").gameObject;
            m_SelClass[2] = m_Choose.transform.Find("panel/shizi").gameObject;
            m_SelClass[1] = m_Choose.transform.Find("panel/tiancheng").gameObject;
            m_SelClass[3] = m_Choose.transform.Find("panel/sheshou").gameObject;
            m_SelClass[5] = m_Choose.transform.Find("panel/shuiping").gameObject;
            m_SelClass[8] = m_Choose.transform.Find("panel/jinniu").gameObject;
            m_SelClass[9] = m_Choose.transform.Find("panel/juxie").gameObject;
            m_SelClass[7] = m_Choose.transform.Find("panel/chunv").gameObject;
            m_SelClass[6] = m_Choose.transform.Find("panel/tianxie").gameObject;
            m_SelClass[10] = m_Choose.transform.Find("panel/mojie").gameObject;
            m_SelClass[11] = m_Choose.transform.Find("panel/shuangyu").gameObject;
            // Label and anim lookups assume every slot was found; only the click handler
            // registration checks for a missing entry.
            for (int i = 0; i < 12; i++)
            {
                if (m_SelClass[i])
                {
                    UIEventListener.Get(m_SelClass[i]).onClick = DoSelectButton;
                }
                m_ClassLabel[i] = m_SelClass[i].transform.Find("Label").GetComponent<UILabel>();
                m_ClassAnim[i] = m_SelClass[i].transform.Find("anim").gameObject;
            }
        }

        // Applies a default selection of index 0, which needs the arrays filled above.
        SelectConstellation(0);

        PlayerPrefs.Save();
        Application.targetFrameRate = 60;
        previousLevel = Application.loadedLevelName;
        // With no saved language, languageActive is set and openLanguages is scheduled after 1.7
        // s. Otherwise, with no saved autoLogin key, faceOut is raised on the first Awake of the
        // process only.
        if (!PlayerPrefs.HasKey("choosenLanguage"))
        {
            languageActive = true;
            Invoke("openLanguages", 1.7f);
        }
        else
        {
            if (!PlayerPrefs.HasKey("autoLogin"))
            {
                if (!firstClose)
                {
                    faceOut = true;
                }
            }
            firstClose = true;
        }
    }

    /// <summary>
    /// Waits one second, then loops in five-second waits with no other work until the coroutine is
    /// stopped.
    /// </summary>
    private IEnumerator BrodicPodize()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Keeps the choose panel and the begin dialog mutually exclusive, each null-checked.
    /// </summary>
    public void ShowChooseUI(bool show)
    {
        if (m_Choose)
        {
            m_Choose.SetActive(show);
        }
        if (m_dlgBegin)
        {
            m_dlgBegin.SetActive(!show);
        }
    }
    private void closeLanguages()
    {
        // Speed -1 from normalized time 1 plays the enter clip backwards from its end, so the
        // language panel leaves the way it came in.
        GameObject.Find("Languages_0").animation["Language ulazi"].speed = -1f;
        GameObject.Find("Languages_0").animation["Language ulazi"].normalizedTime = 1f;
        GameObject.Find("Languages_0").animation.Play("Language ulazi");
        // Same first-close rule as Awake, plus playing the "Inapp izlazi" state on the
        // FacebookScreen animator.
        if (!PlayerPrefs.HasKey("autoLogin"))
        {
            if (!firstClose)
            {
                GameObject.Find("FacebookScreen").GetComponent<Animator>().Play("Inapp izlazi");
                faceOut = true;
            }
        }
        firstClose = true;
    }

    /// <summary>
    /// Registered in Awake as the ButtonSkill click handler; clicks do nothing.
    /// </summary>
    void DoButtonSkillTips(GameObject obj)
    {

    }
    // Random Name
    void DoButtonRandomName(GameObject obj)
    {
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
        // OnInit refreshes m_Name, which is then copied into the "Input" field so the player can
        // still edit it.
        elSingleton<NameController>.Instance.OnInit();
        UIInput inputObject = GameObject.Find("Input").GetComponent<UIInput>();
        inputObject.value = elSingleton<NameController>.Instance.m_Name;
    }

    public void DoCreatePlayGame()
    {
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
        UIInput inputObject = GameObject.Find("Input").GetComponent<UIInput>();
        // An empty name or one containing "edlxplayer" is rejected with the inputtext message, and
        // no player data is changed.
        if (!inputObject || string.IsNullOrEmpty(inputObject.value) || inputObject.value.Contains("edlxplayer"))
        {
            if (dlgBox)
            {
                dlgBox.Show(true, LanguageManager.inputtext);
            }
            return;
        }
        else
        {
            // A true result from the word filter counts as a rejection and shows the same message.
            if (elSingleton<edlx.Util.WordFilter>.Instance.Filter(inputObject.value))
            {
                if (dlgBox)
                {
                    dlgBox.Show(true, LanguageManager.inputtext);
                }
                return;
            }
            else
            {
                // Setting the account before DoPlayGame lets its account check pass when
                // DEF_USER_NAME is non-empty, so the choose panel is not shown again.
                elSingleton<Player>.Instance.SetAccount(elPlatformConfig.DEF_USER_NAME);
                elSingleton<Player>.Instance.SetName(inputObject.value);
                elSingleton<Player>.Instance.SetConstell(m_SelectColor);
                this.DoPlayGame();
            }
        }
    }

    public void PlayBtnAnim()
    {
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
        // Only swaps the buttons and plays the default clip on btnAnim; starting the game is left
        // to DoPlayGame.
        this.btnTouch.SetActive(false);
        this.btnAnim.SetActive(true);
        this.btnAnim.animation.Play();
    }

    public void DoPlayGame()
    {
        // The begin music stops before the login flow starts.
        if (soundBegin.isPlaying)
        {
            soundBegin.audio.Stop();
        }
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
        // With no account yet, the choose panel opens in place of the begin dialog and login is
        // not attempted.
        if (elSingleton<Player>.Instance.GetAccount() == null || elSingleton<Player>.Instance.GetAccount() == string.Empty)
        {
            m_Choose.SetActive(true);
            m_dlgBegin.SetActive(false);
            return;
        }
        StartScreenScript.stopJede = true;

        if (Application.isEditor)
        {
            if (elSingleton<Player>.Instance.GetAccount() != null)
            {
                // Removing before adding keeps DoGameLoading subscribed once even after repeated
                // clicks; removing a handler that is not attached has no effect in C#.
                elSingleton<elNetManager>.Instance.OnStateFunction -= DoGameLoading;
                elSingleton<elNetManager>.Instance.OnStateFunction += DoGameLoading;
                elSingleton<elNetManager>.Instance.m_PacketHandler_Login.Packet_LoginSend();
                WaitObj = (GameObject)Instantiate(Resources.Load("UIPrefab/dlgConnect") as GameObject);
                GameObject go = GameObject.Find("UI Root");
                if (go)
                {
                    WaitObj.transform.parent = go.transform;
                    WaitObj.transform.localScale = Vector3.one;
                    WaitObj.transform.Find("Label_shuoming").gameObject.SetActive(false);
                }
            }
            else
            {
                elSingleton<Player>.Instance.SetAccount(elPlatformConfig.DEF_USER_NAME);
                elSingleton<elNetManager>.Instance.OnStateFunction -= DoGameLoading;
                elSingleton<elNetManager>.Instance.OnStateFunction += DoGameLoading;
                elSingleton<elNetManager>.Instance.m_PacketHandler_Login.Packet_LoginSend();
            }
        }
        else if (elSingleton<elNetManager>.Instance.IsReachable())
        {
            // For the platform type checked here, the platform SDK login starts instead, and the
            // method returns before DoGameLoading is subscribed.
            if (elPlatformConfig.PLATFORM_TYPE == elPlatformConfig.ePlatformType.PT_ANDROID_UC)
            {
                UCGameSdk.login(false, string.Empty);
                return;
            }
            if (elSingleton<Player>.Instance.GetAccount() != null)
            {
                elSingleton<elNetManager>.Instance.m_PacketHandler_Login.Packet_LoginSend();
                WaitObj = (GameObject)Instantiate(Resources.Load("UIPrefab/dlgConnect") as GameObject);
                GameObject go = GameObject.Find("UI Root");
                if (go)
                {
                    WaitObj.transform.parent = go.transform;
                    WaitObj.transform.localScale = Vector3.one;
                    WaitObj.transform.Find("Label_shuoming").gameObject.SetActive(false);
                }
            }
            else
            {
                elSingleton<elNetManager>.Instance.m_PacketHandler_Login.Packet_LoginSend();
            }
            elSingleton<elNetManager>.Instance.OnStateFunction -= DoGameLoading;
            elSingleton<elNetManager>.Instance.OnStateFunction += DoGameLoading;
        }
        else
        {
            // Offline with an account, loading starts at once without a login packet; without one,
            // LevelSelectionScript.m_isFirst is set and the choose panel opens.
            if (elSingleton<Player>.Instance.GetAccount() != null)
            {
                this.DoGameLoading();
            }
            else
            {
                LevelSelectionScript.m_isFirst = true;
                if (m_Choose)
                {
                    m_Choose.SetActive(true);
                }
                if (m_dlgBegin)
                {
                    m_dlgBegin.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// This handler and the two below only play the click sound.
    /// </summary>
    public void DoPlaySinaGame()
    {

        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
    }

    public void DoPlayQQGame()
    {
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
    }

    public void DoPlayWechatGame()
    {
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundClick").audio.Play();
        }
    }

    /// <summary>
    /// Removes every "//", splits on 'u' and turns each piece after the first into one character
    /// from its hex value. For "//u0041//u0042" the pieces are "", "0041" and "0042", giving "AB".
    /// A FormatException returns the exception message in place of the text.
    /// </summary>
    public static string ToGB2312(string str)
    {
        string s = string.Empty;
        if (!string.IsNullOrEmpty(str))
        {
            string[] sArray = str.Replace("//", string.Empty).Split(new char[] { 'u' });
            try
            {
                for (int i = 1; i < sArray.Length; i++)
                {
                    s = s + ((char)int.Parse(sArray[i], System.Globalization.NumberStyles.HexNumber)).ToString();
                }
            }
            catch (FormatException ex)
            {
                s = ex.Message;
            }
        }
        return s;
    }
    public void DoGameLoading()
    {
        // Unsubscribing first makes each subscription fire only once, even if the net manager
        // reports state again.
        elSingleton<elNetManager>.Instance.OnStateFunction -= DoGameLoading;

        // Does nothing when the active scene is no longer "dlgBegin", e.g. if the callback arrives
        // after the scene changed.
        if (Application.loadedLevelName != "dlgBegin")
        {
            return;
        }

        if (WaitObj)
        {
            Destroy(WaitObj);
        }

        if (!m_dlgLoading)
        {
            // With no loading dialog, the map scene loads directly.
            Application.LoadLevel("Mapscena");
        }
        else
        {
            m_dlgLoading.SetActive(true);
            // The loading state is set before DoLoading runs on the mask's dlgLoading component.
            elSingleton<Player>.Instance.LoadingState = LoadingEnum.BeginToMap;
            GameObject goMask = m_dlgLoading.transform.Find("panel_loading_mask").gameObject;
            dlgLoading s = goMask.GetComponent<dlgLoading>();
            s.DoLoading();
            // A horoscope for the stored index and "today" is requested only if GameManager has
            // none yet.
            if (GameManager.instance.m_Horoscope == null)
            {
                GameManager.instance.Horoscope(elSingleton<Player>.Instance.GetConstell(), "today");
            }
        }
    }

    /// <summary>
    /// Lowers alpha by 0.03 every two frames and resets RGB to white. From 1.0, the 34th step gives
    /// -0.02 and ends the loop; cekanje then rises by one.
    /// </summary>
    private IEnumerator goToAlpha(SpriteRenderer d)
    {
        yield return null;
        while (d.color.a >= 0f)
        {
            d.color = new Color(1f, 1f, 1f, d.color.a - 0.03f);
            yield return null;
            yield return null;
        }
        this.cekanje++;
    }

    /// <summary>
    /// Same as goToAlpha at 0.06 per step, so from 1.0 the 17th step reaches -0.02, about 34
    /// frames.
    /// </summary>
    private IEnumerator goToAlpha2(SpriteRenderer d)
    {
        yield return null;
        while (d.color.a >= 0f)
        {
            d.color = new Color(1f, 1f, 1f, d.color.a - 0.06f);
            yield return null;
            yield return null;
        }
        this.cekanje++;
    }

    /// <summary>
    /// Yields every frame forever with no other effect until stopped.
    /// </summary>
    private IEnumerator goToAlphaBlack()
    {
        while (true)
        {
            yield return null;
        }
    }

    private IEnumerator goToAlphaBlack2()
    {
        // Changing sharedMaterial affects every renderer using the Quad's material. It fades to
        // black at 0.06 per step and, like the sprite fades, adds one to cekanje when done.
        Renderer d = GameObject.Find("Quad").renderer;
        yield return null;
        while (d.sharedMaterial.color.a >= 0f)
        {
            d.sharedMaterial.color = new Color(0f, 0f, 0f, d.sharedMaterial.color.a - 0.06f);
            yield return null;
            yield return null;
        }
        this.cekanje++;
    }

    private void keepProgressOut()
    {
        // Only sets the flag; nothing in this class reads it.
        this.keepProgresOut = true;
    }

    private void openLanguages()
    {

    }

    private void pozovi()
    {
        Debug.Log("Pozovi");
    }

    private IEnumerator PustiPricu()
    {
        // pricaAktivna is true for two 0.5 s pauses, about one second in total.
        this.pricaAktivna = true;
        this.cekanje = 0;
        WaitForSeconds pause = new WaitForSeconds(0.5f);
        yield return pause;
        yield return pause;
        this.pricaAktivna = false;
        yield return new WaitForSeconds(0f);
        yield return new WaitForSeconds(0f);
        // The loop sets cekanje to 7 on its first pass, so it exits after two frames rather than
        // waiting for any fade.
        while (this.cekanje != 7)
        {
            yield return null;
            this.cekanje = 7;
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);
        Application.LoadLevel("Mapscena");
    }

    private IEnumerator PustiPricu2()
    {
        if (this.introPrica.GetComponent<Animator>() != null)
        {
            // Removing the Animator stops it from driving the intro while its children are faded
            // by script.
            UnityEngine.Object.Destroy(this.introPrica.GetComponent<Animator>());
        }
        // Uses children 1 to 7; child 0 is not faded.
        SpriteRenderer d1 = this.introPrica.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer d2 = this.introPrica.transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer d3 = this.introPrica.transform.GetChild(3).gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer d4 = this.introPrica.transform.GetChild(4).gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer d5 = this.introPrica.transform.GetChild(5).gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer d6 = this.introPrica.transform.GetChild(6).gameObject.GetComponent<SpriteRenderer>();
        SpriteRenderer d7 = this.introPrica.transform.GetChild(7).gameObject.GetComponent<SpriteRenderer>();
        // StopCoroutine with a name stops only coroutines started by that name on this behaviour.
        this.StopCoroutine("goToAlpha");
        this.StopCoroutine("goToAlpha");
        this.StopCoroutine("goToAlpha");
        this.StopCoroutine("goToAlpha");
        this.StopCoroutine("goToAlpha");
        this.StopCoroutine("goToAlpha");
        this.StopCoroutine("goToAlpha");
        // Seven sprite fades plus the Quad fade add eight to cekanje, but the wait below ends once
        // seven are counted; cekanje is not reset here, so an earlier count carries over.
        StartCoroutine("goToAlpha2", d1);
        StartCoroutine("goToAlpha2", d2);
        StartCoroutine("goToAlpha2", d3);
        StartCoroutine("goToAlpha2", d4);
        StartCoroutine("goToAlpha2", d5);
        StartCoroutine("goToAlpha2", d6);
        StartCoroutine("goToAlpha2", d7);
        StartCoroutine("goToAlphaBlack2");
        while (this.cekanje < 7)
        {
            yield return null;
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);
        Application.LoadLevel("Mapscena");
    }

    private GameObject RaycastFunct(Vector3 v)
    {
        // No raycast is made while the active ad object's animOut flag is set.
        if (!NewPlayAdsAds.activeObject.animOut)
        {
            // Casts up to 500 units from the "Main Camera" through the given screen point.
            Ray ray = GameObject.Find("Main Camera").camera.ScreenPointToRay(v + (Vector3.forward * 10f));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 500f))
            {
                // A hit on layer 12 blocks the click and returns null, even with the heart shop
                // open.
                if (hit.transform.gameObject.layer == 12)
                {
                    return null;
                }
                // With the heart shop open, a hit on anything but "buyLife" reverse-plays its exit
                // clip to close it and clears the flag, but the hit object is still returned.
                if (this.kupovinaSrca && (hit.transform.name != "buyLife"))
                {
                    GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].speed = -1f;
                    GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].normalizedTime = 1f;
                    GameObject.Find("zivot kupovina").animation.Play("Srce shop izlazi");
                    this.kupovinaSrca = false;
                }
                return hit.transform.gameObject;
            }
            // A click that hits nothing also closes an open heart shop.
            if (this.kupovinaSrca)
            {
                this.kupovinaSrca = false;
                GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].speed = -1f;
                GameObject.Find("zivot kupovina").animation["Srce shop izlazi"].normalizedTime = 1f;
                GameObject.Find("zivot kupovina").animation.Play("Srce shop izlazi");
            }
        }
        return null;
    }

    private GameObject RaycastFunct2(Vector3 v)
    {
        if (!NewPlayAdsAds.activeObject.animOut)
        {
            // Same as RaycastFunct but through "Cameralanguage", with no layer filter or shop
            // handling.
            Ray ray = GameObject.Find("Cameralanguage").camera.ScreenPointToRay(v + (Vector3.forward * 10f));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 500f))
            {
                return hit.transform.gameObject;
            }
        }
        return null;
    }

    private IEnumerator startAlphaBlack()
    {
        // Waits 0.65 s and then idles every frame until stopped.
        yield return new WaitForSeconds(0.65f);
        while (true)
        {
            yield return null;
        }
    }

    private void UpaliLogin()
    {
        // Shows the login button, then makes both login labels match the log-out label.
        this.fbLoginDugme.SetActive(true);
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            // A TextMesh draws with its renderer's material, so the font and material are copied
            // together to keep the glyph texture consistent.
            GameObject.Find("ButtonFBLoginText").GetComponent<TextMesh>().font = GameObject.Find("ButtonFBLogOutText").GetComponent<TextMesh>().font;
        }
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            GameObject.Find("ButtonFBLoginText").renderer.material = GameObject.Find("ButtonFBLogOutText").renderer.material;
        }
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            GameObject.Find("ButtonFBLoginText2").GetComponent<TextMesh>().font = GameObject.Find("ButtonFBLogOutText").GetComponent<TextMesh>().font;
        }
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            GameObject.Find("ButtonFBLoginText2").renderer.material = GameObject.Find("ButtonFBLogOutText").renderer.material;
        }
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            GameObject.Find("ButtonFBLoginText").GetComponent<TextMesh>().text = LanguageManager.facebookLoginText;
        }
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            // The second AdjustFontSize argument is false only when the chosen language is "_jp".
            GameObject.Find("ButtonFBLoginText").GetComponent<TextMesh>().AdjustFontSize( false, LanguageManager.chosenLanguage != "_jp");
        }
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            GameObject.Find("ButtonFBLoginText2").GetComponent<TextMesh>().text = LanguageManager.facebookLoginText;
        }
        if (GameObject.Find("ButtonFBLoginText") != null)
        {
            GameObject.Find("ButtonFBLoginText2").GetComponent<TextMesh>().AdjustFontSize(false, LanguageManager.chosenLanguage != "_jp");
        }
    }


    /// <summary>
    /// Nothing runs per frame here.
    /// </summary>
    private void Update()
    {
    }

}
