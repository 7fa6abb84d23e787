/*
 * Requests the friend list and parses the list the server returns. With m_opType 1 the request
 * also carries m_platformType and every id from GameManager.instance.m_halflingFriendList, each as
 * a ushort length and the string. Other op types send only the account, guid and op byte. The
 * reply is a byte count of elFriendInfo records, each read by its own Deserialize and appended to
 * m_friendList.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Friend_List_CS : PacketBase
	{
		public ulong m_guid;
		public byte m_opType;
		public byte m_platformType;
		public byte[] m_account = new byte[0];
		
		public Packet_Friend_List_CS()
		{
			m_type = (ushort)PacketId.Friend_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
			// na is taken once and drives both the size sum and the write loop, so the list must
			// not change in between.
			int na = GameManager.instance.m_halflingFriendList.Count;
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);	
			total_size += (ushort)(sizeof(ulong));	
	    	total_size += (ushort)(sizeof(byte));	
			// With two ids of 5 and 7 characters this branch adds 1 + 1 + (2 + 5) + (2 + 7) = 18.
			if(m_opType == 1)
			{
		    	total_size += (ushort)(sizeof(byte));	
		    	total_size += (ushort)(sizeof(byte));	
				// Each id is sized as a ushort length plus the string, matching what the loop writes.
				for(int i=0; i<na; ++i)
					total_size += (ushort)(sizeof(ushort) + GameManager.instance.m_halflingFriendList[i].Id.Length);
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
			if(m_opType == 1)
			{
				Serialize(ref stream, m_platformType);
				// na is an int, but the count is sent as a single byte.
				Serialize(ref stream, (byte)na);
				for(int i=0; i<na; ++i)
				{
				    string id = GameManager.instance.m_halflingFriendList[i].Id;
					ushort id_size_1 = (ushort)(id.Length);
					Serialize(ref stream, id_size_1);
					Serialize(ref stream, id);
				}
			}
	        return stream.Data;
	    }
	};
	
	public class Packet_Friend_List_SC : PacketBase
	{
		public ulong m_guid;
		public byte m_count;
		
		/// <summary>
		/// The list is never cleared, so decoding twice with one instance appends both batches.
		/// </summary>
		public List<elFriendInfo> m_friendList = new List<elFriendInfo>();
		
		public Packet_Friend_List_SC()
		{
			m_type = (ushort)PacketId.Friend_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
	        m_guid = (ulong)(Deserialize(ref stream, m_guid));
	        m_count = (byte)(Deserialize(ref stream, m_count));
			// m_count is a byte, so one reply carries at most 255 friends.
			for(int i=0; i<m_count; ++i)
			{
				elFriendInfo m_info = new elFriendInfo();
				m_info.Deserialize(ref stream);
				m_friendList.Add(m_info);
			}
			Debug.Log("------ FriendList - Message .....");
	    }
	};
}
