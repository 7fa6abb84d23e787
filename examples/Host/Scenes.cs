// The scenes that the engine would load, built from code: the persistent "DataPrefeb" with
// GameManager and its inspector values (fitting the data shipped in src/Resources), "UI Root",
// "Root" with the scene's script, and the button hookups that the scene holds (UIButtonMessage)
// where the first commit's handlers have none in code. Every other object that the code looks up
// by name is made blank by the engine stand-in when it is first asked for.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static partial class Scenes
{
    public static void Build(string scene)
    {
        if (!Engine.AllObjects().Any(g => g.name == "DataPrefeb")) Data();
        new GameObject("UI Root").transform.Find("Camera");
        var root = new GameObject("Root");
        root.SetActive(false);
        switch (scene)
        {
            case "dlgBegin": Begin(root); break;
            case "Mapscena": Dialog<DlgMail>("dlgMail").UICount = 5; Dialog<DlgExchange>("dlgExchange").ChangeObjCount = 12; Map(root); MailButtons(); RewardArt(); break;
            case "GameScene": Game(root); WinLose(); break;
        }
        // The win dialog wakes after the scene's script, whose Awake closes only an open one: DlgWin's
        // own Start closes it on the first frame.
        foreach (GameObject d in dialogs) d.SetActive(d.name != "dlgWin");
        root.SetActive(true);
        foreach (GameObject d in dialogs) if (d.name == "dlgWin") d.SetActive(true);
        dialogs.Clear();
    }

    static void Begin(GameObject root)
    {
        Button("dlgBegin/panel/newPanel/ButtonTouch", root, "DoPlayGame");
        Button("dlgChoose/panel/ButtonOK", root, "DoCreatePlayGame");
        GameObject.Find("dlgChoose/panel/Input").AddComponent<UIInput>();   // the name field
        root.AddComponent<StartScreenScript>();
    }

    /// <summary>The mail dialog's delete buttons, hooked in the inspector: one in each row, one for all.</summary>
    static void MailButtons()
    {
        GameObject mail = GameObject.Find("dlgMail");
        for (int i = 1; i <= mail.GetComponent<DlgMail>().UICount; i++) Button("dlgMail/Panel/GameObject/List/Grid/box" + i.ToString("00") + "/Button-shanchu", mail, "DoDelete");
        Button("dlgMail/Panel/GameObject/Button-ShanChu", mail, "DeleteAll");
    }

    /// <summary>
    /// The reward dialogs' state sprites, which the code turns on and off: each login day's done and
    /// today marks (hidden until the list comes), the star prize's and the exchange offers' lit or
    /// grey button, and the prompts on the map's star and exchange buttons.
    /// </summary>
    static void RewardArt()
    {
        for (int i = 1; i <= 31; i++)
        {
            Art("dlgAward/Panel/obj_award/ButtonAward" + i.ToString("00") + "/done", "yilingqu").SetActive(false);
            Art("dlgAward/Panel/obj_award/ButtonAward" + i.ToString("00") + "/doing", "jinri").SetActive(false);
        }
        Art("dlgStar/Panel/Button-lingqu/jihuo", "liang");
        Art("dlgStar/Panel/Button-lingqu/huihua", "hui");
        for (int i = 1; i <= 12; i++)
        {
            Art("dlgExchange/Panel/obj_exchange" + i.ToString("00") + "/Button_exchange/Background01", "hui");
            Art("dlgExchange/Panel/obj_exchange" + i.ToString("00") + "/Button_exchange/Background02", "liang");
        }
        Art("ButtonStar/Sprite_exPrompt", "tishi");
        Art("ButtonExchange/Sprite_exPrompt", "tishi");
    }

    /// <summary>
    /// The win dialog's card prices (the first pick free) and its take-all button, hooked in the
    /// inspector; the lose dialog's card price; the cards' art (question mark, bubble) and the stars.
    /// </summary>
    static void WinLose()
    {
        DlgWin win = Dialog<DlgWin>("dlgWin");
        win.m_GoumaiGem = new[] { 0, 5, 10, 20, 30, 50 };
        Button("dlgWin/Panel/awardlist/Button-all", win.gameObject, "DoButtonAll");
        for (int i = 0; i < 6; i++)
        {
            Art("dlgWin/Panel/awardlist/list/item" + i + "/Spritewen", "wenhao");
            Art("dlgWin/Panel/awardlist/list/item" + i + "/Sprite-qipao", "qipao");
        }
        for (int i = 1; i <= 3; i++) Art("dlgWin/Panel/Stars/Star" + i + "/star" + i, "xing");   // the stars won, lit as the score bar's
        Dialog<DlgLose>("dlgLose").m_GoumaiGem = 5;
        Art("dlgLose/Panel/itemL/Sprite-qipao", "qipao");
        Art("dlgLose/Panel/itemR/Sprite-qipao", "qipao");
    }

    static GameObject Art(string path, string sprite)
    {
        GameObject go = GameObject.Find(path);
        go.AddComponent<UISprite>().spriteName = sprite;
        return go;
    }

    static readonly List<GameObject> dialogs = new List<GameObject>();

    /// <summary>A dialog whose inspector values are set before its Awake runs.</summary>
    static T Dialog<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T dialog = go.AddComponent<T>();
        dialogs.Add(go);
        return dialog;
    }

    static void Button(string path, GameObject target, string method)
    {
        var m = GameObject.Find(path).AddComponent<UIButtonMessage>();
        m.target = target;
        m.functionName = method;
    }

    static void Data()
    {
        var go = new GameObject("DataPrefeb");
        Object.DontDestroyOnLoad(go);
        go.SetActive(false);
        GameManager gm = go.AddComponent<GameManager>();
        gm.D_LevelCount = 7;
        gm.D_WorldCount = new[] { 7 };
        gm.D_TutorijalCount = 6;
        gm.D_ActivityTeachCount = 0;
        gm.D_ActivityCount = new[] { 1, 1 };
        gm.D_ActivityWorldCount = new[] { 2 };
        gm.D_EveryDayCount = new[] { 3, 3 };
        gm.D_ItemUseLock = new int[32];
        gm.D_TiliMoney = new[] { 5, 10, 5 };   // buttons 1 and 3 both buy item 11
        gm.D_HeadName = new[] { "aries", "libra", "leo", "sagittarius", "gemini", "aquarius", "scorpio", "virgo", "taurus", "cancer", "capricorn", "pisces" }.Select(s => "head_" + s).ToArray();
        gm.D_StartsPrise = new[] { 6, 12, 18 };
        gm.D_StartsPriseItem = new[] { 9, 10, 19 };
        gm.D_StartsPriseCount = new[] { 200, 5, 1 };
        gm.P_PropItemName = Enumerable.Range(0, 32).Select(i => "item" + i.ToString("00")).ToArray();
        gm.P_SelectItemMaxCount = 5;
        gm.P_EnergyCount = 10;
        gm.P_ProperSkillLevel = 0;
        gm.P_ProperSkillMoney = 10;
        gm.P_DestinyCount = 3;
        gm.P_continueGem = 5;
        gm.P_UseItemCount = Enumerable.Repeat(3, 32).ToArray();
        // The sources that SoundManager.Init holds from the first scene on, whose volume its switches
        // set (every scene's script looks them up): kept with the prefab; the music ones loop.
        foreach (string s in new[] { "musicBegin", "musicMapa", "soundHover", "soundHover2", "soundLoadingOdlazi" })
            go.transform.Find(s).gameObject.AddComponent<AudioSource>().loop = s != "soundLoadingOdlazi";
        go.SetActive(true);
    }
}
