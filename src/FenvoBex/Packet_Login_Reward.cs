/*
 * Requests the login reward data or a claim, chosen by a message type byte, and reads the answer.
 * Type 0 returns the month and up to 31 elRewardInfo entries. Type 1 returns a result and, when
 * that is 0, the new reward count and the item received. A successful claim pushes that count into
 * the Player singleton.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Login_Reward_CS : PacketBase
	{
		public ulong m_guid;
		public byte m_msgType;
		public byte[] m_account = new byte[0];
		
		public Packet_Login_Reward_CS()
		{
			m_type = (ushort)PacketId.LoginReward_C2S;
		}
		
	    public byte[] PacketToByte()
	   	{
	    		// With a 6-byte account the declared size is m_body_size + 6 + 8 + 4.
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
	        	Serialize(ref stream, m_msgType);
	        	return stream.Data;
	   	}
	};
	
	public class Packet_Login_Reward_SC : PacketBase
	{
		public const int MAX_PLAY_LOGIN_AWARD = 31;
		
		public ulong m_guid;
		public byte m_msgType;
		public byte m_month;
		public byte m_loginAwardDataNum;
		public byte m_result;
		public elRewardInfo m_rewardItem;
		
		/// <summary>
		/// Slots stay null until decoding fills the first m_loginAwardDataNum of them, at most 31.
		/// </summary>
		public elRewardInfo[] m_rewardInfo = new elRewardInfo[MAX_PLAY_LOGIN_AWARD];
		
		public Packet_Login_Reward_SC()
		{
			m_type = (ushort)PacketId.LoginReward_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
	        m_guid = (ulong)(Deserialize(ref stream, m_guid));
			 m_msgType = (byte)(Deserialize(ref stream, m_msgType));
			if(m_msgType ==  0)
			{
				m_month = (byte)(Deserialize(ref stream, m_month));
				m_loginAwardDataNum = (byte)(Deserialize(ref stream, m_loginAwardDataNum));
				// Entries past the thirty-first are left unread in the stream.
				for(int i=0; i<m_loginAwardDataNum && i<MAX_PLAY_LOGIN_AWARD; ++i)
				{
			        	m_rewardInfo[i] = new elRewardInfo();
			        	m_rewardInfo[i].Deserialize(ref stream);
				}
			}
			else if(m_msgType == 1)
			{
				m_result = (byte)(Deserialize(ref stream, m_result));
				// On a non-zero result m_rewardItem stays null and the reward count is not
				// changed.
				if(m_result == 0)
				{
					byte loginRewardCount = 0;
					loginRewardCount = (byte)(Deserialize(ref stream, loginRewardCount));
					// The Player reward count is set before the item is decoded.
					elSingleton<Player>.Instance.SetReward(loginRewardCount);
					m_rewardItem = new elRewardInfo();
	        		m_rewardItem.Deserialize(ref stream);
				}
				
			}
			
			Debug.Log("------ LoginReward - Message .....");
	    }
	};
}
