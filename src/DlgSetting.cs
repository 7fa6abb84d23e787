/*
 * Settings dialog with music and sound switches. Each button flips SoundManager's static flag,
 * asks SoundManager to save it, and refreshes the "off" marks. The dialog hides itself in Start
 * and plays its pop-in animation only when opened from hidden.
 */
using UnityEngine;

/// <summary>
/// Settings dialog: the music and sound switches. The states live in SoundManager.musicOn and
/// soundOn, which SoundManager applies and saves.
/// </summary>
public class DlgSetting : MonoBehaviour
{
	GameObject m_MusicOff;
	GameObject m_SoundOff;

	void Awake()
	{
		UIEventListener.Get(transform.Find("Panel/Button-close").gameObject).onClick = DoButtonClose;
		GameObject button = transform.Find("Panel/ButtonMusic").gameObject;
		UIEventListener.Get(button).onClick = DoButtonMusic;
		m_MusicOff = button.transform.Find("off").gameObject;
		button = transform.Find("Panel/ButtonSound").gameObject;
		UIEventListener.Get(button).onClick = DoButtonSound;
		m_SoundOff = button.transform.Find("off").gameObject;
	}

	void Start()
	{
		// Unlike DlgBox's guarded Start, this hides unconditionally, so a Show(true) made before
		// Start runs is undone here.
		gameObject.SetActive(false);
	}

	void DoButtonClose(GameObject obj)
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		Show(false);
	}

	// 音乐开关
	void DoButtonMusic(GameObject obj)
	{
		// The flag flips before saving, so SaveMusic stores the new state and UpdateState shows
		// it.
		SoundManager.musicOn = !SoundManager.musicOn;
		elSingleton<SoundManager>.Instance.SaveMusic();
		UpdateState();
	}

	// 音效开关
	void DoButtonSound(GameObject obj)
	{
		SoundManager.soundOn = !SoundManager.soundOn;
		elSingleton<SoundManager>.Instance.SaveSound();
		UpdateState();
	}

	void UpdateState()
	{
		// The off mark is visible exactly while its switch is off.
		m_MusicOff.SetActive(!SoundManager.musicOn);
		m_SoundOff.SetActive(!SoundManager.soundOn);
	}

	public void Show(bool show)
	{
		if (show)
		{
			if (!IsShow())
			{
				gameObject.SetActive(true);
				// The marks are refreshed from the current flags on each opening.
				UpdateState();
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
