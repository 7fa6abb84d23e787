/*
 * Fills one item slot from a semicolon-separated item string. Init caches the slot's child sprites
 * and labels, and SetProp reads m_MainObj and those children, so Init must run first. SetProp
 * resets the slot, parses prop, count, price and a flag, cuts the price based on the player's
 * destiny count, and shows the result. The getters and SetSelect read or change the stored state.
 */
using UnityEngine;

public struct ItemTempTools
{
	public GameObject m_MainObj;
	public GameObject m_Betjing;
	public UISprite m_Icon;
	public UISprite m_5zhe;
	public UISprite m_8zhe;
	public PropToolsEnum m_Prop;
	public UILabel m_TextMoney;
	public UILabel m_TextCount;
	public UILabel m_Tempshuoming;
	public int m_Count;
	public int m_Money;
	public bool m_Buff;
	public bool m_Select;
	
	public void Init(GameObject obj)
	{
		// A null or destroyed object leaves all fields as they were.
		if(!obj)
			return;
		
		m_MainObj = obj;
		m_Icon = obj.transform.Find("sprite_item").GetComponent<UISprite>();
		
		m_5zhe = obj.transform.Find("sprite_5zhe").GetComponent<UISprite>();
		
		m_8zhe = obj.transform.Find("sprite_8zhe").GetComponent<UISprite>();
		
		m_TextMoney = obj.transform.Find("label_fen").GetComponent<UILabel>();
		m_TextCount = obj.transform.Find("label_count").GetComponent<UILabel>();
		m_Betjing = obj.transform.Find("sprite_item01").gameObject;
		m_Tempshuoming = obj.transform.Find("label_shuoming").GetComponent<UILabel>();
	}
	
	public void SetProp(string ItemStr)
	{
		GameObject Paopao = m_MainObj.transform.FindChild("sprite_paopao").gameObject;
		GameObject Baokai = m_MainObj.transform.FindChild("qipao_baokai").gameObject;
		GameObject current = m_MainObj.transform.FindChild("sprite_check01").gameObject;
		
		m_Icon.gameObject.animation.Play("animaItems01");
		Paopao.SetActive(true);
		m_TextMoney.gameObject.SetActive(true);
		m_TextCount.gameObject.SetActive(true);
		current.SetActive(false);
		
		m_5zhe.enabled = false;
		m_8zhe.enabled = false;
		
		m_Select = false;
		
		// An empty string marks a locked slot; m_Money and m_Buff keep whatever an earlier call
		// left in them.
		if(ItemStr == string.Empty)
		{
			m_Prop = PropToolsEnum.None;
			m_Icon.spriteName = "lock";
			m_TextMoney.text = string.Empty;
			m_TextCount.text = string.Empty;
			m_Betjing.SetActive(false);
			
			m_Count = 0;
		}
		else
		{
			string[] result = null;
			char[] spliter = {';'};
			// Expects at least four fields, in order: prop id, count, price and flag. For example
			// "3;2;100;0" gives prop 3, count 2, price 100 and m_Buff true.
			result = ItemStr.Split(spliter);
			
			m_Betjing.SetActive(true);
			m_Prop = (PropToolsEnum)int.Parse(result[0]);
			m_Count = int.Parse(result[1]);
			m_Money = int.Parse(result[2]);
			m_Tempshuoming.text = string.Empty;
			
			if(elSingleton<Player>.Instance.GetNeedDestiny(1) && !InGameManager.IsActivity)
			{
				// A destiny count of 3 or 4 takes 80 percent of the price and shows m_8zhe, 5 or
				// more takes half and shows m_5zhe, and 2 or fewer leaves the price alone. The
				// cast truncates, so 15 becomes 12 or 7.
				if (elSingleton<Player>.Instance.GetDestinyCount() > 2) 
				{
					if (elSingleton<Player>.Instance.GetDestinyCount() <= 4) 
					{
						float tempFloat = m_Money * 0.8f;
						m_Money = (int)tempFloat;
						m_8zhe.enabled = true;
					}
					else
					{
						float tempFloat = m_Money * 0.5f;
						m_Money = (int)tempFloat;
						m_5zhe.enabled = true;
					}
				}
			}
			
			m_TextMoney.text = m_Money.ToString();
			
			if(int.Parse(result[3]) == 0)
				m_Buff = true;
			else
				m_Buff = false;
			
			m_Icon.spriteName = elSingleton<Player>.Instance.GetItemIcon((int)m_Prop);
			
			m_TextCount.text = m_Count.ToString();	
		}
	}

	
	public PropToolsEnum GetProp()
	{
		return m_Prop;
	}
	
	public int GetCount()
	{
		return m_Count;
	}
	
	public int GetMoney()
	{
		return m_Money;
	}
	
	public bool IsBuff()
	{
		return m_Buff;
	}
	
	public bool IsSelect()
	{
		return m_Select;
	}
	
	public void SetSelect(bool select)
	{
		m_Select = select;
	}
}
