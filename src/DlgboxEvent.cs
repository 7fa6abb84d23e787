/*
 * On click, hides the object named "dlgBox" when the loaded scene is "GameScene" or "Mapscena"; in
 * other scenes it does nothing.
 */
using UnityEngine;

public class DlgboxEvent : MonoBehaviour {

    void OnClick()
    {
        if (Application.loadedLevelName == "GameScene")
        {
            GameObject.Find("dlgBox").SetActive(false);
        }
        else if (Application.loadedLevelName == "Mapscena")
        {
            GameObject.Find("dlgBox").SetActive(false);
        }
    }
}
