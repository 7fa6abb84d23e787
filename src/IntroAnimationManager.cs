/*
 * Handles intro animation callbacks: on leaving GameScene it counts departures and loads Mapscena,
 * plays a sound when sound is on, and renames its object.
 */
using System;
using UnityEngine;

public class IntroAnimationManager : MonoBehaviour
{
    public static int brojac;

    private void funkOdlazi()
    {
        if (Application.loadedLevelName == "GameScene")
        {
            // After ten or more departures with no Rate key, the counter resets to 0 and no scene
            // loads.
            if (IntroAnimationManager.brojac >= 10 && !PlayerPrefs.HasKey("Rate"))
            {
                IntroAnimationManager.brojac = 0;
            }
            else
            {
                IntroAnimationManager.brojac++;
                InGameManager.NeedNextLevel = InGameManager.LoadLevel;
                Application.LoadLevel("Mapscena");
            }
        }
    }

    private void OdlaziAnim()
    {
        if (SoundManager.soundOn)
        {
            GameObject.Find("soundIntroOdlazi").audio.Play();
        }
    }

    private void Start()
    {
        if (!base.name.Contains("Intro2"))
        {
            base.name = "Intro 1";
        }
    }
}
