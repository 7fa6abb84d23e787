// The board scene's item and goal-popup hookups that the scene holds (see Scenes.Game.cs).
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// The item buttons "ButtonItem01".."ButtonItem05", each holding a PropEvent that uses its slot;
    /// the goal popup "Target", whose clip "target" ends by hiding it (items are refused while it shows).
    /// </summary>
    static void Items()
    {
        for (int i = 1; i <= 5; i++) GameObject.Find("ButtonItem0" + i).AddComponent<PropEvent>();
        ClipHides clip = GameObject.Find("Target").AddComponent<ClipHides>();
        clip.clip = "target";
        clip.seconds = 2f;
    }
}

/// <summary>An animation clip that ends by deactivating its object, as the scene's clip does.</summary>
class ClipHides : MonoBehaviour
{
    public string clip;
    public float seconds;
    float played;

    void Update()
    {
        if (!animation[clip].enabled) { played = 0f; return; }
        played += Time.deltaTime;
        if (played < seconds) return;
        animation.Stop(clip);
        played = 0f;
        gameObject.SetActive(false);
    }
}
