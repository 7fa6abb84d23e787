/*
 * Builds the request to remove a friend and reads the reply. The request is the ushort size and
 * id, then the length-prefixed account, the player's guid and the friend's guid. The reply is read
 * as guid, a result byte and the friend guid. Outside "Mapscena" nothing else happens; otherwise a
 * message box is shown and the friend dialog is refreshed for that guid.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Friend_Del_CS : PacketBase
	{
		public ulong m_guid;
		public ulong m_friendGuid;
		public byte[] m_account = new byte[0];
		
		public Packet_Friend_Del_CS()
		{
			m_type = (ushort)PacketId.FriendDel_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
	    	// With a 10-byte account the declared size is m_body_size + 10 + 8 + 8 + 4.
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);	
			total_size += (ushort)(sizeof(ulong));
			total_size += (ushort)(sizeof(ulong));
			total_size += (ushort)(sizeof(uint));
			
	        ByteStream stream = new ByteStream();
	        Serialize(ref stream, total_size);
	        Serialize(ref stream, m_type);
			ushort id_size = (ushort)(m_account.Length);
	        Serialize(ref stream, id_size);
	        Serialize(ref stream, m_account);
	        Serialize(ref stream, m_guid);
	        Serialize(ref stream, m_friendGuid);
	        return stream.Data;
	    }
	};
	
	public class Packet_Friend_Del_SC : PacketBase
	{
		public ulong m_guid;
		public ulong m_friendGuid;
		
		public Packet_Friend_Del_SC()
		{
			m_type = (ushort)PacketId.FriendDel_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
			m_guid = (ulong)(Deserialize(ref stream, m_guid));
        	byte bRet = 0;
        	// bRet is read only to move past it; the message box and refresh run whatever its
        	// value is.
        	bRet = (byte)(Deserialize(ref stream, bRet));
	        m_friendGuid = (ulong)(Deserialize(ref stream, m_friendGuid));
			if(Application.loadedLevelName != "Mapscena")
				return;
			GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox.Show(true, LanguageManager.DelFriend.ToString(), null, null, false, false, 2);
			GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgFriend.UpdateData(m_friendGuid);
			Debug.Log("------ FriendDel - Message .....");
	    }
	};
}
