/*
 * Runs the lose dialog's two paid prize cards. SetItem loads the prize list and a card click sends
 * the purchase request. A reply then calls ItemConvertL or ItemConvertR with a prize index, which
 * shows that prize on the card and adds it to the player's items.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lose dialog. SetItem keeps the level's lose prizes ("item;count;gailv" entries). Each card's
/// button buys it for m_GoumaiGem gems through the server's item convert (type 2, subtype 1 left
/// or 2 right); the reply names which prize the card turns into, and that item is given.
/// </summary>
public class DlgLose : MonoBehaviour
{
	LoseItem m_ItemL;
	LoseItem m_ItemR;
	List<StrItem> m_Prize = new List<StrItem>();
	public int m_GoumaiGem;

	void Awake()
	{
		m_ItemL.Init(transform.Find("Panel/itemL").gameObject);
		m_ItemR.Init(transform.Find("Panel/itemR").gameObject);
		UIEventListener.Get(transform.Find("Panel/Button-itemL").gameObject).onClick = DoButtonItem;
		UIEventListener.Get(transform.Find("Panel/Button-itemR").gameObject).onClick = DoButtonItem;
	}

	void DoButtonItem(GameObject obj)
	{
		// The button's name picks the card: 1 for the left and 2 for the right, which is the
		// subtype sent to the server. A click does nothing while that card's m_MainUI is active,
		// before SetItem has loaded any prize, or when AmpleGem refuses the price.
		byte side = (byte)(obj.name == "Button-itemL" ? 1 : 2);
		if ((side == 1 ? m_ItemL : m_ItemR).m_MainUI.activeSelf || m_Prize.Count == 0)
			return;
		if (!elSingleton<Player>.Instance.AmpleGem(m_GoumaiGem))
			return;
		elSingleton<elNetManager>.Instance.m_PacketHandler_Purchase.Packet_ItemConvertSend(2, side, m_GoumaiGem);
	}

	public void SetItem(string[] items)
	{
		m_Prize.Clear();
		// Both separators are accepted, so "12;3;40" and "12,3,40" both give item 12, count 3 and
		// a third value of 40. "12;3" gives a third value of 0, and empty entries are skipped.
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
		// An index outside the prize list leaves the card and the player's items unchanged.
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
				// Both cards are reset only when the dialog opens from hidden, so a second
				// Show(true) keeps what the cards show.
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
