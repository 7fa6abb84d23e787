// The host's "GameScene" scene: the board (see Scenes.cs).
using System;
using System.Linq;
using UnityEngine;

static partial class Scenes
{
    static void Game(GameObject root)
    {
        for (int i = 1; i <= 2; i++) new GameObject("musicGame" + i).AddComponent<AudioSource>().loop = true;   // the board's music, InGameManager.whatMusic
        foreach (string colour in new[] { "hong", "cheng", "huang", "lv", "lan", "zi" })   // the skill gauge, one per sign colour
            GameObject.Find("dlgFight/panel/bottom/xingzuojindu/" + colour).transform.Find("Sprite-water");
        var game = root.AddComponent<InGameManager>();
        game.SpritesColor = Enum.GetNames(typeof(GemColorEnum));
        game.SpritesType = Enumerable.Range(0, 29).Select(t => t == 0 ? "" : ((GemTypeEnum)t).ToString()).ToArray();
        game.SpritesCandy = Enum.GetNames(typeof(CollectTypeEnum));
        game.comboSprites = Enumerable.Range(0, 17).Select(i => new Sprite { name = "combo" + i }).ToArray();
        game.rocketPrefab = Enumerable.Range(0, 6).Select(i => Engine.Prefab("rocket" + i)).ToArray();
        game.lopticaObjekat = Engine.Prefab("Loptica");   // a gem: its picture first ("Object"), its script, a collider the size of a cell (70)
        game.lopticaObjekat.transform.Find("Object");
        game.lopticaObjekat.AddComponent<GemScript>().PrizeItemIcon = Enumerable.Range(0, 32).Select(i => "item" + i.ToString("00")).ToArray();
        game.lopticaObjekat.AddComponent<BoxCollider>().size = new Vector3(70, 70, 1);
        game.TempItemToolsCount = 3;
        game.CollectCandyCount = 3;
        Items();
    }
}
