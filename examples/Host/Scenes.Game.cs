// The host's "GameScene" scene: the board (see Scenes.cs).
using UnityEngine;

static partial class Scenes
{
    static void Game(GameObject root)
    {
        var game = root.AddComponent<InGameManager>();
        game.TempItemToolsCount = 3;
        game.CollectCandyCount = 3;
    }
}
