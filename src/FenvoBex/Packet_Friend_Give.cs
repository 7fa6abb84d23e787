/*
 * Sends gifts to friends as a batch of elFriendGiveInfo entries and reads the per-friend results.
 * The request writes the account, the guid, the entry count and then each entry through its own
 * Serialize. The reply gives a count followed by that many guid and result pairs, which are read
 * and dropped, so only m_guid is kept.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Friend_Give_CS : PacketBase
	{
		public const int MAX_GIVE_NUM = 200;
		
		public ulong m_guid;
		public ushort m_giveInfoNum;
		public byte[] m_account = new byte[0];
		
		/// <summary>
		/// The constructor fills all 200 slots, so callers can set fields of m_giveInfo[i]
		/// directly; only the first m_giveInfoNum are sent.
		/// </summary>
		public elFriendGiveInfo[] m_giveInfo = new elFriendGiveInfo[MAX_GIVE_NUM];
		
		public Packet_Friend_Give_CS()
		{
			m_type = (ushort)PacketId.FriendGive_C2S;
			
			for(int i=0; i<MAX_GIVE_NUM; ++i)
			{
				m_giveInfo[i] = new elFriendGiveInfo();
			}
		}
		
	    public byte[] PacketToByte()
	    {
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);	
			total_size += (ushort)(sizeof(ulong));	
	    	total_size += (ushort)(sizeof(ushort));	
			// Each entry is counted as 11 bytes, so 3 entries add 33.
			total_size += (ushort)(11*m_giveInfoNum);
			total_size += (ushort)(sizeof(uint));
			
	        ByteStream stream = new ByteStream();
	        Serialize(ref stream, total_size);
	        Serialize(ref stream, m_type);
			ushort id_size = (ushort)(m_account.Length);
	        Serialize(ref stream, id_size);
	        Serialize(ref stream, m_account);
	        Serialize(ref stream, m_guid);
	        Serialize(ref stream, m_giveInfoNum);
	        // The loop stops at MAX_GIVE_NUM even when m_giveInfoNum is larger.
	        for(int i=0; i<m_giveInfoNum && i<MAX_GIVE_NUM; ++i)
	        {
		        m_giveInfo[i].Serialize(ref stream);
	        }
	        return stream.Data;
	    }
	};
	
	public class Packet_Friend_Give_SC : PacketBase
	{
		public ulong m_guid;
		
		public Packet_Friend_Give_SC()
		{
			m_type = (ushort)PacketId.FriendGive_S2C;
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
        	bRet = (byte)(Deserialize(ref stream, bRet));
			// bRet serves as the pair count here. Each pass consumes a ulong and a byte so that
			// the stream position stays on the next pair.
			for(int i=0; i<bRet; ++i)
			{
				ulong friendGuid = 0;
				friendGuid = (ulong)(Deserialize(ref stream, friendGuid));
				byte result = 0;
				result = (byte)(Deserialize(ref stream, result));
			}
			Debug.Log("------ FriendGive - Message .....");
	    }
	};
}
