/*
 * Runs a reward popup where the player flips hidden cards to reveal prizes. Callers call ResetItem
 * and then fill it through SetPrizeItem. The first item becomes the grand prize shown on the first
 * pick, and the rest form a weighted pool. Each pick raises m_SelItemCount, which indexes
 * m_GoumaiGem for the gem price of the next pick and decides whether the grand prize or a pool
 * draw is revealed. In activity mode, items go straight into three display slots and the player's
 * inventory instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgWin : MonoBehaviour {
	
	WinItem[] m_Item;
	LoseItem[] m_ActiveItem;
	
	//购买抽奖道具使用的
	int m_SelItemCount = 0;
	/// <summary>
	/// Gem price per pick, indexed by the pick count; a 0 entry, or a count past the end of the
	/// array, makes that pick free.
	/// </summary>
	public int[] m_GoumaiGem;
	//抽奖奖励
	GameObject m_AwardList;
	GameObject m_ActiveList;
	
	/// <summary>
	/// Grand prize; once its ItemCount is nonzero, later SetPrizeItem calls feed the pool instead.
	/// </summary>
	StrItem m_PrizeItem=new StrItem();
	/// <summary>
	/// Pool that later picks draw from; drawn items are removed, so none is dealt twice.
	/// </summary>
	List<StrItem> m_ShowItem=new List<StrItem>();
	
	UILabel m_Label;
	
	GameObject m_SuipianItem;
	UISprite m_SuipianSprite;
	UILabel m_SuipianLabel;

	void Awake()
	{
		m_AwardList = transform.Find("Panel/awardlist").gameObject;
		m_ActiveList = transform.Find("Panel/Eventlist").gameObject;
		m_Label = m_AwardList.transform.Find("list/Label").GetComponent<UILabel>();
		
		m_Item = new WinItem[6];
		for (int i = 0; i < m_Item.Length; i++)
		{
			// Cards are found by the names item0 to item5, and DoButtonItem matches a click back
			// to its card by that name.
			m_Item[i].Init(m_AwardList.transform.Find("list/item" + i.ToString()).gameObject);
			UIEventListener.Get(m_Item[i].m_MainUI).onClick = DoButtonItem;
		}
		
		m_ActiveItem = new LoseItem[3];
		for (int i = 0; i < m_ActiveItem.Length; i++)
		{
			m_ActiveItem[i].Init(m_ActiveList.transform.Find("list/item" + i.ToString()).gameObject);
		}
		
		m_SuipianItem = transform.Find("Panel/item0").gameObject;
		m_SuipianSprite = transform.Find("Panel/item0/Sprite-item0").GetComponent<UISprite>();
		m_SuipianLabel = transform.Find("Panel/item0/Label-num0").GetComponent<UILabel>();
	}

	void Start()
	{
		gameObject.SetActive(false);
	}
	
	public void ResetItem()
	{
		m_SelItemCount = 0;
		m_PrizeItem.Reset();
		m_ShowItem.Clear();
		for (int i = 0; i < m_Item.Length; i++)
		{
			m_Item[i].Reset();
		}
		for (int i = 0; i < m_ActiveItem.Length; i++)
		{
			m_ActiveItem[i].Reset();
		}
		
		if(m_SuipianItem)
			m_SuipianItem.SetActive(false);
		
		// Shows the pick price as 0 whatever m_GoumaiGem[0] holds.
		m_Label.text = LanguageManager.choujiang.Replace("#", "0");
	}
	
	public void SetSuipian(string Ssprite,string SNum)
	{
		if(m_SuipianItem)
			m_SuipianItem.SetActive(true);
		m_SuipianSprite.spriteName = Ssprite;
		m_SuipianLabel.text = SNum;
	}
	
	// 一键获取胜利品
	public void DoButtonAll(GameObject obj)
	{
		int jiage = 0;
		// Only index m_SelItemCount matches, so jiage is just the current pick's price, or 0 once
		// the count is past the array.
		for (int i = 0; i < m_GoumaiGem.Length; i++)
		{
			if (m_SelItemCount != i)
				continue;
			
			jiage += m_GoumaiGem[i];
		}

		// 错误，代币不足!!!
		if (!elSingleton<Player>.Instance.SpendGem(jiage))
			return;
		  
		// After a pick the cards left have no items yet: each is drawn from the pool as a pick is.
		bool picked = m_SelItemCount > 0;
		for (int i = 0; i < m_Item.Length; i++)
		{
			
			if(m_Item[i].IsShow())
				continue;

			if (m_SelItemCount == 0)
			{
				// 第一个是大奖
				m_Item[i].SetItem(m_PrizeItem);
				
				m_Item[i].ShowItem();
				
				// Deals the pool onto cards 1 to 5 at random without revealing them, so later
				// iterations of the outer loop only show these preset cards; an empty pool leaves
				// blank items.
				for (int j = 1; j < m_Item.Length; j++)
				{
					if (m_ShowItem.Count <= 0)
					{
						m_Item[j].SetItem(new StrItem());
					}
					else
					{
						int random = UnityEngine.Random.Range(0, m_ShowItem.Count);
						m_Item[j].SetItem(m_ShowItem[random]);
						m_ShowItem.RemoveAt(random);
					}
				}
			}
			else if (picked)
			{
				ResulItem(i);
				continue;
			}
			else
			{
				m_Item[i].ShowItem();
			}

			m_SelItemCount++;
		}
	}
	
	public void DoButtonItem(GameObject obj)
	{
		for (int i = 0; i < m_Item.Length; i++)
		{
			if (obj.name != m_Item[i].m_MainUI.name)
				continue;
			
			if(m_Item[i].IsShow())
				return;
			
			//检查是否有足够的代币进行购买
			int jiage = 0;
			for (int j = 0; j < m_GoumaiGem.Length; j++)
			{
				if (m_SelItemCount != j)
					continue;
				
				jiage = m_GoumaiGem[j];
				break;
			}
			
			if (!elSingleton<Player>.Instance.AmpleGem(jiage))
				return;
			
			// A free pick reveals at once; a paid one only sends the purchase request with the
			// card index and price, and no card changes here.
			if (jiage == 0)
			{
				ResulItem(i);
			}
			else
			{

				elSingleton<elNetManager>.Instance.m_PacketHandler_Purchase.Packet_ItemConvertSend(1,(byte)i,jiage);
				
			}

			break;
		}
	}
	
	public void ResulItem(int i)
	{
		if (m_SelItemCount == 0)
		{
			m_Item[i].SetItem(m_PrizeItem);
			m_Item[i].ShowItem();
		}
		else
		{
			// An empty pool reveals a blank item and returns before the label update below.
			if (m_ShowItem.Count <= 0)
			{
				m_Item[i].SetItem(new StrItem());
				m_Item[i].ShowItem();
				
				m_SelItemCount++;
				return;
			}
			int tgailv=0;
			for (int j = 0; j < m_ShowItem.Count; j++)
			{
				tgailv += m_ShowItem[j].m_Gailv;
			}
			// Weighted draw over the remaining pool. With weights 5,3,2 the total is 10 and gailv
			// is 0..9, so 0..4 picks the first item, 5..7 the second and 8..9 the third. A pool
			// whose weights are all 0 gives its first item.
			int gailv = UnityEngine.Random.Range(0, tgailv);
			if (gailv < m_ShowItem[0].m_Gailv || tgailv == 0)
			{
				m_Item[i].SetItem(m_ShowItem[0]);
				m_ShowItem.RemoveAt(0);
			}
			else
			{
				int count = m_ShowItem[0].m_Gailv;
				// count is the running weight total before item j, and item j wins when gailv lies
				// in [count, count + weight).
				for (int j = 1; j < m_ShowItem.Count; j++)
				{
					if (gailv >= count)
					{
						if (gailv < count + m_ShowItem[j].m_Gailv)
						{
							m_Item[i].SetItem(m_ShowItem[j]);
							m_ShowItem.RemoveAt(j);
							break;
						}
					}
					count += m_ShowItem[j].m_Gailv;
				}
			}

			m_Item[i].ShowItem();
			
		}
		
		// 标签变换
		m_SelItemCount++;
		
		int jiage = 0;
		// Example: with m_GoumaiGem {0,10,20}, the label shows 10 after the first pick and 20
		// after the second; after the third the count is 3, so the label is cleared and further
		// picks are free.
		if (m_SelItemCount < m_GoumaiGem.Length)
		{
			jiage = m_GoumaiGem[m_SelItemCount];
		}
		
		if (jiage == 0)
		{
			m_Label.text = "";
		}
		else
		{
			m_Label.text = LanguageManager.choujiang.Replace("#", jiage.ToString());
		}

	}
	
	public void ItemConvert(int _index, int _jiage)
	{
	}
	
	public void SetPrizeItem(StrItem item,bool give = true)
	{
		if(InGameManager.IsActivity)
		{
			// Each call fills the next of the three slots in turn and, when give is true, also
			// adds the item to the player's inventory.
			m_ActiveItem[m_SelItemCount++].SetItem(item);
			
			if(give)
			{
				elSingleton<Player>.Instance.AddItemCount(item.ItemId, (uint)item.ItemCount, true);
			}
		}
		else
		{
			if (m_PrizeItem.ItemCount == 0)
			{
				m_PrizeItem.ItemId = item.ItemId;
				m_PrizeItem.ItemCount = item.ItemCount;
				m_PrizeItem.m_Gailv = item.m_Gailv;
			}
			else
			{
				m_ShowItem.Add(item);
			}
		}
	}

	
	void Update()
	{
	}

	public void Show(bool show)
	{
		GameObject root = GameObject.Find("Root");
		if(show) 
		{
			if(!IsShow())
			{
				// Only one of the two lists is visible, chosen by activity mode.
				m_AwardList.SetActive(!InGameManager.IsActivity);
				m_ActiveList.SetActive(InGameManager.IsActivity);
				gameObject.SetActive(show);
				transform.Find("Panel").animation.Play("tanchuang");
				transform.Find("PanelBack").animation.Play("tanchuang_back");
			}
		}
		else
		{
			if(IsShow())
			{
				transform.Find("Panel").animation.Play("tanchuang_guanbi");
				transform.Find("PanelBack").animation.Play("tanchuang_backguan");
				// The close animations are started and the object is deactivated in the same call.
				gameObject.SetActive(false);
			}
		}
	}
	
	public bool IsShow()
    {
        // activeSelf reads this object's own flag and ignores whether its parents are active.
        return gameObject.activeSelf;
    }
}
