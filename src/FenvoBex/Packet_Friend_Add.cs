/*
 * Builds the client request to add a friend and reads the server's reply, both starting with a
 * ushort size and a ushort packet id on a ByteStream. The request carries the account as a
 * length-prefixed byte array and the guid, then branches on m_opType: 0 adds the two constella
 * bytes and 1 adds the friend guid. The size sum follows the same branch. The reply uses the same
 * op codes: 0 fills and shows the friend dialog with candidates, and 1 confirms the add and
 * refreshes that dialog. Both act only when the loaded level is "Mapscena".
 */
using System;
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Friend_Add_CS : PacketBase
	{
		public ulong m_guid;
		public byte m_opType;
		public byte m_SelfConstella;
		public byte m_FriendConstella;
		public ulong m_friendGuid;
		public byte[] m_account = new byte[0];
		
		public Packet_Friend_Add_CS()
		{
			m_type = (ushort)PacketId.FriendAdd_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
	    	// The size terms follow the same m_opType branches as the writes below. With a 6-byte
	    	// account and opType 1 the size is m_body_size + 6 + 8 + 1 + 8 + 4. Any other opType
	    	// counts and writes no extra fields.
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);	
			total_size += (ushort)(sizeof(ulong));	
	    	total_size += (ushort)(sizeof(byte));	
			if(m_opType == 0)
			{
		    	total_size += (ushort)(sizeof(byte));	
				total_size += (ushort)(sizeof(byte));	
			}
			if(m_opType == 1)
			{
				total_size += (ushort)(sizeof(ulong));	
			}
			total_size += (ushort)(sizeof(uint));
			
	        ByteStream stream = new ByteStream();
	        Serialize(ref stream, total_size);
	        Serialize(ref stream, m_type);
			ushort id_size = (ushort)(m_account.Length);
	        Serialize(ref stream, id_size);
	        Serialize(ref stream, m_account);
	        Serialize(ref stream, m_guid);
	        Serialize(ref stream, m_opType);
	        if(m_opType == 0)
	        {
		        Serialize(ref stream, m_SelfConstella);
		        Serialize(ref stream, m_FriendConstella);
	        }
	        if(m_opType == 1)
	        {
		        Serialize(ref stream, m_friendGuid);
	        }
	        return stream.Data;
	    }
	};
	
	public class Packet_Friend_Add_SC : PacketBase
	{
		public ulong m_guid;
		public byte m_opType;
		public ulong m_friendGuid;
		
		public Packet_Friend_Add_SC()
		{
			m_type = (ushort)PacketId.FriendAdd_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
			m_guid = (ulong)(Deserialize(ref stream, m_guid));
	        m_opType = (byte)(Deserialize(ref stream, m_opType));
			if (m_opType == 0)
			{
				// Returning here leaves the candidate list unread and skips the log. The stream is
				// local, so nothing carries over to the next packet.
				if(Application.loadedLevelName != "Mapscena")
					return;
				
				DlgFriend friend = GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgFriend;
				friend.Init(1);
	
	        	// Each entry is a guid, a ushort-prefixed UTF8 string and a constella byte. Its
	        	// index i is the slot passed to SetAddData, after Init(1) has prepared the dialog.
	        	byte Num = 0;
	        	Num = (byte)(Deserialize(ref stream, Num));
				for(int i=0; i<Num; ++i)
				{	
					ulong guid = 0;
					guid = (ulong)(Deserialize(ref stream, guid));
					
					char[] m_IP = new char[15];
					ushort Size = 0;
					Size = (ushort)(Deserialize(ref stream, Size));
					byte[] byteFromETL = new byte[Size];
					byteFromETL = (byte[])(Deserialize(ref stream, byteFromETL));
					m_IP = System.Text.Encoding.UTF8.GetChars(byteFromETL);
					byte constella = 0;
					constella = (byte)(Deserialize(ref stream, constella));
					friend.SetAddData(i, guid, new String(m_IP), constella);
				}
				friend.Show(true);
			}
			else if (m_opType == 1)
			{
	        	byte bRet = 0;
	        	bRet = (byte)(Deserialize(ref stream, bRet));
		        m_friendGuid = (ulong)(Deserialize(ref stream, m_friendGuid));
				// A bRet other than 0 is a refused add: nothing is shown and the entry stays.
				if(bRet != 0 || Application.loadedLevelName != "Mapscena")
					return;
				
				GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox.Show(true, LanguageManager.AddFriend.ToString(), null, null, false, false, 2);
				GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgFriend.UpdateData(m_friendGuid);
				// When IsReachable is false the method returns before the log line.
				if(!elSingleton<elNetManager>.Instance.IsReachable())
					return;
			}
			Debug.Log("------ FriendAdd - Message .....");
	    }
	};
}
