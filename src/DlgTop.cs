/*
 * Shows a leaderboard dialog with friend and world tabs for the level selected on the map scene. A
 * tab click sends a top-list request. The reply reaches SetData, which records which list arrived
 * in m_curType, updates the tab sprites, and rebuilds the rows from cells recycled through
 * ObjGrave. Each row is filled by the TopBox struct, and UpdateGrid lays the rows out again.
 * WinItem and StrItem hold one reward slot and its data: ShowItem reveals the slot and adds the
 * item to the player's items.
 */
using UnityEngine;

public class DlgTopList : MonoBehaviour
{
	/// <summary>
	/// Set from the reply's op type. A value of 1 means the friend list is shown: the tabs show
	/// FriendCheck and WorldBack, and the friend button does nothing. A value of 0 means the world
	/// list is shown, and the world button does nothing.
	/// </summary>
	private int m_curType;

	public GameObject EnterToplistFriend;

	public GameObject EnterToplistWorld;

	private GameObject FriendBack;

	private GameObject FriendCheck;

	private GameObject WorldBack;

	private GameObject WorldCheck;

	private GameObject InGrid;

	private UIScrollView scroll;

	private UIGrid m_gr;

	public int BoxCount;

	private ObjGrave m_Grave;

	/// <summary>
	/// Stays false until the first reply is handled; while it is false, an empty reply is not
	/// drawn. Init sets it back to false.
	/// </summary>
	private bool NoAuto;

	private void Awake()
	{
		this.EnterToplistFriend = base.transform.Find("Panel/ToggleFriend").gameObject;
		UIEventListener.Get(this.EnterToplistFriend).onClick = new UIEventListener.VoidDelegate(this.DoButtonFriendTop);
		this.EnterToplistWorld = base.transform.Find("Panel/ToggleWorld").gameObject;
		UIEventListener.Get(this.EnterToplistWorld).onClick = new UIEventListener.VoidDelegate(this.DoButtonWorldTop);
		this.FriendBack = this.EnterToplistFriend.transform.Find("Background").gameObject;
		this.FriendCheck = this.EnterToplistFriend.transform.Find("Checkmark").gameObject;
		this.WorldBack = this.EnterToplistWorld.transform.Find("Background").gameObject;
		this.WorldCheck = this.EnterToplistWorld.transform.Find("Checkmark").gameObject;
		// The tabs are drawn for the starting m_curType of 0 until SetData receives a reply.
		this.FriendBack.SetActive(this.m_curType == 0);
		this.FriendCheck.SetActive(this.m_curType == 1);
		this.WorldBack.SetActive(this.m_curType == 1);
		this.WorldCheck.SetActive(this.m_curType == 0);
		GameObject original = (GameObject)Resources.Load("GamePrefab/TopListBox");
		this.InGrid = base.transform.Find("Panel/List/Grid").gameObject;
		GameObject father = base.transform.Find("Panel").gameObject;
		// Cells for the rows are instantiated from the TopListBox prefab into the grid and
		// recycled through this ObjGrave.
		this.m_Grave = new ObjGrave(original, this.InGrid, father);
		this.m_gr = this.InGrid.GetComponent<UIGrid>();
		this.scroll = base.transform.Find("Panel/List").GetComponent<UIScrollView>();
		this.NoAuto = false;
	}

	private void Start()
	{
	}

	public void Init()
	{
		// Returns the current rows to the pool and re-arms the empty-reply handling in SetData for
		// the next opening.
		this.m_Grave.ResetCell();
		this.NoAuto = false;
	}

	private void DoButtonFriendTop(GameObject obj)
	{
		if (Application.loadedLevelName != "Mapscena")
		{
			return;
		}
		if (this.m_curType == 1)
		{
			return;
		}
		if (elSingleton<elNetManager>.Instance.IsReachable())
		{
			// Requires a Root object with LevelSelectionScript, which the scene check above
			// ensures here. The level number is offset to tell the modes apart: level 5 becomes
			// 2005 in every-day mode or 1005 in activity mode, and IsEveryDay wins when both flags
			// are set.
			int curLevel = GameObject.Find("Root").GetComponent<LevelSelectionScript>().numberOfLevel;
			if (InGameManager.IsEveryDay)
			{
				curLevel += 2000;
			}
			else if (InGameManager.IsActivity)
			{
				curLevel += 1000;
			}
			FenvoBex.Packet_TopList_CS packet_TopList_CS = new FenvoBex.Packet_TopList_CS();
			packet_TopList_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
			packet_TopList_CS.m_gate = (uint)curLevel;
			// Op type 1 marks a friend-list request, and the reply echoes it into m_curType.
			packet_TopList_CS.m_opType = 1;
			elSingleton<elNetManager>.Instance.Send(packet_TopList_CS.PacketToByte(), false, true, false, false);
		}
	}

	private void DoButtonWorldTop(GameObject obj)
	{
		if (Application.loadedLevelName != "Mapscena")
		{
			return;
		}
		if (this.m_curType == 0)
		{
			return;
		}
		if (elSingleton<elNetManager>.Instance.IsReachable())
		{
			int curLevel = GameObject.Find("Root").GetComponent<LevelSelectionScript>().numberOfLevel;
			if (InGameManager.IsEveryDay)
			{
				curLevel += 2000;
			}
			else if (InGameManager.IsActivity)
			{
				curLevel += 1000;
			}
			// No op type is set here, so the request keeps the packet's default, and the reply
			// sets m_curType to 0.
			FenvoBex.Packet_TopList_CS packet_TopList_CS = new FenvoBex.Packet_TopList_CS();
			packet_TopList_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
			packet_TopList_CS.m_gate = (uint)curLevel;
			elSingleton<elNetManager>.Instance.Send(packet_TopList_CS.PacketToByte(), false, false, false, false);
		}
	}

	public void UpdateGrid()
	{
		for (int i = 0; i < this.InGrid.transform.childCount; i++)
		{
			// Every row is first moved to the same position, and the grid is then enabled and
			// flagged to reposition, so it re-lays out all rows in order before the scroll view is
			// updated.
			this.InGrid.transform.GetChild(i).transform.localPosition = Vector3.one;
		}
		this.m_gr.enabled = true;
		this.m_gr.repositionNow = true;
		this.scroll.UpdatePosition();
	}

	public void SetData(byte[] pData)
	{
		FenvoBex.Packet_TopList_SC packet_TopList_SC = new FenvoBex.Packet_TopList_SC();
		packet_TopList_SC.ByteToPacket(pData);
		this.m_curType = (int)packet_TopList_SC.m_opType;
		// Only the first empty reply after Init is swallowed. If it is an empty friend list, the
		// world list is requested instead: m_curType is now 1, so DoButtonWorldTop's guard lets it
		// through, and its unused button argument can be null. Any later empty reply falls through
		// and is drawn as a list with no rows.
		if (packet_TopList_SC.m_topListInfo.m_itemCount <= 0 && !this.NoAuto)
		{
			this.NoAuto = true;
			if (packet_TopList_SC.m_opType == 1)
			{
				this.DoButtonWorldTop(null);
			}
			return;
		}
		this.NoAuto = true;
		this.FriendBack.SetActive(this.m_curType == 0);
		this.FriendCheck.SetActive(this.m_curType == 1);
		this.WorldBack.SetActive(this.m_curType == 1);
		this.WorldCheck.SetActive(this.m_curType == 0);
		// Old rows go back to the pool before new ones are revived, so after each reply the grid
		// holds exactly m_itemCount rows.
		this.m_Grave.ResetCell();
		for (int i = 0; i < (int)packet_TopList_SC.m_topListInfo.m_itemCount; i++)
		{
			// TopBox is a struct used only to find and fill the parts of one revived cell; the
			// copy is discarded after SetInfo.
			TopBox topBox = default(TopBox);
			topBox.Init(this.m_Grave.CellReviveFromGrave());
			topBox.SetInfo(packet_TopList_SC.m_topListInfo.m_topListPlayerInfo[i], this);
		}
		this.UpdateGrid();
	}

	private void Update()
	{
	}

	private void ButtonClose(GameObject obj)
	{
		this.Show(false);
	}

	public void Show(bool show)
	{
		if (show)
		{
			if (!this.IsShow())
			{
				// The layout is refreshed before the object is activated, so rows kept from the
				// last reply are placed again when the dialog reopens.
				this.UpdateGrid();
				base.gameObject.SetActive(show);
				base.transform.Find("Panel").animation.Play("chuangkou_xialuo");
				base.transform.Find("PanelBack").animation.Play("tanchuang_back");
			}
		}
		else if (this.IsShow())
		{
			// Closing returns all rows to the pool, so reopening shows nothing until a new reply
			// arrives.
			this.m_Grave.ClearCell();
			base.transform.Find("Panel").animation.Play("chuangkou_xiaoshi");
			base.transform.Find("PanelBack").animation.Play("tanchuang_backguan");
			base.gameObject.SetActive(false);
		}
	}

	public void Clear()
	{
		this.m_Grave.ClearCell();
	}

	public bool IsShow()
	{
		return base.gameObject.activeSelf;
	}
}
/// <summary>
/// Holds references to the labels and sprites of one leaderboard row. Init must run on the cell
/// before SetInfo, which reads these fields.
/// </summary>
internal struct TopBox
{
	public GameObject m_MainUI;

	private UILabel m_Num;

	private UISprite m_touxiang;

	private UILabel m_name;

	private UILabel m_Value;

	private UISprite m_ruckSprite;

	private UISprite m_NumBackgroung;

	private GameObject m_emo;

	public void Init(GameObject obj)
	{
		if (!obj)
		{
			return;
		}
		this.m_MainUI = obj;
		this.m_Num = this.m_MainUI.transform.Find("LabelNo").GetComponent<UILabel>();
		this.m_touxiang = this.m_MainUI.transform.Find("Head").GetComponent<UISprite>();
		this.m_name = this.m_MainUI.transform.Find("LabelName").GetComponent<UILabel>();
		this.m_Value = this.m_MainUI.transform.Find("LabelFen").GetComponent<UILabel>();
		this.m_ruckSprite = this.m_MainUI.transform.Find("No").GetComponent<UISprite>();
		this.m_NumBackgroung = this.m_MainUI.transform.Find("SpriteNo").GetComponent<UISprite>();
		this.m_emo = this.m_MainUI.transform.Find("SpriteEmo").gameObject;
	}

	public void SetInfo(FenvoBex.elTopListPlayerInfo info, DlgTopList dlg)
	{
		if (this.m_Num)
		{
			this.m_Num.text = string.Empty;
		}
		this.m_NumBackgroung.alpha = 1f;
		this.m_ruckSprite.alpha = 1f;
		// m_id is a zero-based rank. Ranks 0 to 2 show the medal sprites "1", "2" and "3" and hide
		// the number background. Any other rank hides the medal and prints m_id + 1, so m_id 3
		// shows "4".
		if (info.m_id == 0)
		{
			this.m_NumBackgroung.alpha = 0f;
			if (this.m_ruckSprite)
			{
				this.m_ruckSprite.spriteName = "1";
			}
		}
		else if (info.m_id == 1)
		{
			this.m_NumBackgroung.alpha = 0f;
			if (this.m_ruckSprite)
			{
				this.m_ruckSprite.spriteName = "2";
			}
		}
		else if (info.m_id == 2)
		{
			this.m_NumBackgroung.alpha = 0f;
			if (this.m_ruckSprite)
			{
				this.m_ruckSprite.spriteName = "3";
			}
		}
		else
		{
			this.m_ruckSprite.alpha = 0f;
			if (this.m_Num)
			{
				this.m_Num.text = (info.m_id + 1).ToString();
			}
		}
		if (this.m_name)
		{
			this.m_name.text = new string(info.m_name);
		}
		if (this.m_Value)
		{
			this.m_Value.text = info.m_value.ToString();
		}
		// The head sprite is set only when the constellation value is a valid index into HeadName;
		// otherwise the cell keeps whatever sprite it already showed.
		if ((int)info.m_constella < elSingleton<DataBaseManager>.Instance.HeadName.Length && this.m_touxiang)
		{
			this.m_touxiang.spriteName = elSingleton<DataBaseManager>.Instance.HeadName[(int)info.m_constella];
		}
		this.m_emo.SetActive(false);
		// The emo marker is shown only on the map scene, in every-day mode, at level 1.
		if (Application.loadedLevelName == "Mapscena")
		{
			int numberOfLevel = GameObject.Find("Root").GetComponent<LevelSelectionScript>().numberOfLevel;
			if (InGameManager.IsEveryDay && numberOfLevel == 1)
			{
				this.m_emo.SetActive(true);
			}
		}
	}

	public void Show(bool show)
	{
		this.m_MainUI.SetActive(show);
	}
}
/// <summary>
/// Holds one reward slot. Reset shows the question-mark sprite and hides the bubble; ShowItem shows
/// the bubble and the item.
/// </summary>
public struct WinItem
{
	public GameObject m_MainUI;

	public UISprite m_SQipao;

	public UISprite m_Item;

	public UILabel m_Num;

	public UISprite m_Winhao;

	public StrItem m_data;

	public void Init(GameObject obj)
	{
		if (!obj)
		{
			return;
		}
		this.m_MainUI = obj;
		this.m_SQipao = this.m_MainUI.transform.Find("Sprite-qipao").GetComponent<UISprite>();
		this.m_Item = this.m_MainUI.transform.Find("Sprite-item0").GetComponent<UISprite>();
		this.m_Num = this.m_MainUI.transform.Find("Label-num0").GetComponent<UILabel>();
		this.m_Winhao = this.m_MainUI.transform.Find("Spritewen").GetComponent<UISprite>();
	}

	public void SetItem(StrItem item)
	{
		this.m_data = item;
	}

	public void ShowItem()
	{
		this.m_Item.spriteName = string.Empty;
		this.m_Num.text = string.Empty;
		this.m_SQipao.gameObject.SetActive(true);
		this.m_Winhao.gameObject.SetActive(false);
		// A slot whose count is 0 shows an empty bubble and adds nothing to the player's items.
		if (this.m_data.ItemCount == 0)
		{
			return;
		}
		this.m_Item.spriteName = elSingleton<Player>.Instance.GetItemIcon(this.m_data.ItemId);
		this.m_Num.text = this.m_data.ItemCount.ToString();
		// Every call adds the item count to the player's items again, so revealing the same slot
		// twice adds the item twice.
		elSingleton<Player>.Instance.AddItemCount(this.m_data.ItemId, (uint)this.m_data.ItemCount, true);
	}

	public void Reset()
	{
		this.m_SQipao.gameObject.SetActive(false);
		this.m_Winhao.gameObject.SetActive(true);
		this.m_Item.spriteName = string.Empty;
		this.m_Num.text = string.Empty;
	}

	public bool IsShow()
	{
		// Reports whether the item has been revealed, based on the bubble, not on whether m_MainUI
		// is active.
		return this.m_SQipao.gameObject.activeSelf;
	}

	public void Show(bool show)
	{
		if (show)
		{
		}
		else
		{
			// Hiding a slot first puts it back into its unrevealed state.
			this.Reset();
		}
		if (this.m_MainUI)
		{
			this.m_MainUI.SetActive(show);
		}
	}
}
public struct StrItem
{
	public int ItemId;

	public int ItemCount;

	/// <summary>
	/// Stored by Init and cleared by Reset; neither method reads it.
	/// </summary>
	public int m_Gailv;

	public void Init(int Id, int count, int Gailv)
	{
		this.ItemId = Id;
		this.ItemCount = count;
		this.m_Gailv = Gailv;
	}

	public void Reset()
	{
		this.ItemId = 0;
		this.ItemCount = 0;
		this.m_Gailv = 0;
	}
}
