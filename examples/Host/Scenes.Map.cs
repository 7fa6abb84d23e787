// The host's "Mapscena" scene: the level map (see Scenes.cs).
using System.Linq;
using UnityEngine;

static partial class Scenes
{
    static void Map(GameObject root)
    {
        if (!Engine.AllObjects().Any(g => g.name == "LifeManager")) new GameObject("LifeManager").AddComponent<LifeManager>();
        for (int i = 1; i <= 6; i++) Button("dlgGuanKaEnter/panel/Down01/Levels/nivo0" + i, root, "OnClickLevel");
        Button("dlgGuanKaEnter/ActiviPanel/Down01/Levels/event01", root, "OnClickLevel");
        Button("eventList/everyday1", root, "OnClickLevel");
        Button("eventList/everyday2", root, "OnClickLevel");
        root.AddComponent<LevelSelectionScript>();
    }
}
