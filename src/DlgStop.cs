/*
 * Toggles the pause dialog with open and close animations. It starts hidden, and Show acts only
 * when the visibility actually changes.
 */
using UnityEngine;

public class DlgStop : MonoBehaviour //游戏暂停
{
    void Awake()
    {
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void Show(bool show)
    {
        if (show)
        {
            if (!IsShow())
            {
                gameObject.SetActive(show);
                transform.Find("Panel").animation.Play("chuangkounvhai_chuxian");
                transform.Find("PanelBack").animation.Play("tanchuang_back");
            }
        }
        else if (IsShow())
        {
            transform.Find("Panel").animation.Play("chuangkounvhai_xiaoshi");
            transform.Find("PanelBack").animation.Play("tanchuang_backguan");
            // Deactivated in the same call that starts the close animations.
            gameObject.SetActive(false);
        }
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }
}
