/*
 * Fills one row of the friends list and handles its add, delete and give buttons, each of which
 * sends a packet keyed by D_guid. One SetInfo overload fills the row from a guid, name and
 * constellation and offers only the add button. The other fills the row from a friend-info record
 * and chooses the button from a state value. Awake must find a Root object with
 * LevelSelectionScript; the buttons use its dialog to ignore clicks while that dialog is open.
 */
using FenvoBex;
using System;
using UnityEngine;

public class FriendBox : MonoBehaviour
{
	public UILabel Name;

	public UISprite m_Touxiang;

	public GameObject m_ButtonAdd;

	public GameObject m_ButtonDel;

	public GameObject m_ButtonTili;

	public UILabel m_LabelXingZuo;

	public UILabel m_guanka;

	public ulong D_guid;

	/// <summary>
	/// Set to true by both SetInfo overloads and by replace, and set to false by Reset, which
	/// leaves the displayed texts unchanged.
	/// </summary>
	public bool m_HaveData;

	private LevelSelectionScript sec;

	private void Awake()
	{
		if (!base.gameObject)
		{
			return;
		}
		this.Name = base.gameObject.transform.Find("LabelName").GetComponent<UILabel>();
		this.m_Touxiang = base.gameObject.transform.Find("image").GetComponent<UISprite>();
		this.m_ButtonAdd = base.gameObject.transform.Find("ButtonAdd").gameObject;
		this.m_ButtonDel = base.gameObject.transform.Find("ButtonDel").gameObject;
		this.m_ButtonTili = base.gameObject.transform.Find("ButtonTili").gameObject;
		this.m_guanka = base.gameObject.transform.Find("LabelGuanKa").GetComponent<UILabel>();
		this.m_LabelXingZuo = base.gameObject.transform.Find("LabelXingZuo").GetComponent<UILabel>();
		this.sec = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
	}

	public void SetInfo(ulong Guid, string name, byte oFriendConstella)
	{
		this.D_guid = Guid;
		this.Name.text = name.ToString();
		// The constellation byte indexes HeadName and XingzuoName without a bounds check, so it
		// must be valid for both arrays.
		this.m_Touxiang.spriteName = elSingleton<DataBaseManager>.Instance.HeadName[(int)oFriendConstella];
		this.m_LabelXingZuo.text = LanguageManager.XingzuoName[(int)oFriendConstella];
		this.m_guanka.text = string.Empty;
		this.m_ButtonAdd.SetActive(true);
		this.m_ButtonDel.SetActive(false);
		this.m_ButtonTili.SetActive(false);
		this.m_HaveData = true;
		this.Show(true);
	}

	public void SetInfo(elFriendInfo info, byte friendState)
	{
		this.m_HaveData = true;
		this.D_guid = info.m_id;
		this.Name.text = new string(info.m_name);
		this.m_Touxiang.spriteName = elSingleton<DataBaseManager>.Instance.HeadName[(int)info.m_constella];
		this.m_LabelXingZuo.text = LanguageManager.XingzuoName[(int)info.m_constella];
		// Only this overload shows the level number; the guid-and-name overload leaves that label
		// empty.
		this.m_guanka.text = info.m_gate.ToString();
		this.m_ButtonAdd.SetActive(false);
		this.m_ButtonDel.SetActive(false);
		this.m_ButtonTili.SetActive(false);
		// State 0 shows send-stamina only while the guid is not in today's "DayGiveFriendTili"
		// list (e.g. ";12345;"), which Player.ClearDay deletes each new day. State 1 shows add and
		// state 2 delete; any other state shows no button.
		if (friendState == 0)
		{
			string num = string.Empty;
			elGameConfig.Get("DayGiveFriendTili", ref num);
			if (!num.Contains(";" + this.D_guid + ";"))
			{
				this.m_ButtonTili.SetActive(true);
			}
		}
		else if (friendState == 1)
		{
			this.m_ButtonAdd.SetActive(true);
		}
		else if (friendState == 2)
		{
			this.m_ButtonDel.SetActive(true);
		}
	}

	public void replace(FriendBox other)
	{
		// Copies the displayed state and guid of another row and marks this row as filled,
		// whatever the other row's m_HaveData is.
		this.m_HaveData = true;
		this.Name.text = other.Name.text;
		this.m_Touxiang.spriteName = other.m_Touxiang.spriteName;
		this.m_LabelXingZuo.text = other.m_LabelXingZuo.text;
		this.m_ButtonAdd.SetActive(other.m_ButtonAdd.activeSelf);
		this.m_ButtonDel.SetActive(other.m_ButtonDel.activeSelf);
		this.m_ButtonTili.SetActive(other.m_ButtonTili.activeSelf);
		this.m_guanka.text = other.m_guanka.text;
		this.D_guid = other.D_guid;
	}

	public void Reset()
	{
		this.m_HaveData = false;
	}

	public void Show(bool show)
	{
	}

	public bool IsShow()
	{
		return base.gameObject.activeSelf;
	}

	public void ButtonTili(GameObject button)
	{
		// Each button does nothing while the level-selection dialog is open or the network is
		// unreachable.
		if (this.sec && this.sec.dlgBox && this.sec.dlgBox.IsShow())
		{
			return;
		}
		if (!elSingleton<elNetManager>.Instance.IsReachable())
		{
			return;
		}
		// The button is hidden and the guid added to today's list before sending, so the button
		// stays off for this friend on later SetInfo calls until the day changes. Item 11 is also
		// what DlgTiliGoumai buys with its first and third buttons.
		this.m_ButtonTili.SetActive(false);
		string given = string.Empty;
		elGameConfig.Get("DayGiveFriendTili", ref given);
		elGameConfig.Set("DayGiveFriendTili", given + ";" + this.D_guid + ";");
		elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_FriendGiveSend(this.D_guid, 11, 1u);
	}

	public void ButtonAdd(GameObject button)
	{
		if (this.sec && this.sec.dlgBox && this.sec.dlgBox.IsShow())
		{
			return;
		}
		if (!elSingleton<elNetManager>.Instance.IsReachable())
		{
			return;
		}
		// Unlike the give button, the add and delete buttons stay visible after sending.
		elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_FriendAddSend(this.D_guid);
	}

	public void ButtonDel(GameObject button)
	{
		if (this.sec && this.sec.dlgBox && this.sec.dlgBox.IsShow())
		{
			return;
		}
		if (!elSingleton<elNetManager>.Instance.IsReachable())
		{
			return;
		}
		elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_FriendDelSend(this.D_guid);
	}
}
