/*
 * Carries a hello exchange that returns the account name and a login exchange that returns the
 * player's state. The hello request sends the version, platform type, name, password and udid as
 * ushort-prefixed byte arrays, followed by the account number to select. Both replies treat a
 * result of 0x4001, the value of RESULT.SUCCESS, as success and only then read further fields. A
 * successful login also writes the gem total, login reward count and acceleration book counts into
 * the Player singleton.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Hello_CS : PacketBase
	{
		public uint version;
		public ushort platformType;
		public ulong select_account_no;
		public byte[] name = new byte[0];
		public byte[] password = new byte[0];
		public byte[] udid = new byte[0];
		
		public Packet_Hello_CS()
		{
			m_type = (ushort)PacketId.Hello_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
	    	// The three arrays count only their bytes. With a 4-byte name, 8-byte password and
	    	// 16-byte udid the sum is m_body_size + 4 + 2 + 4 + 8 + 16 + 8 + 4.
	    	ushort total_size = m_body_size;
			total_size += (ushort)(sizeof(uint));	
			total_size += (ushort)(sizeof(ushort));
	    	total_size += (ushort)(name.Length);	
			total_size += (ushort)(password.Length);
			total_size += (ushort)(udid.Length);
			total_size += (ushort)(sizeof(ulong));
			total_size += (ushort)(sizeof(uint));
			
	        	ByteStream stream = new ByteStream();
	        	Serialize(ref stream, total_size);
	        	Serialize(ref stream, m_type);
	       		Serialize(ref stream, version);
	       		Serialize(ref stream, platformType);
			ushort id_size = (ushort)(name.Length);
	        	Serialize(ref stream, id_size);
	        	Serialize(ref stream, name);
			ushort id_size_2 = (ushort)(password.Length);
	        	Serialize(ref stream, id_size_2);
	        	Serialize(ref stream, password);
			ushort udid_size = (ushort)(udid.Length);
	        	Serialize(ref stream, udid_size);
	        	Serialize(ref stream, udid);
		    	Serialize(ref stream, select_account_no);
	       		return stream.Data;
	    	}
	};
	
	public class Packet_Hello_SC : PacketBase
	{
		/// <summary>
		/// RESULT counts up from 0x4001, so INVALID_MEDIACODE is 0x4002 and INVALID_VERSION is
		/// 0x4006.
		/// </summary>
		public enum RESULT { SUCCESS = 0x4001, INVALID_MEDIACODE, INTERNAL_FAILURE, BLOCKED_IP, BLOCKED_ID, INVALID_VERSION }
		
		public uint m_port;
		public int m_result;
		public ulong m_guid;
		public char[] m_IP =  new char[15];
		public char[] m_account = new char[12];
		
		public Packet_Hello_SC()
		{
			m_type = (ushort)PacketId.Hello_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
	        // The hello reply puts the guid before the result, while the login reply below reads
	        // the result first; each order has to match its own packet.
	        m_guid = (ulong)(Deserialize(ref stream, m_guid)); 
	        m_result = (int)(Deserialize(ref stream, m_result));
			if(m_result == 0x4001)
			{	
				ushort Size = 0;
				Size = (ushort)(Deserialize(ref stream, Size));
				byte[] AccountFromETL = new byte[Size];
				AccountFromETL = (byte[])(Deserialize(ref stream, AccountFromETL));	
				// m_account is replaced by an array of the decoded length, not the 12 chars it was
				// created with. On failure it keeps those twelve '\0' chars.
				m_account = System.Text.Encoding.UTF8.GetChars(AccountFromETL);
			}
			Debug.Log("------ Hello - Message .....");
	    }
	};
	
	public class Packet_Login_CS : PacketBase
	{
		public byte[] m_account = new byte[0];
		public byte[] m_mac = new byte[0];
		
		public Packet_Login_CS()
		{
			m_type = (ushort)PacketId.Login_C2S;
		}
		
	    public byte[] PacketToByte()
	    {
	    	// The size counts only the two arrays' bytes. With an 8-byte account and a 6-byte mac
	    	// it is m_body_size + 8 + 6 + 4.
	    	ushort total_size = m_body_size;
			total_size += (ushort)(m_account.Length);
			total_size += (ushort)(m_mac.Length);	
			total_size += (ushort)(sizeof(uint));
			
	        	ByteStream stream = new ByteStream();
	        	Serialize(ref stream, total_size);
	        	Serialize(ref stream, m_type);
			ushort account_size = (ushort)(m_account.Length);
	        	Serialize(ref stream, account_size);
	        	Serialize(ref stream, m_account);
			ushort mac_size = (ushort)(m_mac.Length);
	        	Serialize(ref stream, mac_size);
	        	Serialize(ref stream, m_mac);
	        	return stream.Data;
	    	}
	};
	
	public class Packet_Login_SC : PacketBase
	{
		public int m_result;
		public ulong m_guid;
		public byte m_first;
		public byte m_constella;
		public uint m_gem;
		public uint m_gold;
		public byte m_sp;
		public byte m_vip;
		public byte m_loginRewardCount;
		public byte m_itemNum;
		public char[] m_account = new char[12];
		public char[] m_name = new char[15];
		public System.Collections.Generic.List<elItemInfo> m_itemList = new System.Collections.Generic.List<elItemInfo>();
		public Packet_Login_SC()
		{
			m_type = (ushort)PacketId.Login_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
	        m_result = (int)(Deserialize(ref stream, m_result));
	        m_guid = (ulong)(Deserialize(ref stream, m_guid));
			// On failure only m_result and m_guid are set, and the Player singleton is left
			// untouched.
			if(m_result == 0x4001)
			{	
				m_first = (byte)(Deserialize(ref stream, m_first));
				m_constella = (byte)(Deserialize(ref stream, m_constella));
				ushort Size = 0;
				// The account and the name are each a ushort length followed by that many UTF8
				// bytes, read in this order.
				Size = (ushort)(Deserialize(ref stream, Size));
				byte[] AccountFromETL = new byte[Size];
				AccountFromETL = (byte[])(Deserialize(ref stream, AccountFromETL));	
				m_account = System.Text.Encoding.UTF8.GetChars(AccountFromETL);
				
				ushort Size2 = 0;
				Size2 = (ushort)(Deserialize(ref stream, Size2));
				byte[] name = new byte[Size2];
				name = (byte[])(Deserialize(ref stream, name));
				m_name = System.Text.Encoding.UTF8.GetChars(name);
				
	   		    m_gem = (uint)(Deserialize(ref stream, m_gem));
			    m_gold = (uint)(Deserialize(ref stream, m_gold));
			    m_sp = (byte)(Deserialize(ref stream, m_sp));
			    m_vip = (byte)(Deserialize(ref stream, m_vip));
	            m_loginRewardCount = (byte)(Deserialize(ref stream, m_loginRewardCount));
				m_itemNum = (byte)(Deserialize(ref stream, m_itemNum));
				// Every item is kept in m_itemList. Only entries from E_PRODUCT_ACCELERATION_BOOK
				// through E_PRODUCT_ACCELERATION_BOOK_25th inclusive also set the Player's count.
				for(int i=0; i<m_itemNum; ++i)
				{
					elItemInfo temp = new elItemInfo();
					temp.Deserialize(ref stream);
					m_itemList.Add(temp);
					if((int)(temp.m_entry) >= (int)(ElItemType.E_PRODUCT_ACCELERATION_BOOK) &&
						(int)(temp.m_entry) <= (int)(ElItemType.E_PRODUCT_ACCELERATION_BOOK_25th))
						elSingleton<Player>.Instance.SetItemCount(temp.m_entry, temp.m_count);
				}
				// The gem total and reward count are applied after the item loop, once per
				// successful login reply.
				elSingleton<Player>.Instance.SetGem(m_gem);
				elSingleton<Player>.Instance.SetReward(m_loginRewardCount);
			}
			Debug.Log("------ Login - Message .....");
	    }
	};
}
