/*
 * Requests the mailbox and reads the mails the server returns. The request is the account and the
 * guid. The reply is a ushort count of elMailInfo records, each read by its own Deserialize and
 * appended to m_mailList.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Mail_List_CS : PacketBase
	{
		public ulong m_guid;
		public byte[] m_account = new byte[0];
		
		public Packet_Mail_List_CS()
		{
			m_type = (ushort)PacketId.MailList_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
	    	// With a 7-byte account the size is m_body_size + 7 + 8 + 4.
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);	
			total_size += (ushort)(sizeof(ulong));	
			total_size += (ushort)(sizeof(uint));
			
	        ByteStream stream = new ByteStream();
	        Serialize(ref stream, total_size);
	        Serialize(ref stream, m_type);
			ushort id_size = (ushort)(m_account.Length);
	        Serialize(ref stream, id_size);
	        Serialize(ref stream, m_account);
	        Serialize(ref stream, m_guid);
	        return stream.Data;
	    }
	};
	
	public class Packet_Mail_List_SC : PacketBase
	{
		public ulong m_guid;
		public ushort m_count;
		
		/// <summary>
		/// Decoding only appends, so reusing an instance keeps the mails from the earlier reply.
		/// </summary>
		public List<elMailInfo> m_mailList = new List<elMailInfo>();
		
		public Packet_Mail_List_SC()
		{
			m_type = (ushort)PacketId.MailList_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
			m_guid = (ulong)(Deserialize(ref stream, m_guid));
	        // Unlike the friend list reply, the count here is a ushort, allowing up to 65535
	        // mails.
	        m_count = (ushort)(Deserialize(ref stream, m_count));
			for(int i=0; i<m_count; ++i)
			{
				elMailInfo m_mailInfo = new elMailInfo();
				m_mailInfo.Deserialize(ref stream);
				m_mailList.Add(m_mailInfo);
			}
			Debug.Log("------ MailList - Message .....");
	    }
	};
}
