/*
 * Fortune dialog. Each time it opens from hidden, it fills its labels from the Player's destiny
 * values, each prefixed with a LanguageManager text. It adds GameManager's horoscope summary only
 * once that has been fetched.
 */
using UnityEngine;

/// <summary>
/// Today's fortune: the player's destiny values and, once fetched, the horoscope summary.
/// </summary>
public class DlgLuck : MonoBehaviour
{
	UILabel m_LabelAll;
	UILabel m_LabelLove;
	UILabel m_LabelMoney;
	UILabel m_LabelWork;
	UILabel m_LabelSummary;

	void Awake()
	{
		UIEventListener.Get(transform.Find("Panel/Button-close").gameObject).onClick = DoButtonClose;
		m_LabelAll = transform.Find("Panel/LabelAll").GetComponent<UILabel>();
		m_LabelLove = transform.Find("Panel/LabelLove").GetComponent<UILabel>();
		m_LabelMoney = transform.Find("Panel/LabelMoney").GetComponent<UILabel>();
		m_LabelWork = transform.Find("Panel/LabelWork").GetComponent<UILabel>();
		m_LabelSummary = transform.Find("Panel/LabelSummary").GetComponent<UILabel>();
	}

	void DoButtonClose(GameObject obj)
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		Show(false);
	}

	void SetData()
	{
		Player player = elSingleton<Player>.Instance;
		// Each label is the prefix text followed directly by the number.
		m_LabelAll.text = LanguageManager.zongyunshi + player.m_DestinyScore;
		m_LabelLove.text = LanguageManager.aiqing + player.m_DestinyLove;
		m_LabelMoney.text = LanguageManager.caiyun + player.m_DestinyMoney;
		m_LabelWork.text = LanguageManager.gongzuo + player.m_DestinyWork;
		// Cleared first, so with no horoscope yet the summary shows blank instead of an earlier
		// text.
		m_LabelSummary.text = string.Empty;
		if (GameManager.instance.m_Horoscope != null)
		{
			m_LabelSummary.text = LanguageManager.fenxi + GameManager.instance.m_Horoscope.m_summary;
		}
	}

	public void Show(bool show)
	{
		if (show)
		{
			if (!IsShow())
			{
				gameObject.SetActive(true);
				// Filled only on opening from hidden; values that change while the dialog is open
				// show at the next opening.
				SetData();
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
