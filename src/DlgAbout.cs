/*
 * A popup dialog that starts hidden and is opened or closed through Show, which plays open or
 * close animations on its Panel and PanelBack children. The close button calls Show(false), and
 * IsShow's active flag stops repeated calls from replaying animations.
 */
using UnityEngine;

public class DlgAbout : MonoBehaviour {

    void Awake()
    {
        // The listener is hooked up in Awake, before Start deactivates the object.
        UIEventListener.Get(this.transform.Find("Panel/Button-close").gameObject).onClick = this.DoButtonClose;
    }

	void Start () {
        //Hide
        this.gameObject.SetActive(false);
	}

    void DoButtonClose(GameObject obj)
    {
        this.Show(false);
    }

	void Update () {
	
	}

    public void Show( bool show )
    {
        if (show)
        {
            if (!IsShow())
            {
                // The object is activated before Play so that the children are active when their
                // animations start.
                this.gameObject.SetActive(show);
                this.transform.Find("Panel").animation.Play("tanchuang");
                this.transform.Find("PanelBack").animation.Play("tanchuang_back");
            }
        }
        else
        {
            if (IsShow())
            {
                this.transform.Find("Panel").animation.Play("tanchuang_guanbi");
                this.transform.Find("PanelBack").animation.Play("tanchuang_backguan");
                this.gameObject.SetActive(false);
            }
        }
    }

    public bool IsShow()
    {
        // activeSelf reads only this object's own flag and ignores whether its parents are active.
        return this.gameObject.activeSelf;
    }
}
