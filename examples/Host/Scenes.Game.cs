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
        // The score label that the inspector links (Awake finds it again as "scoreText"), the stars
        // of the score bar, and the enter menu's parts that the code finds by name.
        UnityEngine.Object.DestroyImmediate(game.scoreSoFar.gameObject);
        game.scoreSoFar = new GameObject("scoreText").AddComponent<UILabel>();
        for (int i = 1; i <= 3; i++) Sprite("Star0" + i, "xing");
        const string menu = "dlgEnter/panel/all/";
        foreach (string s in new[] { "guanqiamubiao", "sprite_mubiao", "TypeOfGame", "TypeOfGame2" }) GameObject.Find(menu + "spriteinfo/" + s);
        GameObject.Find(menu + "GameObject/obj_huli/HighScoreST");
        Items();
    }

    /// <summary>
    /// The `board` input: the board's cells row by row, the top row first, each the gem's colour
    /// (3 letters) and type letter (Gem.ConvertToChar: R plain, H/V striped, B bomb, S super…),
    /// "*" on a gem that plays the idle hint, "...." for no gem; then the moves, seconds, score and
    /// the world point of cell (0, 0)'s centre (cells are 70 apart).
    /// </summary>
    public static string Board()
    {
        var game = UnityEngine.Object.FindObjectOfType<InGameManager>();
        if (game == null || game.glavnaMatrica == null) return "no board\n";
        var sb = new System.Text.StringBuilder();
        for (int y = game.brojVrsta - 1; y >= 0; y--)
        {
            sb.Append(y);
            for (int x = 0; x < game.brojKolona; x++)
            {
                GemScript g = game.glavnaMatrica[x, y];
                sb.Append(' ').Append(g == null ? "...." : g.tipLoptice.GemColor.ToString().Substring(0, 3) + Gem.ConvertToChar(g.tipLoptice.GemType) + (g.animation["animaTishi02"].enabled ? "*" : ""));
            }
            sb.AppendLine();
        }
        Vector3 origin = GameObject.Find("Grid").transform.position + new Vector3(game.brojLRSym, game.brojUDSym, 0);
        return sb.Append("moves ").Append(InGameManager.movesSoFar).Append(" seconds ").Append(InGameManager.secondsSoFar).Append(" score ").Append(InGameManager.score)
            .Append(" cell00 ").Append(origin.x).Append(' ').Append(origin.y).AppendLine().ToString();
    }
}
