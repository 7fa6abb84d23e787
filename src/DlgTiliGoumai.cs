/*
 * Shows a dialog with three purchase buttons whose gem prices come from DataBaseManager.TiliMoney.
 * A click closes the dialog, checks connectivity and gems, and then sends one item-store packet.
 * Awake wires the buttons and caches the countdown label. Start fills in the prices and
 * deactivates the object. Afterwards, other code opens the dialog with Show(true) and refreshes
 * its countdown through UpdateTime.
 */
using UnityEngine;

public class DlgTiliGoumai : MonoBehaviour
{
	public UILabel countdown_time;
	public GameObject m_label;

	private void Awake()
	{
		Transform transform = base.transform;
		// All three buy buttons share BuyTili, which tells them apart only by the digit at the end
		// of the clicked object's name, so the button names must keep that form.
		UIEventListener.Get(transform.Find("Panel/tiligoumai/Button-tili1").gameObject).onClick = new UIEventListener.VoidDelegate(this.BuyTili);
		Transform transform2 = base.transform;
		UIEventListener.Get(transform2.Find("Panel/tiligoumai/Button-tili2").gameObject).onClick = new UIEventListener.VoidDelegate(this.BuyTili);
		Transform transform3 = base.transform;
		UIEventListener.Get(transform3.Find("Panel/tiligoumai/Button-tili3").gameObject).onClick = new UIEventListener.VoidDelegate(this.BuyTili);
		Transform transform4 = base.transform;
		UIEventListener.Get(transform4.Find("Panel/Button-close").gameObject).onClick = new UIEventListener.VoidDelegate(this.ButtonNo);
		this.countdown_time = base.transform.Find("Panel/time").GetComponent<UILabel>();
		this.m_label = base.transform.Find("Panel/Label").gameObject;
	}

	private void Start()
	{
		UILabel component = base.transform.Find("Panel/tiligoumai/Button-tili1/money").GetComponent<UILabel>();
		UILabel component2 = base.transform.Find("Panel/tiligoumai/Button-tili2/money").GetComponent<UILabel>();
		UILabel component3 = base.transform.Find("Panel/tiligoumai/Button-tili3/money").GetComponent<UILabel>();
		// Price index 0, 1 and 2 belong to buttons 1, 2 and 3; BuyTili reads the same array with
		// num - 1.
		component.text = elSingleton<DataBaseManager>.Instance.TiliMoney[0].ToString();
		component2.text = elSingleton<DataBaseManager>.Instance.TiliMoney[1].ToString();
		component3.text = elSingleton<DataBaseManager>.Instance.TiliMoney[2].ToString();
		// Deactivating at the end of Start leaves the dialog hidden once it has been set up, so
		// the first Show(true) passes its IsShow guard.
		base.gameObject.SetActive(false);
	}

	private void ButtonNo(GameObject button)
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		this.Show(false);
	}

	private void Update()
	{
	}

	public void UpdateTime(string time)
	{
		uint tili = elSingleton<Player>.Instance.GetTili();
		if (this.m_label)
		{
			// The extra label is shown only while tili is below 5: a value of 4 shows it and 5
			// hides it.
			this.m_label.SetActive(tili < 5u);
		}
		if (this.countdown_time)
		{
			this.countdown_time.text = time;
		}
	}

	private void BuyTili(GameObject obj)
	{
		// The dialog closes before any check, so it is gone even when the purchase is refused or
		// nothing is sent.
		this.Show(false);
		if (!elSingleton<elNetManager>.Instance.IsReachable())
		{
			GameObject gameObject = GameObject.Find("Root");
			if (gameObject != null)
			{
				// The no-wifi message needs the Root object's scene component, so it appears only
				// in these two scenes; in any other scene the click does nothing visible.
				if (Application.loadedLevelName == "GameScene")
				{
					gameObject.transform.GetComponent<InGameManager>().dlgBox.Show(true, LanguageManager.noWifiText, null, null, true, true, 0);
				}
				else if (Application.loadedLevelName == "Mapscena")
				{
					gameObject.transform.GetComponent<LevelSelectionScript>().dlgBox.Show(true, LanguageManager.noWifiText, null, null, true, true, 0);
				}
			}
			return;
		}
		// Remove(0, 11) strips the 11-character prefix "Button-tili"; for "Button-tili3" this
		// leaves "3", so num is 3 and the price read is TiliMoney[2].
		int num = int.Parse(obj.name.Remove(0, 11));
		// If AmpleGem reports too few gems, no packet is sent, and the dialog stays closed.
		if (!elSingleton<Player>.Instance.AmpleGem(elSingleton<DataBaseManager>.Instance.TiliMoney[num - 1]))
		{
			return;
		}
		// Buttons 1 and 3 order item 11, and button 2 orders item 17, always with a count of 1.
		byte itemId = 11;
		if (num == 2)
		{
			itemId = 17;
		}
		FenvoBex.Packet_Item_Store_CS packet_Item_Store_CS = new FenvoBex.Packet_Item_Store_CS();
		packet_Item_Store_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
		packet_Item_Store_CS.m_type = 1;
		packet_Item_Store_CS.m_itemId = itemId;
		packet_Item_Store_CS.m_itemNum = 1u;
		elSingleton<elNetManager>.Instance.Send(packet_Item_Store_CS.PacketToByte(), false, true, false, false);
	}

	public void Show(bool show)
	{
		if (show)
		{
			// Opening an already active dialog is ignored, so the countdown text is cleared and
			// the open animations start only on a real transition from hidden.
			if (!this.IsShow())
			{
				if (this.countdown_time)
				{
					this.countdown_time.text = string.Empty;
				}
				base.gameObject.SetActive(show);
				base.transform.Find("Panel").animation.Play("tanchuang");
				base.transform.Find("PanelBack").animation.Play("tanchuang_back");
			}
		}
		else if (this.IsShow())
		{
			base.transform.Find("Panel").animation.Play("tanchuang_guanbi");
			base.transform.Find("PanelBack").animation.Play("tanchuang_backguan");
			base.gameObject.SetActive(false);
		}
	}

	public bool IsShow()
	{
		return base.gameObject.activeSelf;
	}
}
