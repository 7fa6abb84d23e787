/*
 * Queries, buys or exchanges store items, with OPTYPE giving 0 for info, 1 for purchase and 2 for
 * exchange. The request is the guid and the op byte, plus the item id and count only for a
 * purchase. The reply uses the same codes: info and exchange return a list of elItemStoreInfo,
 * while a purchase returns a result, the item, its count and the player's gem total.
 */
using UnityEngine;

namespace FenvoBex
{
	 public class Packet_Item_Store_CS : PacketBase
	 {
		public ulong m_guid;
		/// <summary>
		/// This byte hides PacketBase.m_type; the constructor and the header write use base.m_type
		/// for the packet id.
		/// </summary>
		public byte m_type;
		public byte m_itemId;
		public uint m_itemNum;
		public static class OPTYPE { public const byte ITEM_INFO = 0, ITEM_PURCHASE = 1, ITEM_EXCHANGE = 2; }
		 public Packet_Item_Store_CS()
		 {
		 	base.m_type = (ushort)PacketId.Item_Store_C2S;
		 }
		
		 public byte[] PacketToByte()
		{
			ushort total_size = m_body_size;
			total_size += (ushort)(sizeof(ulong));	
			total_size += (ushort)(sizeof(byte));	
			// An info request sizes to m_body_size + 8 + 1 + 4, and a purchase adds 1 + 4 more.
			if(m_type == 1)
			{	
				total_size += (ushort)(sizeof(byte));	
				total_size += (ushort)(sizeof(uint));	
			}
			total_size += (ushort)(sizeof(uint));	
			
		        	ByteStream stream = new ByteStream();
		        	Serialize(ref stream, total_size);
		        	Serialize(ref stream, base.m_type);
		        	Serialize(ref stream, m_guid);
		        	Serialize(ref stream, m_type);
		        	if(m_type == 1)
					{	
			        	Serialize(ref stream, m_itemId);
			        	Serialize(ref stream, m_itemNum);
					}
		       		return stream.Data;
		}
	 };
	 
	 public class Packet_Item_Store_SC : PacketBase
	 {
	 	public const int MAX_ITEM_STORE_NUM = 20;
	 	public static class OPTYPE { public const byte ITEM_INFO = 0, ITEM_PURCHASE = 1, ITEM_EXCHANGE = 2; }
	 	
	 	public ulong m_guid;
		public byte m_optype;
		public byte m_dataNum;
		public byte m_result;
		public byte m_itemId;
		public uint m_itemNum;
		public uint m_MyGem;
		/// <summary>
		/// Slots start null and are created per entry while decoding, so only the first m_dataNum
		/// of them, at most 20, hold data.
		/// </summary>
		public elItemStoreInfo[] m_itemStore = new elItemStoreInfo[MAX_ITEM_STORE_NUM];
		
		public Packet_Item_Store_SC()
		{
			m_type = (ushort)PacketId.Item_Store_S2C;
		}
		
	    public void ByteToPacket(byte[] data)
	    {
	        ByteStream stream = new ByteStream(data);
	        ushort total_size = 0;
	        total_size = (ushort)(Deserialize(ref stream, total_size));
	        ushort type = 0;
	        type = (ushort)(Deserialize(ref stream, type));
			
	        m_guid = (ulong)(Deserialize(ref stream, m_guid));
			m_optype = (byte)(Deserialize(ref stream, m_optype));
			if(m_optype == 0 || m_optype == 2)
			{
				m_dataNum = (byte)(Deserialize(ref stream, m_dataNum));
				// Entries past the twentieth are left unread in the stream.
				for(int i=0; i<m_dataNum && i<MAX_ITEM_STORE_NUM; ++i)
				{
			        m_itemStore[i] = new elItemStoreInfo();
			        m_itemStore[i].Deserialize(ref stream);
				}
			}
			else if(m_optype == 1)
			{
				m_result = (byte)(Deserialize(ref stream, m_result));
				m_itemId = (byte)(Deserialize(ref stream, m_itemId));
				m_itemNum = (uint)(Deserialize(ref stream, m_itemNum));
				m_MyGem = (uint)(Deserialize(ref stream, m_MyGem));
			}
			Debug.Log("------ Item Store - Message .....");
	    }
	};
}
