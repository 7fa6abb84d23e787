/*
 * Asks the server to delete a batch of mails by id and reads the result byte it returns. The
 * request writes the account, the guid, a byte count and that many ushort ids from m_mailId.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Mail_Del_CS : PacketBase
	{
		public const int MAIL_MAX_NUM = 20;
		
		public ulong m_guid;
		public byte m_mailNum;
		public byte[] m_account = new byte[0];
		/// <summary>
		/// m_mailNum must stay at or below MAIL_MAX_NUM, because a larger count runs the write loop
		/// past the end of this 20-slot array.
		/// </summary>
		public ushort[] m_mailId = new ushort[MAIL_MAX_NUM];
		
		public Packet_Mail_Del_CS()
		{
			m_type = (ushort)PacketId.MailDel_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);	
			total_size += (ushort)(sizeof(ulong));	
	    	total_size += (ushort)(sizeof(byte));	
	    	// Each id adds two bytes, so deleting 3 mails adds 6.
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
	
	public class Packet_Mail_Del_SC : PacketBase
	{
		public ulong m_guid;
		public byte m_result;
		
		public Packet_Mail_Del_SC()
		{
			m_type = (ushort)PacketId.MailDel_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
			m_guid = (ulong)(Deserialize(ref stream, m_guid));
	        	
        	// m_result is stored for the caller and is not acted on here.
        	m_result = (byte)(Deserialize(ref stream, m_result));
			Debug.Log("------ MailDel - Message .....");
	    }
	};
}
