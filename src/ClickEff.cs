/*
 * On each left-click, spawns a copy of obj 3 units in front of mcamera at the cursor position and
 * destroys it after one second.
 */
using UnityEngine;

public class ClickEff : MonoBehaviour {
    public GameObject obj;
    public Camera mcamera;

	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject gameObject = Instantiate(obj) as GameObject;
            gameObject.transform.position = mcamera.ScreenToWorldPoint(new Vector3(
                Input.mousePosition.x, Input.mousePosition.y, 3));
            Destroy(gameObject, 1);
        }
	}
}
