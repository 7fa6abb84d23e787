using UnityEngine;

/// <summary>
/// Help tips dialog; the callers fill in the item or level panel after Show(true).
/// </summary>
public class DlgHelptips : MonoBehaviour
{
	void Awake()
	{
		UIEventListener.Get(transform.Find("Panel/Button-close").gameObject).onClick = DoButtonClose;
	}

	void DoButtonClose(GameObject obj)
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		Show(false);
	}

	public void Show(bool show)
	{
		if (show)
		{
			if (!IsShow())
			{
				gameObject.SetActive(true);
				transform.Find("Panel").animation.Play("tanchuang");
				transform.Find("PanelBack").animation.Play("tanchuang_back");
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public bool IsShow()
	{
		return gameObject.activeSelf;
	}
}
