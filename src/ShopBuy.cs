/*
 * Drives a purchase dialog for one item. Init looks up the dialog's buttons, labels and sprite
 * under fixed child paths and hides the dialog. Show(true) loads an item's name, icon,
 * description, the player's gem count and a unit price. AddItemCount then steps the quantity and
 * recomputes the total. Init must run before Show or AddItemCount.
 */
using UnityEngine;

struct ShopBuy
{
	public GameObject	m_MainUI;
	public GameObject	m_btnClose;
	public GameObject	m_btnConfirm;
	public GameObject	m_btnAdd;
	public GameObject	m_btnReduce;
	public UILabel		m_Num;
	public UILabel		m_HaveMoney;
	public UILabel		m_NeedMoney;
	public UILabel		m_LabelTitle;
	public UILabel		m_Note;
	public UISprite 	m_ItemSprite;

	/// <summary>
	/// Item id, current quantity and unit price are set by Show, and AddItemCount reads them to
	/// recompute the total.
	/// </summary>
	public int			m_ItemId;
	public int			m_ItemCount;
	public uint			m_ItemOneMoney;

	public void Init(GameObject mainUI)
	{
		if (mainUI == null) {
			return;
		}
		m_MainUI		= mainUI;
		// Every path must exist under the root, because a missing child makes Find return null and
		// the chained call throws.
		m_btnClose		= m_MainUI.transform.Find("panel/btnClose/Button").gameObject;
		m_btnConfirm	= m_MainUI.transform.Find("panel/btnConfirm/Button").gameObject;
		m_btnAdd		= m_MainUI.transform.Find("panel/buy/btnAdd/Button").gameObject;
		m_btnReduce		= m_MainUI.transform.Find("panel/buy/btnreduce/Button").gameObject;

		m_Num			= m_MainUI.transform.Find("panel/buy/btnAdd/Label").GetComponent<UILabel>();
		m_HaveMoney		= m_MainUI.transform.Find("panel/Money/LabelMoney").GetComponent<UILabel>();
		m_NeedMoney		= m_MainUI.transform.Find("panel/btnConfirm/Button/LabelMoney").GetComponent<UILabel>();
		m_LabelTitle	= m_MainUI.transform.Find("panel/Item/LabelTitle").GetComponent<UILabel>();
		m_ItemSprite	= m_MainUI.transform.Find("panel/Item/Sprite").GetComponent<UISprite>();
		m_Note			= m_MainUI.transform.Find("panel/Item/miaoshu").GetComponent<UILabel>();

		// The dialog starts hidden until Show(true) is called for a specific item.
		Show(false);
	}

	public void Show(bool show, int ItemId = 0, uint ItemMoney = 0)
	{
		if (show) {
			m_ItemId		= ItemId;
			// Each opening resets the quantity to 1, even if the dialog was left at a different
			// quantity before.
			m_ItemCount		= 1;
			m_ItemOneMoney	= ItemMoney;

			// The title is cleared first, so an item without a name shows a blank title instead of
			// the previous item's title.
			m_LabelTitle.text			= string.Empty;
			m_Num.text					= m_ItemCount.ToString();
			if (LanguageManager.ItemName[ItemId] != null) {
				m_LabelTitle.text		= LanguageManager.ItemName[ItemId];
			}
			m_HaveMoney.text			= elSingleton<Player>.Instance.GetGem().ToString();
			// An int times a uint is computed as long, so 3 items at 50 displays 150 without uint
			// wraparound.
			m_NeedMoney.text			= (m_ItemCount * m_ItemOneMoney).ToString();
			m_ItemSprite.spriteName		= elSingleton<Player>.Instance.GetItemIcon(ItemId);
			m_Note.text					= LanguageManager.ItemDesc[ItemId];
		}
		m_MainUI.SetActive(show);
	}

	public void AddItemCount(int count)
	{
		m_ItemCount += count;

		// The quantity is clamped to 0..99: 98 plus 5 gives 99, and 1 minus 3 gives 0.
		if (m_ItemCount >= 99 ) {
			m_ItemCount = 99;
		}
		if (m_ItemCount <= 0 ) {
			m_ItemCount = 0;
		}

		m_Num.text = m_ItemCount.ToString();
		m_NeedMoney.text = (m_ItemCount * m_ItemOneMoney).ToString();
	}
}
