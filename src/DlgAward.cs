/*
 * Fills and shows the daily login reward panel. Init zeroes the day count, each SetData call fills
 * one day's button and adds one to that count, and Show(true) on a hidden panel runs UpdateDay, so
 * the done and today marks cover days 1 up to that count.
 */
using UnityEngine;

/// <summary>
/// Daily login reward. The server's list arrives as one string per day, "index;count;item,num;...",
/// with a zero-based day index shown on "Panel/obj_award/ButtonAwardNN" (NN = index + 1). Days up
/// to Player.GetReward() are done and the next one is today's.
/// </summary>
public class DlgAward : MonoBehaviour
{
	public bool HaveData;

	public GameObject Jinbi;

	GameObject m_AwardList;
	int m_DayCount;

	void Awake()
	{
		m_AwardList = transform.Find("Panel/obj_award").gameObject;
		Jinbi = transform.Find("Panel/Jinbi").gameObject;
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

	public void Init()
	{
		HaveData = false;
		m_DayCount = 0;
	}

	/// <summary>
	/// For example, "4;2;7,100" fills ButtonAward05 with item 7's icon and the label "100". The
	/// count grows even when the day is skipped because its button is missing or its count is zero.
	/// </summary>
	public void SetData(string data)
	{
		m_DayCount++;
		char[] spliter = { ';' };
		char[] douhao = { ',' };
		string[] result = data.Split(spliter);
		Transform day = GetDay(int.Parse(result[0]) + 1);
		// 每天显示第一个奖励
		if (!day || int.Parse(result[1]) <= 0)
			return;
		string[] item = result[2].Split(douhao);
		day.Find("icon").GetComponent<UISprite>().spriteName = elSingleton<Player>.Instance.GetItemIcon(int.Parse(item[0]));
		day.Find("Label").GetComponent<UILabel>().text = item[1];
	}

	// 更新签到状态
	public void UpdateDay()
	{
		int reward = elSingleton<Player>.Instance.GetReward();
		// If GetReward() returns 3, days 1 to 3 show done and day 4 shows today; if it returns 0,
		// only day 1 shows today.
		for (int i = 1; i <= m_DayCount; i++)
		{
			Transform day = GetDay(i);
			if (!day)
				continue;
			day.Find("done").gameObject.SetActive(i <= reward);
			day.Find("doing").gameObject.SetActive(i == reward + 1);
		}
	}

	Transform GetDay(int day)
	{
		return m_AwardList.transform.Find("ButtonAward" + day.ToString("00"));
	}

	public void Show(bool show)
	{
		if (show)
		{
			if (!IsShow())
			{
				gameObject.SetActive(true);
				UpdateDay();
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
