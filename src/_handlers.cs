/*
 * Handles server replies, one class per reply, each deriving from elGameMessage. SetData turns the
 * raw payload into a typed packet with ByteToPacket, then copies results into the Player
 * singleton, sends follow-up requests through elNetManager, or passes data to dialogs found on the
 * Root GameObject. Which dialog is touched, if any, depends on Application.loadedLevelName, mostly
 * Mapscena or GameScene. Some SetData methods keep results in fields that Update reads later;
 * Update returns true in some classes and false in others. Several dialogs receive the raw pData
 * rather than the parsed packet.
 */
using UnityEngine;

using FenvoBex;

/// <summary>
/// Keeps the hello result for Update and sets the player's guid and account straight away in
/// SetData.
/// </summary>
public class elPacket_Hello_Message : elGameMessage {
	
	private int m_result;

	public elPacket_Hello_Message() { }

	public override void SetData(byte[] pData) { 
		Debug.Log("_NET_RECV_ : elPacket_Hello_Message ");
		Packet_Hello_SC hello = new Packet_Hello_SC();
		hello.ByteToPacket(pData);
		
		m_result = hello.m_result;
		elSingleton<Player>.Instance.SetGuid (hello.m_guid);
		// new string over the char array keeps every element, including any trailing '\0'
		// characters.
		string account = (string)new string (hello.m_account);
		elSingleton<Player>.Instance.SetAccount (account);
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		// Each result case only breaks, so m_result does not affect the return value, which is
		// always true.
		switch( m_result ) {
		case (int)Packet_Hello_SC.RESULT.SUCCESS:				break;
		case (int)Packet_Hello_SC.RESULT.INVALID_MEDIACODE:		break;
		case (int)Packet_Hello_SC.RESULT.INTERNAL_FAILURE:		break;
		case (int)Packet_Hello_SC.RESULT.BLOCKED_IP:			break;
		case (int)Packet_Hello_SC.RESULT.BLOCKED_ID:			break;
		case (int)Packet_Hello_SC.RESULT.INVALID_VERSION:		break;
		}
		
		return true;
	}
}

public class elPacket_Item_Convert_Message : elGameMessage {

	public byte m_type;
	private bool m_result;

	public elPacket_Item_Convert_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_Item_Convert_Message ");
		Packet_Item_Convert_SC convert = new Packet_Item_Convert_SC ();
		
		// Parses the packet without copying any field out of it.
		convert.ByteToPacket (pData);
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		return true;
	}
}

public class elPacket_Item_Store_Message : elGameMessage {

	public byte m_type;
	private bool m_result;

	public elPacket_Item_Store_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_Item_Store_Message ");
		Packet_Item_Store_SC store = new Packet_Item_Store_SC ();
		
		store.ByteToPacket (pData);
		// For ITEM_INFO the shop dialog gets the raw pData, not the parsed packet. In Mapscena the
		// enter menu is closed after the data is set; in GameScene the dialog is used only if it
		// exists.
		if (((Packet_Item_Store_SC)store).m_optype == Packet_Item_Store_CS.OPTYPE.ITEM_INFO) {
			if (Application.loadedLevelName == "Mapscena") {
				DlgShop dlgShop = GameObject.Find ("Root").GetComponent<LevelSelectionScript> ().dlgShop;
				dlgShop.SetShopData (pData);
				GameObject.Find ("Root").GetComponent<LevelSelectionScript> ().CloseEnterMenu ();
			} else if (Application.loadedLevelName == "GameScene") {
				DlgShop tempShop = GameObject.Find ("Root").GetComponent<InGameManager> ().dlgShop;
				// Unity's bool conversion of an object is false for a null or destroyed component.
				if (tempShop) {
					tempShop.SetShopData (pData);
				}
			}
		}
		// Exchange data is forwarded only in Mapscena; in other scenes it is ignored.
		if (((Packet_Item_Store_SC)store).m_optype == Packet_Item_Store_CS.OPTYPE.ITEM_EXCHANGE) {
			if(Application.loadedLevelName == "Mapscena"){
				DlgExchange dlgExchange = GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgExchange;
				dlgExchange.SetData (pData);
				GameObject.Find("Root").GetComponent<LevelSelectionScript>().CloseEnterMenu();
			}
		}
		// m_result becomes true only for a purchase with result 0, after m_itemNum of m_itemId is
		// added to the player and the gem count is set from the packet. Every other case sets it
		// to false.
		if (((Packet_Item_Store_SC)store).m_optype == Packet_Item_Store_CS.OPTYPE.ITEM_PURCHASE &&store.m_result == 0) {
			elSingleton<Player>.Instance.AddItemCount(store.m_itemId, store.m_itemNum, true);
			elSingleton<Player>.Instance.SetGem(store.m_MyGem);
			m_result = true;
		} else {
			m_result =false;
		}
		
		if(store.m_optype == Packet_Item_Store_CS.OPTYPE.ITEM_PURCHASE){
			// The failure text is the default and is replaced by the success text when m_result is
			// true. The box appears only in GameScene or Mapscena.
			string strMessage2 = LanguageManager.BuyFail.ToString();
			if (m_result) {
				strMessage2 = LanguageManager.BuySucc.ToString();
			}
			if(Application.loadedLevelName == "GameScene"){
				DlgBox dlgBox = GameObject.Find("Root").GetComponent<InGameManager>().dlgBox;
				dlgBox.Show(true, strMessage2, null, null, false, false, 2);	
			}else if(Application.loadedLevelName == "Mapscena"){
				DlgBox dlgBox = GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox;
				dlgBox.Show(true, strMessage2, null, null, false, false, 2);	
			}
		}
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		// The cases cast the OPTYPE values to int so they can be compared with the byte m_type. On
		// a purchase, a true m_result is reset to false.
		switch (m_type) {
		case (int)Packet_Item_Store_SC.OPTYPE.ITEM_INFO:
			break;
		case (int)Packet_Item_Store_SC.OPTYPE.ITEM_PURCHASE:
			if(m_result){
				m_result = false;
			}else{
			}
			break;
		}
		return true;
	}
}



public class elPacket_Kick_Message : elGameMessage {
	
	private uint m_errorCode;

	public elPacket_Kick_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_Kick_Message ");
		Packet_Kick_SC kick = new Packet_Kick_SC ();
		
		kick.ByteToPacket (pData);
		
		m_errorCode = kick.m_errorCode;
	}

	public override bool Update() {
		
		// Only NONE is listed and it does nothing, so every error code leads to true.
		switch( m_errorCode ) {
		case (int)Packet_Kick_SC.eERROR_CODE.NONE:					break;
		}
		return true;
	}
}

public class elPacket_LoginReward_Message : elGameMessage {

	public elPacket_LoginReward_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_LoginReward_Message ");
		// Outside Mapscena the reply is dropped before it is parsed.
		if (Application.loadedLevelName != "Mapscena") {
			return;	
		}
		
		DlgAward dlgAward = GameObject.Find ("Root").GetComponent<LevelSelectionScript> ().dlgAward;
		Packet_Login_Reward_SC reward = new Packet_Login_Reward_SC ();
		
		reward.ByteToPacket (pData);
		
		// msgType 0 carries the reward table. Each entry becomes "index;count;" followed by
		// "item,number;" for each item, so index 3 with item 101 (5) and item 102 (1) gives
		// "3;2;101,5;102,1;". The loop counts come from m_loginAwardDataNum and each entry's
		// m_itemCount.
		if (reward.m_msgType == 0) {
			dlgAward.Init();
			dlgAward.HaveData = true;
			int TotalNum = reward.m_loginAwardDataNum;
			for (int i=0; i<TotalNum; i++) {
				
				string strTemp = string.Empty;
				strTemp += (int)(reward.m_rewardInfo[i].m_index);
				strTemp += ";";
				strTemp += reward.m_rewardInfo[i].m_itemCount;
				strTemp += ";";
				for(int j=0;j<reward.m_rewardInfo[i].m_itemCount;j++){
					strTemp += (int)(reward.m_rewardInfo[i].m_item[j]);
					strTemp += ",";
					strTemp += (int)(reward.m_rewardInfo[i].m_itemNum[j]);
					strTemp += ";";
				}
				
				dlgAward.SetData(strTemp);
			}	
			// Once the table is loaded, Packet_LoginRewardSend(1, false) is sent back to the
			// server.
			elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_LoginRewardSend(1,false);
			
		} else if (reward.m_result == 0) {
			dlgAward.UpdateDay();
			dlgAward.Show(true);
			GameObject.Find ("Root").GetComponent<LevelSelectionScript> ().GetPrizeFunc(reward.m_rewardItem);			
		} else {
		}
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		return false;
	}
}

public class elPacket_Login_Message : elGameMessage {

	private int m_result;
	private ulong m_guid;

	private byte m_first;

	public elPacket_Login_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : Message_Login_Handler ");
		Packet_Login_SC login = new Packet_Login_SC ();
		login.ByteToPacket (pData);		
		// Guid and account are stored whatever m_result holds.
		m_result = login.m_result;
		m_guid = login.m_guid;
		
		elSingleton<Player>.Instance.SetGuid(m_guid);
		elSingleton<Player>.Instance.SetAccount(new string (login.m_account));
		if(Application.loadedLevelName == "dlgBegin" ){
			StartScreenScript tmr = GameObject.Find( "Root" ).GetComponent<StartScreenScript>();
			// StartCoroutine with a string looks up PustiPricu by name at run time, so renaming
			// that coroutine breaks this call without a compile error.
			tmr.StartCoroutine("PustiPricu");
		}
	}

	public override bool Update() {
		return false;
	}
}

public class elPacket_MailDel_Message : elGameMessage {

	public elPacket_MailDel_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_MailDel_Message ");
		Packet_Mail_Del_SC del = new Packet_Mail_Del_SC ();
		del.ByteToPacket (pData);
		if (Application.loadedLevelName != "Mapscena") {
			return;	
		}
		DlgBox dlgBox = GameObject.Find ("Root").GetComponent<LevelSelectionScript> ().dlgBox;
		// On success the deleted message is shown and a fresh mail list is requested for the
		// player's guid; on failure only the error text is shown.
		if (del.m_result == 0) {
			dlgBox.Show (true, LanguageManager.maildesuc, null, null, true, true, 0);
			Packet_Mail_List_CS mailList = new Packet_Mail_List_CS();
			mailList.m_guid = elSingleton<Player>.Instance.GetGuid();
			elSingleton<elNetManager>.Instance.Send(mailList.PacketToByte (), false);
		} else {
			dlgBox.Show (true, LanguageManager.maildefail, null, null, true, true, 0);
		}
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
			
		return false;
	}
}

public class elPacket_MailList_Message : elGameMessage {

	public elPacket_MailList_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_MailList_Message ");
		if (Application.loadedLevelName != "Mapscena") {
			return;	
		}
		DlgMail dlgMail = GameObject.Find ("Root").GetComponent<LevelSelectionScript> ().dlgMail;
		
		// The raw payload goes to DlgMail unparsed; outside Mapscena it is dropped.
		dlgMail.SetData (pData);
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
			
		return false;
	}
}

public class elPacket_MailReceive_Message : elGameMessage {

	public elPacket_MailReceive_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_MailReceive_Message ");
		Packet_Mail_Receive_SC receive = new Packet_Mail_Receive_SC ();
		receive.ByteToPacket (pData);
		if (Application.loadedLevelName != "Mapscena") {
			return;	
		}
		DlgBox dlgBox = GameObject.Find ("Root").GetComponent<LevelSelectionScript> ().dlgBox;
		if (receive.m_result == 0) {
			dlgBox.Show (true, LanguageManager.mailresuc, null, null, true, false, 0);
			
		} else {
			dlgBox.Show (true, LanguageManager.mailrefail, null, null, true, false, 0);
		}
		// The mail list is requested again whether the receive succeeded or failed.
		Packet_Mail_List_CS mailList = new Packet_Mail_List_CS();
		mailList.m_guid = elSingleton<Player>.Instance.GetGuid();
		elSingleton<elNetManager>.Instance.Send(mailList.PacketToByte (), false);
		
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		return false;
	}
}

public class elPacket_MailRequest_Message : elGameMessage {

	public elPacket_MailRequest_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_MailRequest_Message ");
		Packet_Mail_Request_SC request = new Packet_Mail_Request_SC ();
		// Parses only; nothing from the packet is kept.
		request.ByteToPacket (pData);
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		return false;
	}
}

public class elPacket_Player_Message : elGameMessage {

	

	public elPacket_Player_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_Player_Message ");
		Packet_Player_Info_SC player = new Packet_Player_Info_SC ();
		player.ByteToPacket (pData);
		string account = (string)new string (player.m_account);
		
		elSingleton<Player>.Instance.SetAccount (account);
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		return true;
	}
}

public class elPacket_PurchaseList_Message : elGameMessage {

	bool m_connectResult;

	public elPacket_PurchaseList_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_PurchaseList_Message ");
		Packet_PurchaseList_SC purchase = new Packet_PurchaseList_SC ();
		purchase.ByteToPacket (pData);
		// m_connectResult is set for every reply, and the product list goes to the shop dialog of
		// whichever of the two scenes is loaded.
		m_connectResult = true;
		if(Application.loadedLevelName == "GameScene"){
			DlgShop dlgShop = GameObject.Find("Root").GetComponent<InGameManager>().dlgShop;
			dlgShop.SetMoneyData(purchase.m_products);
		}else if(Application.loadedLevelName == "Mapscena"){
			DlgShop dlgShop = GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgShop;
			dlgShop.SetMoneyData(purchase.m_products);
		}
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		// Both paths return true; the check only clears m_connectResult when the net manager
		// reports reachable.
		if (m_connectResult && elSingleton<elNetManager>.Instance.IsReachable()) {
			m_connectResult = false;
			return true;
		}
		return true;
	}
}

public class elPacket_PurchaseStoreItemResult_Message : elGameMessage {
	
	bool m_result;

	public elPacket_PurchaseStoreItemResult_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_PurchaseStoreItemResult_Message ");
		Packet_PurchaseStoreItemResult_SC result = new Packet_PurchaseStoreItemResult_SC ();
		result.ByteToPacket (pData);
		// m_result is set whatever the packet holds.
		m_result = true;
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		if (m_result) {
		}
		
		return true;
	}
}

public class elPacket_PurchaseStoreItem_Message : elGameMessage {

	bool m_result;

	public elPacket_PurchaseStoreItem_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_PurchaseStoreItem_Message ");
		Packet_PurchaseStoreItem_SC item = new Packet_PurchaseStoreItem_SC ();
		item.ByteToPacket (pData);
		
		// The gem count changes only when result is 0 and the packet's guid matches the player's
		// guid.
		if(item.m_result == 0)
		{
			if(elSingleton<Player>.Instance.GetGuid() == item.m_guid)
			{
				m_result = true;	
				elSingleton<Player>.Instance.SetGem(item.m_gem);
				Debug.Log("_NET_RECV_ : elPacket_PurchaseStoreItem_Message Update Gem: " + item.m_gem );
			}
		}
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		if (m_result) {
		}
		
		return true;
	}
}

public class elPacket_Scene_Message : elGameMessage {

	public elPacket_Scene_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_Scene_Message ");
		Packet_Scene_Info_SC scene = new Packet_Scene_Info_SC ();
		scene.ByteToPacket (pData);
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		return false;
	}
}

public class elPacket_Sync_Message : elGameMessage {

	private byte m_result;

	public elPacket_Sync_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_Sync_Message ");
		Packet_Sync_SC sync = new Packet_Sync_SC ();
		sync.ByteToPacket (pData);
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		if (m_result == 0) {
			
		}
		
		return false;
	}
}

public class elPacket_TimeSync_Message : elGameMessage {
	
	
    /// <summary>
    /// Filled by SetData; Update reads only _result.
    /// </summary>
    private ulong _iNextProvideCaratTime;
    private ulong _iNextStartRaidTime;
    private int _result;

	public elPacket_TimeSync_Message() { }

	public override void SetData(byte[] pData) {
		
		Packet_TimeSync_SC sval = new Packet_TimeSync_SC ();
		sval.ByteToPacket (pData);
		
		_result 				= sval.result;
		_iNextStartRaidTime 	= (ulong)sval.next_raid_start_time;
		_iNextProvideCaratTime 	= (ulong)sval.next_receive_carat_time;
	}

	public override bool Update()
	{
		// Unlike the other handlers, the receive log is written in Update, not in SetData.
		Debug.Log ("_NET_RECV_ : Packet_TimeSync_SC");
		if (_result == 0) {
		}
		return false;
		
	}	
}


public class elPacket_TopList_Message : elGameMessage {
	
	

	public elPacket_TopList_Message() { }

	public override void SetData(byte[] pData) {
		Debug.Log ("_NET_RECV_ : elPacket_TopList_Message ");
		Packet_TopList_SC topList = new Packet_TopList_SC ();
		topList.ByteToPacket (pData);
		if (Application.loadedLevelName == "Mapscena") {
			DlgTopList dlgTopList = GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgTopList;
			// The top list gets the raw pData, only in Mapscena and only when the dialog exists.
			if(dlgTopList){dlgTopList.SetData(pData);}
		}
	}

	public override bool Update() {
		
		string strMessage = string.Empty;
		
		return false;
	}
}
