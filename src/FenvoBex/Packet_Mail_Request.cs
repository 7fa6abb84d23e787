/*
 * Sends a mail request holding the account and guid, and reads a reply that holds only the guid.
 * The request layout matches the mail list request.
 */
using UnityEngine;

namespace FenvoBex
{
	 public class Packet_Mail_Request_CS : PacketBase
	 {
	 	public ulong m_guid;
	 	public byte m_mailNum;
		public byte[] m_account = new byte[0];
		 public Packet_Mail_Request_CS()
		 {
		 	m_type = (ushort)PacketId.MailRequest_C2S;
		 }
		
	   	 public byte[] PacketToByte()
	    	{
	    		// With a 5-byte account the declared size is m_body_size + 5 + 8 + 4.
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
	
	 public class Packet_Mail_Request_SC : PacketBase
	 {
	 	public ulong m_guid;
		 public Packet_Mail_Request_SC()
		 {
		 	m_type = (ushort)PacketId.MailRequest_S2C;
		 }
		 
	    	public void ByteToPacket(byte[] data)
	    	{
	        	ByteStream stream = new ByteStream(data);
	        	ushort total_size = 0;
	        	total_size = (ushort)(Deserialize(ref stream, total_size));
	        	ushort type = 0;
	        	type = (ushort)(Deserialize(ref stream, type));
			
	        // Only the guid is kept from the reply; the size and id read above are held in locals
	        // and never compared.
	        m_guid = (ulong)(Deserialize(ref stream, m_guid));
			Debug.Log("------ MailRequest - Message .....");
	    }
	};
}
