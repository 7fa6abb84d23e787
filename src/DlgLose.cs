using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lose dialog. SetItem keeps the level's lose prizes ("item;count;gailv" entries); the server's
/// item-convert reply names which one the left or right card turns into, and that item is given.
/// </summary>
public class DlgLose : MonoBehaviour
{
	LoseItem m_ItemL;
	LoseItem m_ItemR;
	List<StrItem> m_Prize = new List<StrItem>();

	void Awake()
	{
		m_ItemL.Init(transform.Find("Panel/itemL").gameObject);
		m_ItemR.Init(transform.Find("Panel/itemR").gameObject);
	}

	public void SetItem(string[] items)
	{
		m_Prize.Clear();
		char[] spliter = { ';', ',' };
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == string.Empty)
				continue;
			string[] result = items[i].Split(spliter);
			StrItem item = new StrItem();
			item.Init(int.Parse(result[0]), int.Parse(result[1]), result.Length > 2 ? int.Parse(result[2]) : 0);
			m_Prize.Add(item);
		}
	}

	public void ItemConvertL(int choiceItem)
	{
		ItemConvert(ref m_ItemL, choiceItem);
	}

	public void ItemConvertR(int choiceItem)
	{
		ItemConvert(ref m_ItemR, choiceItem);
	}

	void ItemConvert(ref LoseItem card, int choiceItem)
	{
		if (choiceItem < 0 || choiceItem >= m_Prize.Count)
			return;
		card.SetItem(m_Prize[choiceItem]);
		elSingleton<Player>.Instance.AddItemCount(m_Prize[choiceItem].ItemId, (uint)m_Prize[choiceItem].ItemCount, true);
	}

	public void Show(bool show)
	{
		if (show)
		{
			if (!IsShow())
			{
				m_ItemL.Reset();
				m_ItemR.Reset();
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
