// The host's "Mapscena" scene: the level map (see Scenes.cs).
using System.Linq;
using UnityEngine;

static partial class Scenes
{
    static void Map(GameObject root)
    {
        // The script first: LifeManager's Awake looks it up on "Root", where a lookup would add a second one.
        var map = root.AddComponent<LevelSelectionScript>();
        if (!Engine.AllObjects().Any(g => g.name == "LifeManager")) new GameObject("LifeManager").AddComponent<LifeManager>();
        map.m_onLock = Engine.Prefab("onLock");
        map.m_onLock.AddComponent<UISprite>().spriteName = "suo";
        Sprite("model_jixiangwu02", "jixiangwu02");
        for (int i = 1; i <= 7; i++)
        {
            Level("dlgGuanKaEnter/panel/Down01/di/group/nivo0" + i, root);
            for (int j = 1; j <= 3; j++) Sprite("nivo0" + i + "/Show0" + j, "xing");
        }
        for (int i = 1; i <= 2; i++) Level("dlgGuanKaEnter/ActiviPanel/Down01/di/group/event0" + i, root);
        Level("eventList/everyday1", root);
        Level("eventList/everyday2", root);
        // The enter menu's parts that the code finds by name; the tutorial's label in its guide.
        const string menu = "dlgEnterMenu/panel/all/";
        for (int i = 1; i <= 3; i++)
        {
            GameObject.Find(menu + "item0" + i).AddComponent<UiItemButton>();
            Sprite(menu + "item0" + i + "/sprite_check01", "gou");
            Sprite(menu + "star0" + i + "/sprite_stra02", "xing");
        }
        foreach (string s in new[] { "guanqiamubiao", "sprite_mubiao", "TypeOfGame", "TypeOfGame2" }) GameObject.Find(menu + "spriteinfo/" + s);
        GameObject.Find(menu + "GameObject/obj_huli/HighScoreST");
        GameObject.Find("dlgGuanKaEnter/dlgYinDao/guanka/Labelguanka");
        Sprite("dlgSetting/Panel/ButtonMusic/off", "off");
        Sprite("dlgSetting/Panel/ButtonSound/off", "off");
    }

    /// <summary>A level's button: it picks the level, then opens the enter menu.</summary>
    static void Level(string path, GameObject root)
    {
        Button(path, root, "OnClickLevel");
        Button(path, root, "DoButtonMenu");
    }

    static void Sprite(string path, string sprite)
    {
        GameObject.Find(path).AddComponent<UISprite>().spriteName = sprite;
    }
}
