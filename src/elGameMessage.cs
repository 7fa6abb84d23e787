/*
 * Queues and runs decoded server messages on Unity's frame loop. elGameMessage carries a delay and
 * an immediate-run flag. elGameMessageManager either runs a message at once in AddMessage or
 * places it in one of two lists. Its Update walks the current list, re-queues anything whose delay
 * has not run out or whose Update returned true, then swaps lists. Each elPacket_*_Message
 * subclass decodes its packet in SetData, often touching the Player singleton or the map scene's
 * dialogs, and the result of its Update decides whether it is queued again.
 */
using UnityEngine;
using FenvoBex;

public delegate void MessageProc( elGameMessage gm );

public abstract class elGameMessage
{
	protected bool _bUseGlobalTime = false;
	protected bool _bImmediatelyRun = true; // false이면 메세지 큐에 있다가 다음번에 실행됨.
	protected float _fDelayTime = 0;
	public bool	m_bCloseBox	= false;
	public bool m_bDisposable = false;

	/// <summary>
	/// MemberwiseClone makes a shallow copy: value fields such as the delay are duplicated, but any
	/// reference fields in subclasses are shared with the original.
	/// </summary>
	public elGameMessage Copy()
	{
		return (elGameMessage)base.MemberwiseClone();
	}
	
	//Update에서 갱신되지 않고 바로 실행이 가능한지 여부
	public bool ImmediatelyRun()
	{
		// For example, a message with _fDelayTime 0.5 is not immediate even when _bImmediatelyRun
		// is true, so AddMessage queues it instead of running it.
		if( _fDelayTime <= 0f && _bImmediatelyRun == true )
			return true;

		return false;
	}
	
	virtual public void SetData(byte[] pData)
	{
	}

	public bool UpdateDelayTime()
	{
		// This is called once per pass through the queue. With the default delay of 0, the first
		// call already returns true; a 0.5 second delay at 60 frames per second needs about 30
		// passes.
		_fDelayTime -= Time.deltaTime;
		if ( _fDelayTime <= 0f )
			return true;
		return false;
	}

	/// <summary>
	/// Returning true keeps a queued message for another pass; returning false lets it be dropped
	/// after this pass.
	/// </summary>
	public abstract bool Update();
}

public class elGameMessageManager : elSingleton<elGameMessageManager>
{
	/// <summary>
	/// The two lists act as a double buffer. Messages added while one list is being walked go to
	/// the other list, so the foreach in _UpdateMessage never sees its own list change.
	/// </summary>
	private const int MESSAGE_LIST_MAX = 2;
	private int _iCurrentListIndex = 0;
	private int p_iNextListIndex { get { return (_iCurrentListIndex == 0 ? 1 : 0); } } 
	private System.Collections.Generic.List<elGameMessage>[] _MessageList = new System.Collections.Generic.List<elGameMessage>[MESSAGE_LIST_MAX];

	public int p_iProcessType{ get{ return _iProcessType;} set{ _iProcessType = value; } }

	private int _iProcessType = 0;

	public elGameMessageManager()
	{
		for (int i = 0; i < MESSAGE_LIST_MAX; i++)
		{
			_MessageList[i] = new System.Collections.Generic.List<elGameMessage>(); 
		}
	}
	
	private void _ChangeListIndex()
	{
		_iCurrentListIndex = (_iCurrentListIndex == 0) ? 1 : 0;
	}
	
	
	private void _UpdateMessage( System.Collections.Generic.List<elGameMessage> messageList )
	{
		if( messageList.Count > 0 )
		{
			foreach( elGameMessage gameMessage in messageList )
			{
				// A message whose delay has not elapsed keeps bDone true and is re-added
				// untouched. A message whose delay has elapsed is re-added only if its Update
				// returns true.
				bool bDone = true;

				if ( gameMessage.UpdateDelayTime() == true )
				{
					if( gameMessage.m_bCloseBox )
					{
						;
                    }
                    bDone = gameMessage.Update();
                }
				// Re-adding passes bOnlyAdd as true, so the message always lands in the next list
				// instead of running again in this pass.
				if ( bDone == true ) AddMessage( gameMessage, true );
			}
			
			// Clearing is done only after the loop, once everything still wanted has been copied
			// into the other list.
			messageList.Clear();
		}
		
		// The swap runs even when the list is empty, so messages queued since the last call become
		// current for the next Update.
		_ChangeListIndex();
	}

	// 메세지가 불려진 시점에서 실행이 불가능한 것은 다음번에 처리하도록 다음 메세지 큐로 넣는다.
	// 다음번에 들어가지 않고 바로 처리할 수 있는 메세지라면 바로 처리한다
	public void AddMessage(elGameMessage gm, bool bOnlyAdd = false )
	{
		// On this path the message runs here and is never queued. A true result from Update is
		// only logged, so asking for another pass has no effect.
		if ( bOnlyAdd == false && gm.ImmediatelyRun() == true )
		{
			if( gm.m_bCloseBox )
			{
				;
			}

			if(gm.Update() == true)
			{
				Debug.Log ("No Return false!!!" + gm.ToString ());
			}
		}
		else
		{
			// A message added between two Update calls sits through one Update, which walks the
			// other list and swaps, and is processed by the Update after that.
			_MessageList[p_iNextListIndex].Add( gm );
		}

		// SendBuffer(false) runs after every add, including the re-adds made inside
		// _UpdateMessage, so every queued message causes a send call on each pass.
		elSingleton<elNetManager>.Instance.SendBuffer (false);
		
	}

	public void Clear()
	{
		// Both lists are emptied, but the current index is left as it is.
		foreach( System.Collections.Generic.List<elGameMessage> messageList in _MessageList )
		{
			messageList.Clear();
		}
	}
	
	public void Update()
	{
		_UpdateMessage( _MessageList[_iCurrentListIndex] );
	}
}

/////////////////////// SubClass of MessageClasses
public class elPacket_FriendList_Message : elGameMessage
{
	public elPacket_FriendList_Message() { }
	
	public override void SetData(byte[] pData)
	{
		Debug.Log ("_NET_RECV_ : elPacket_FriendList_Message ");
		// The raw bytes go to the friend dialog only when the loaded scene is "Mapscena"; in any
		// other scene they are dropped. That scene must contain an object named Root with a
		// LevelSelectionScript.
		if ( Application.loadedLevelName == "Mapscena")
		{
			DlgFriend dlgFriend = GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgFriend;
			dlgFriend.SetData(pData);
		}
	}
	
	public override bool Update()
	{
		string err = string.Empty;

		// Returns false, so a queued copy of this message is dropped after one pass.
		return false;
	}
}


public class elPacket_FriendAdd_Message : elGameMessage
{
	public elPacket_FriendAdd_Message() { }
	
	public override void SetData(byte[] pData)
	{
		Debug.Log ("_NET_RECV_ : elPacket_FriendAdd_Message ");
		// packing and unpacking...
		Packet_Friend_Add_SC pkAskFriend = new Packet_Friend_Add_SC ();
		// Decoding happens for its side effects inside ByteToPacket; the packet object is not
		// kept.
		pkAskFriend.ByteToPacket (pData);
	}
	
	public override bool Update()
	{
		string err = string.Empty;
		return false;
	}
}

public class elPacket_FriendGive_Message : elGameMessage
{
	public elPacket_FriendGive_Message() { }
	
	public override void SetData(byte[] pData)
	{
		Debug.Log ("_NET_RECV_ : elPacket_FriendGive_Message ");
		// packing and unpacking...
		Packet_Friend_Give_SC pkGiveResult = new Packet_Friend_Give_SC ();
		pkGiveResult.ByteToPacket (pData);
	}
	
	public override bool Update()
	{
		return false;
	}
}

public class elPacket_FriendDel_Message : elGameMessage
{
	public elPacket_FriendDel_Message() { }
	
	public override void SetData(byte[] pData)
	{
		Debug.Log ("_NET_RECV_ : elPacket_FriendDel_Message ");
		// packing and unpacking...
		Packet_Friend_Del_SC pkAskFriend = new Packet_Friend_Del_SC ();
		pkAskFriend.ByteToPacket (pData);
	}
	
	public override bool Update()
	{
		string err = string.Empty;
		return false;
	}
}

public class elPacket_Battle_Start_Message : elGameMessage
{
	private int _iPlanet = 0;
	private int _iMission = 0;
	private int _iSector = 0;
	private int _iTeamID = 0;
	
	public elPacket_Battle_Start_Message() { }
	
	public override void SetData(byte[] pData)
	{
		// packing and unpacking...
		Packet_Battle_Start_SC pkBattleStartSC = new Packet_Battle_Start_SC();
		pkBattleStartSC.ByteToPacket( pData );
		
		Debug.Log ( "_NET_RECV_ : elPacket_Battle_Start_Message planet(" + 
		            pkBattleStartSC.planet.ToString() + ") mission(" + 
		            pkBattleStartSC.mission.ToString() + ") teamID(" + 
		            pkBattleStartSC.teamID.ToString () + ")" );
		
		// The decoded planet, mission, team and sector are copied into private fields before the
		// packet object goes out of scope.
		_iPlanet	= pkBattleStartSC.planet;
		_iMission	= pkBattleStartSC.mission;
		_iTeamID	= pkBattleStartSC.teamID;
		_iSector	= pkBattleStartSC.sector;
	}
	
	public override bool Update()
	{
		return false;
	}
}

public class elPacket_Battle_Operate_Message : elGameMessage
{
	private int _iResult = 0;
	
	public elPacket_Battle_Operate_Message() { }
	
	public override void SetData(byte[] pData)
	{
		// packing and unpacking...
		Packet_Battle_Operate_SC pkBattleOperateSC = new Packet_Battle_Operate_SC();
		pkBattleOperateSC.ByteToPacket( pData );
		
		Debug.Log ("_NET_RECV_ : Packet_Battle_Operate_SC _iResult(" + _iResult.ToString () + ")" );
	}
	
	public override bool Update()
	{
		return false;
	}

}

public class elPacket_Battle_Info_Message : elGameMessage
{
	private int _iResult = 0;
	
	public elPacket_Battle_Info_Message() { }
	
	public override void SetData(byte[] pData)
	{
		// packing and unpacking...
		Packet_Battle_Info_SC pkBattleInfoSC = new Packet_Battle_Info_SC();
		pkBattleInfoSC.ByteToPacket( pData );
		
		Debug.Log ("_NET_RECV_ : Packet_Battle_Info_SC _iResult(" + _iResult.ToString () + ")" );
	}
	
	public override bool Update()
	{
		return false;
	}
}


public class elPacket_Battle_Finish_Message : elGameMessage
{
	private int _iResult = 0;
	
	public elPacket_Battle_Finish_Message() { }
	
	public override void SetData(byte[] pData)
	{
		// packing and unpacking...
		Packet_Battle_Finish_SC pkBattleFinishSC = new Packet_Battle_Finish_SC();
		pkBattleFinishSC.ByteToPacket( pData );
		// Of the battle messages, only this one copies a value from the packet into _iResult
		// before logging it.
		_iResult = pkBattleFinishSC.result;
		Debug.Log ("_NET_RECV_ : Packet_Battle_Finish_SC _iResult(" + _iResult.ToString () + ")" );
	}
	
	public override bool Update()
	{
		return false;
	}
}


public class elPacket_ChargeStamina_Message : elGameMessage
{
	private bool	m_connectResult		= false;
	public elPacket_ChargeStamina_Message() { }
	
	public override void SetData(byte[] pData)
	{
		Debug.Log ("_NET_RECV_ : elPacket_ChargeStamina_Message ");
		// The payload is decoded as a Packet_Hello_SC, and m_connectResult is set once decoding
		// returns.
		Packet_Hello_SC	pkConnectSC	= new Packet_Hello_SC ();
		pkConnectSC.ByteToPacket (pData);	
		
		m_connectResult = true;
	}
	
	public override bool Update ()
	{
		string err = string.Empty;
		
		// Returns true, so if this message reaches the queue it is re-added on every pass instead
		// of being dropped.
		return true;
	}
}

public class elPacket_ExchangeGold_Message : elGameMessage
{
	private bool	m_connectResult		= false;
	public elPacket_ExchangeGold_Message() { }
	
	public override void SetData(byte[] pData)
	{
		Debug.Log ("_NET_RECV_ : elPacket_ExchangeGold_Message ");
		Packet_Hello_SC	pkConnectSC	= new Packet_Hello_SC ();
		pkConnectSC.ByteToPacket (pData);	
		
		m_connectResult = true;
	}
	
	public override bool Update ()
	{
		string err = string.Empty;
		
		return true;
	}
}


public class elPacket_ApplyVoucher_Message : elGameMessage
{
	private bool	m_connectResult		= false;
	public elPacket_ApplyVoucher_Message() { }
	
	public override void SetData(byte[] pData)
	{
		Debug.Log ("_NET_RECV_ : elPacket_ApplyVoucher_Message ");
		Packet_ApplyVoucher_SC	pkConnectSC	= new Packet_ApplyVoucher_SC ();
		pkConnectSC.ByteToPacket (pData);	

		// An m_opType of 0 is handled as an exchange and 2 as a reward claim; any other value only
		// sets m_connectResult. In both branches, an m_resout of 0 is the success case.
		if(pkConnectSC.m_opType == 0){	//ElementExchange
			LevelSelectionScript levelScript = null;
			if( Application.loadedLevelName == "Mapscena"){
				// The map scene's script is looked up only in "Mapscena"; elsewhere levelScript
				// stays null, so counts still change but no dialog is shown.
				levelScript = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
			}
			if(pkConnectSC.m_resout == 0){
				// The element count is overwritten with the returned total, while the item count
				// is increased by the returned amount.
				elSingleton<Player>.Instance.SetItemCount(pkConnectSC.m_elementType, (int)pkConnectSC.m_elementNum, false);
				elSingleton<Player>.Instance.AddItemCount(pkConnectSC.m_itemType, pkConnectSC.m_itemNum, false);
				if (levelScript != null){
					levelScript.dlgExchange.UpdateData();
					levelScript.dlgBox.Show (true, LanguageManager.exchangesucc, null, null, true, true, 0 );
				}
			}
			else{
				if (levelScript != null)
					levelScript.dlgBox.Show (true, LanguageManager.exchangefail, null, null, true, true, 0 );
			}
		}
		//보상받기
		else if(pkConnectSC.m_opType == 2){
			if(pkConnectSC.m_resout == 0){
				// A successful claim sets the config key "StartsPrize" plus the star value to 1
				// before granting the item; for example, star 30 gives the key StartsPrize30.
				elGameConfig.Set("StartsPrize"+pkConnectSC.m_Star, 1);
				elSingleton<Player>.Instance.AddItemCount(pkConnectSC.m_itemType, pkConnectSC.m_itemNum, false);
				if( Application.loadedLevelName == "Mapscena"){
				LevelSelectionScript levelScript = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
					// The dialog is shown only when both the script and its dlgBox are present.
					if (levelScript != null && levelScript.dlgBox){
					levelScript.dlgStar.SetData();
					levelScript.dlgBox.Show (true, LanguageManager.awardsucc, null, null, true, false, 0 );
					}
				}
			}
			else{
				if( Application.loadedLevelName == "Mapscena"){
				LevelSelectionScript levelScript = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
					if (levelScript != null && levelScript.dlgBox){
						levelScript.dlgBox.Show (true, LanguageManager.awardFail, null, null, true, false, 0 );
					}
				}
			}
			
		}
	
		m_connectResult = true;
	}
	
	public override bool Update ()
	{
		string err = string.Empty;

		return true;
	}
}
