using System;
using UnityEngine;

/// <summary>
/// Message box. Show puts the text into its label and hooks the OK and cancel buttons to the
/// handlers; either button closes the box first and then calls its handler, so a handler may open
/// the box again. The two bools say whether the OK and the cancel button are shown; a box with
/// neither is a notice that closes by itself after a moment.
/// </summary>
public class DlgBox : MonoBehaviour
{
	public class AlertType
	{
		public const int Info = 2;
	}

	UILabel m_Label;
	GameObject m_ButtonOk;
	GameObject m_ButtonCancel;
	EventHandler m_OnOk;
	EventHandler m_OnCancel;
	bool m_Shown;

	void Awake()
	{
		m_Label = transform.Find("Panel/Label").GetComponent<UILabel>();
		m_ButtonOk = transform.Find("Panel/ButtonOk").gameObject;
		m_ButtonCancel = transform.Find("Panel/ButtonCancel").gameObject;
		UIEventListener.Get(m_ButtonOk).onClick = DoButtonOk;
		UIEventListener.Get(m_ButtonCancel).onClick = DoButtonCancel;
	}

	void Start()
	{
		// A box opened before Start (e.g. from another script's Awake) stays open.
		if (!m_Shown)
		{
			gameObject.SetActive(false);
		}
	}

	void DoButtonOk(GameObject obj)
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		EventHandler handler = m_OnOk;
		Show(false);
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	void DoButtonCancel(GameObject obj)
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		EventHandler handler = m_OnCancel;
		Show(false);
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	public void Show(bool show, string text = "", EventHandler onOk = null, EventHandler onCancel = null, bool showOk = true, bool showCancel = true, int type = 0)
	{
		m_Shown = show;
		CancelInvoke("Hide");
		if (show)
		{
			m_Label.text = text;
			m_OnOk = onOk;
			m_OnCancel = onCancel;
			m_ButtonOk.SetActive(showOk);
			m_ButtonCancel.SetActive(showCancel);
			if (!IsShow())
			{
				gameObject.SetActive(true);
				transform.Find("Panel").animation.Play("tanchuang");
				transform.Find("PanelBack").animation.Play("tanchuang_back");
			}
			if (!showOk && !showCancel)
			{
				Invoke("Hide", 2f);
			}
		}
		else
		{
			m_OnOk = null;
			m_OnCancel = null;
			gameObject.SetActive(false);
		}
	}

	void Hide()
	{
		Show(false);
	}

	public bool IsShow()
	{
		return gameObject.activeSelf;
	}
}
