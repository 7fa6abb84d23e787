/*
 * Friend dialog whose rows come from a pool of FriendBox cells. The add button hands off to
 * LevelSelectionScript.ShowTopList. The delete button switches the state to 2 and asks the server
 * for the friend list. SetData turns a Packet_Friend_List_SC into fresh rows tagged with the
 * current state, and SetAddData appends single rows. UpdateData hides the rows of a player who was
 * just added or deleted.
 */
using System.Collections.Generic;
using UnityEngine;
using FenvoBex;

/// <summary>
/// Friend dialog. m_IsFriendState says what the rows offer: 0 friends (send stamina), 1 players to
/// add, 2 friends to delete. Rows are pooled FriendBox cells.
/// </summary>
public class DlgFriend : MonoBehaviour
{
	public int m_IsFriendState;

	ObjGrave m_Grave;
	UIGrid m_Grid;
	List<FriendBox> m_Boxes = new List<FriendBox>();

	void Awake()
	{
		GameObject grid = transform.Find("Panel/List/Grid").gameObject;
		// Rows are revived from and returned to this pool, which makes them from the FriendBox
		// prefab under the grid.
		m_Grave = new ObjGrave((GameObject)Resources.Load("GamePrefab/FriendBox"), grid, transform.Find("Panel").gameObject);
		m_Grid = grid.GetComponent<UIGrid>();
		UIEventListener.Get(transform.Find("Panel/Button-close").gameObject).onClick = DoButtonClose;
		UIEventListener.Get(transform.Find("Panel/ButtonAdd").gameObject).onClick = DoButtonAdd;
		UIEventListener.Get(transform.Find("Panel/ButtonDel").gameObject).onClick = DoButtonDel;
	}

	void DoButtonClose(GameObject obj)
	{
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		Show(false);
	}

	// 添加好友：请求推荐列表
	void DoButtonAdd(GameObject obj)
	{
		GameObject.Find("Root").GetComponent<LevelSelectionScript>().ShowTopList();
	}

	// 删除好友：重新请求好友列表，显示删除按钮
	void DoButtonDel(GameObject obj)
	{
		// With no network the state is left as it was and no request goes out.
		if (!elSingleton<elNetManager>.Instance.IsReachable())
			return;
		// State 2 is set before the request, so the rows that SetData builds afterwards get delete
		// buttons.
		m_IsFriendState = 2;
		elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_RequestFriendDataSend();
	}

	public void Init(int state)
	{
		m_IsFriendState = state;
		// Every pooled row goes back and the list is forgotten; SetAddData does not call this, so
		// added rows pile up until Init is called.
		m_Grave.ResetCell();
		m_Boxes.Clear();
	}

	FriendBox NewBox()
	{
		// Shown first, so the new row wakes up and finds its children.
		Show(true);
		FriendBox box = m_Grave.CellReviveFromGrave().GetComponent<FriendBox>();
		// The listeners are reassigned on every revival, replacing whatever a reused row held.
		UIEventListener.Get(box.m_ButtonTili).onClick = box.ButtonTili;
		UIEventListener.Get(box.m_ButtonAdd).onClick = box.ButtonAdd;
		UIEventListener.Get(box.m_ButtonDel).onClick = box.ButtonDel;
		m_Boxes.Add(box);
		return box;
	}

	/// <summary>
	/// Appends one row below those already shown without resetting the pool; idx is not read.
	/// </summary>
	public void SetAddData(int idx, ulong guid, string name, byte constella)
	{
		NewBox().SetInfo(guid, name, constella);
	}

	public void SetData(byte[] pData)
	{
		Packet_Friend_List_SC packet = new Packet_Friend_List_SC();
		packet.ByteToPacket(pData);
		// Resetting with the current state means each list replaces the rows shown before.
		Init(m_IsFriendState);
		Show(true);
		for (int i = 0; i < packet.m_friendList.Count; i++)
		{
			// Each row gets m_IsFriendState as its mode, so the same list shows send or delete
			// buttons.
			NewBox().SetInfo(packet.m_friendList[i], (byte)m_IsFriendState);
		}
	}

	// 加/删好友成功后，该玩家从当前列表移除
	public void UpdateData(ulong guid)
	{
		for (int i = 0; i < m_Boxes.Count; i++)
		{
			if (m_Boxes[i].D_guid == guid)
			{
				// Matching rows are cleared and hidden but stay in m_Boxes; every row with that
				// guid goes, not just the first.
				m_Boxes[i].Reset();
				m_Boxes[i].gameObject.SetActive(false);
			}
		}
		// Closes the gap the hidden rows left.
		m_Grid.repositionNow = true;
	}

	public void Show(bool show)
	{
		if (show)
		{
			// The grid is repositioned on every Show(true), even when already open, so rows added
			// by NewBox line up.
			m_Grid.repositionNow = true;
			// The animations play only when opening from hidden, so the repeated Show(true) from
			// NewBox does not restart them.
			if (!IsShow())
			{
				gameObject.SetActive(true);
				transform.Find("Panel").animation.Play("chuangkou_xialuo");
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
