// The host's "GameScene" scene: the board (see Scenes.cs).
using UnityEngine;

static partial class Scenes
{
    static void Game(GameObject root)
    {
        for (int i = 1; i <= 2; i++) new GameObject("musicGame" + i).AddComponent<AudioSource>().loop = true;   // the board's music, InGameManager.whatMusic
        var game = root.AddComponent<InGameManager>();
        game.TempItemToolsCount = 3;
        game.CollectCandyCount = 3;
    }
}
