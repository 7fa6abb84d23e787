/*
 * Claims the attachments of chosen mails and credits what the server returns. The request has the
 * same layout as mail deletion: account, guid, a byte count and that many ushort mail ids. The
 * reply's elRewardInfo is decoded every time. Each listed item is added to the Player singleton
 * and passed to DCItem.get with the source "mail".
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Mail_Receive_CS : PacketBase
	{
		public const int MAIL_MAX_NUM = 20;
		
		public ulong m_guid;
		public byte m_mailNum;
		public byte[] m_account = new byte[0];
		/// <summary>
		/// As with deletion, m_mailNum has to stay within these 20 slots.
		/// </summary>
		public ushort[] m_mailId = new ushort[MAIL_MAX_NUM];
		
		public Packet_Mail_Receive_CS()
		{
			m_type = (ushort)PacketId.MailReceive_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);	
			total_size += (ushort)(sizeof(ulong));	
	    	total_size += (ushort)(sizeof(byte));	
	    	// Claiming 2 mails adds 4 bytes here.
	    	total_size += (ushort)(sizeof(ushort) * m_mailNum);	
			total_size += (ushort)(sizeof(uint));
			
	        ByteStream stream = new ByteStream();
	        Serialize(ref stream, total_size);
	        Serialize(ref stream, m_type);
			ushort id_size = (ushort)(m_account.Length);
	        Serialize(ref stream, id_size);
	        Serialize(ref stream, m_account);
	        Serialize(ref stream, m_guid);
	        Serialize(ref stream, m_mailNum);
			for(int i = 0; i < m_mailNum; ++i)
			{
	        	Serialize(ref stream, m_mailId[i]);
			}
	        return stream.Data;
	    }
	};
	
	public class Packet_Mail_Receive_SC : PacketBase
	{
		public ulong m_guid;
		public byte m_result;
		public elRewardInfo m_attachItem;
		
		public Packet_Mail_Receive_SC()
		{
			m_type = (ushort)PacketId.MailReceive_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
			m_guid = (ulong)(Deserialize(ref stream, m_guid));
        	
        	m_result = (byte)(Deserialize(ref stream, m_result));
			// The attachment is read whatever m_result holds, so the reply has to carry it even on
			// failure.
			m_attachItem = new elRewardInfo();
	        m_attachItem.Deserialize(ref stream);	
			// m_itemCount bounds the loop, with m_item[i] and m_itemNum[i] as parallel entries.
			// The item's ToString text is the name given to DCItem.get.
			for(int i=0; i<m_attachItem.m_itemCount; ++i)
			{
				elSingleton<Player>.Instance.AddItemCount(m_attachItem.m_item[i], m_attachItem.m_itemNum[i]);
				
				string itemName = m_attachItem.m_item[i].ToString();
				DCItem.get(itemName, "0", m_attachItem.m_itemNum[i], "mail");
			}
			Debug.Log("------ MailReceive - Message .....");
	    }
	};
}
