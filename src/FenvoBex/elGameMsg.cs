/*
 * Builds and parses the binary messages exchanged with the game server for player info, in-app
 * purchase lists and results, scene progress, data sync, time sync and top lists. Each *_CS class
 * fills public fields, and its PacketToByte writes a ushort length, then its _NET_CMD_ command
 * type, then the fields in a fixed order into a new ByteStream. Each *_SC class's ByteToPacket
 * reads a received buffer in the same kind of order: size, type, then fields. Counted lists are
 * read by calling Deserialize on each element against the shared stream. Several parsers also push
 * decoded values straight into the Player singleton or DataBaseManager, so parsing a packet
 * changes game state as well as filling the object.
 */
using System.Text;
using System.Collections.Generic;
using System.Net.Sockets;
using FenvoBex;

namespace FenvoBex
{
	/// <summary>
	/// Client request carrying version, platform type, guid and three length-prefixed byte strings.
	/// The arrays start empty, so a field that is never set goes out as a zero count with no bytes.
	/// </summary>
	public class Packet_Player_Info_CS : PacketBase
	{
		///////////////////////////////////////
		public uint				m_version;
		public ushort			m_platformType;
		public ulong			m_guid;
		public byte[]           m_name = new byte[0];
		public byte[]           m_password = new byte[0];
		public byte[]           m_udid = new byte[0];

		////////////////////////////////////////////
		public Packet_Player_Info_CS()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_PLAYER_INFO;
		}

		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			// The declared length starts from m_body_size and adds version (4), platform type (2),
			// the three array lengths, guid (8) and a final 4. For example, with body size 0, a
			// 5-byte name, an 8-byte password and a 16-byte udid it is 4+2+5+8+16+8+4 = 47. Every
			// step casts back to ushort, so a total above 65535 wraps.
			ushort length = m_body_size;
			length = (ushort)(length + 4);
			length = (ushort)(length + 2);
			length = (ushort)(length + m_name.Length);
			length = (ushort)(length + m_password.Length);
			length = (ushort)(length + m_udid.Length);
			length = (ushort)(length + 8); // m_guid
			length = (ushort)(length + 4);
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);

			// The bytes go out as version, platform, name, password, udid, guid; only this write
			// order defines the layout the server reads.
			Serialize(ref stream, m_version);
			Serialize(ref stream, m_platformType);

			// Each string is sent as a ushort byte count followed by the bytes themselves, so an
			// array longer than 65535 bytes has its count truncated by the cast.
			ushort usName = (ushort)m_name.Length;
			Serialize(ref stream, usName);
			Serialize(ref stream, m_name);
			
			ushort usPassword = (ushort)m_password.Length;
			Serialize(ref stream, usPassword);
			Serialize(ref stream, m_password);
			
			ushort usUdid = (ushort)m_udid.Length;
			Serialize(ref stream, usUdid);
			Serialize(ref stream, m_udid);
						
			Serialize(ref stream, m_guid);

			return stream.Data;
		}
	};

	/// <summary>
	/// Server reply describing the player. The 12- and 15-element char arrays are only initial
	/// values, because ByteToPacket replaces them with arrays sized by the decoded text.
	/// </summary>
	public class Packet_Player_Info_SC : PacketBase
	{
		///////////////////////////////////////
		public ulong	m_guid;
		public byte		m_constella;
		public uint		m_gem;
		public uint		m_gold;
		public byte		m_sp;
		public ushort	m_curScene;
		public byte 	m_vip;
		public byte 	m_loginRewardCount;
		public byte		m_itemNum;
		public char[]   m_account			= new char[12];
		public char[]   m_name				= new char[15];
		public List<elItemInfo> m_itemList	= new List<elItemInfo>();

		////////////////////////////////////////////
		public Packet_Player_Info_SC()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_PLAYER_INFO_RE;
		}

		////////////////////////////////////////////
		public void ByteToPacket(byte[] data)
		{
			// The leading size is read only to move past it. The type is compared, but parsing
			// continues whatever type is found.
			ByteStream stream = new ByteStream(data);
			ushort oldSize = 0;
			oldSize = (ushort)Deserialize(ref stream, oldSize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);

			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_PLAYER_INFO_RE)
			{
				;
			}

			m_guid = (ulong)Deserialize(ref stream, m_guid);
			m_constella = (byte)Deserialize(ref stream, m_constella);

			// Each string arrives as a ushort byte count and then that many bytes. The buffer is
			// sized from the count before it is passed to Deserialize, and the bytes are decoded
			// as UTF-8, so a name with multi-byte characters yields fewer chars than its byte
			// count.
			ushort usAccountSize = 0;
			usAccountSize = (ushort)Deserialize(ref stream, usAccountSize);
			byte[] usAccountStr = new byte[usAccountSize];
			usAccountStr = (byte[])Deserialize(ref stream, usAccountStr);
			m_account = System.Text.Encoding.UTF8.GetChars(usAccountStr);

			ushort usNameSize = 0;
			usNameSize = (ushort)Deserialize(ref stream, usNameSize);
			byte[] usNameStr = new byte[usNameSize];
			usNameStr = (byte[])Deserialize(ref stream, usNameStr);
			m_name = System.Text.Encoding.UTF8.GetChars(usNameStr);

			// DB에 저장되어있던 Player의 Gem, Gold정보.
			m_gem = (uint)Deserialize(ref stream, m_gem);
			m_gold = (uint)Deserialize(ref stream, m_gold);            
			
			//현재tili
			m_sp = (byte)Deserialize(ref stream, m_sp);			
			//현재플레이어진행스테이지
			m_curScene = (ushort)Deserialize(ref stream, m_curScene);
			//VIP Level
			m_vip = (byte)Deserialize(ref stream, m_vip);
			//로긴보상받은 최대 값
			m_loginRewardCount = (byte)Deserialize(ref stream, m_loginRewardCount);			

			// The item count is a single byte, so at most 255 elItemInfo records follow. Each
			// record reads its own fields from the same stream, which must be positioned right
			// after the count.
			m_itemNum = (byte)Deserialize(ref stream, m_itemNum);

			for (int i = 0; i < m_itemNum; ++i)
			{
				// Items are appended without clearing m_itemList, so parsing twice into one
				// instance keeps the earlier items.
				elItemInfo itemInfo = new elItemInfo();
				itemInfo.Deserialize(ref stream);
				m_itemList.Add(itemInfo);
			}

			//Player Setting
			elSingleton<Player>.Instance.SetGem(m_gem);
			elSingleton<Player>.Instance.SetGold(m_gold);
			elSingleton<Player>.Instance.SetTili(m_sp);			
			elSingleton<Player>.Instance.SetVip(m_vip);
			elSingleton<Player>.Instance.SetReward(m_loginRewardCount);

			UnityEngine.Debug.Log ("------ PlayerInfo - Message .....");
		}
	};

	public class Packet_PurchaseList_CS : PacketBase
	{
		public ulong m_guid;

		public Packet_PurchaseList_CS()
		{
			m_type = (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_LIST;
		}

		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			// The length is the guid's 8 plus the final 4, which gives 12 when m_body_size is 0.
			ushort length = m_body_size;
			length = (ushort)(length + 8); // m_guid
			length = (ushort)(length + 4);
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);

			Serialize(ref stream, m_guid);
			return stream.Data;
		}
	};

	public class Packet_PurchaseList_SC : PacketBase
	{
		public ulong		m_guid;
		public List<InAppProduct>  m_products = new List<InAppProduct>();

		public Packet_PurchaseList_SC()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_LIST_RE;
		}

		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			ushort oldSize = 0;
			oldSize = (ushort)Deserialize(ref stream, oldSize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);

			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_LIST_RE)
			{
				;
			}	
			// Product ids and prices are decoded as ASCII, unlike the UTF-8 names in the player
			// reply. Each resulting char array goes through elNetManager.ConvertString before it
			// is stored on the InAppProduct.
			System.Text.ASCIIEncoding e = new System.Text.ASCIIEncoding();

			m_guid = (ulong)Deserialize(ref stream, m_guid);
			byte pNum = 0;
			// The product count is one byte, so at most 255 products are read. Each product is an
			// id string followed by a price string, both with ushort length prefixes, so the price
			// is kept as text rather than as a number.
			pNum = (byte)Deserialize(ref stream, pNum);

			for (int i = 0; i < pNum; i++)
			{
				InAppProduct product = new InAppProduct();

				// Each new InAppProduct is added only after both its strings are read. Products
				// are appended, so m_products keeps any earlier entries.
				ushort usProductIdSize = 0;
				usProductIdSize = (ushort)Deserialize(ref stream, usProductIdSize);
				byte[] usProduidIdStr = new byte[usProductIdSize];
				usProduidIdStr = (byte[])Deserialize(ref stream, usProduidIdStr);
				char[] tmp = e.GetChars(usProduidIdStr);
				product.id =  elNetManager.ConvertString(tmp);

				ushort usPriceSize= 0;
				usPriceSize = (ushort)Deserialize(ref stream, usPriceSize);
				byte[] usPriceStr = new byte[usPriceSize];
				usPriceStr = (byte[])Deserialize(ref stream, usPriceStr);
				
				char[] tmp1 = e.GetChars(usPriceStr);
				product.price = elNetManager.ConvertString(tmp1);		
				m_products.Add(product);
			}
			
			UnityEngine.Debug.Log ("------ Purchase Lsit - Message .....");
		}
	};

	public class Packet_PurchaseStoreItemResult_CS : PacketBase
	{
		public ulong	m_guid;
		public byte		m_result;
		public ushort	m_storeType;
		public ulong	m_key;
		public byte		m_productType;
		public char[] m_orderId = new char[65];
		public char[] m_signature = new char[4097];
		
		public Packet_PurchaseStoreItemResult_CS()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM_RESULT;
		}

		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			ushort length = m_body_size;
			length = (ushort)(length + 8); // m_guid
			length = (ushort)(length + 4);
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);
			
			Serialize(ref stream, m_guid);
			Serialize(ref stream, m_result);
			Serialize(ref stream, m_storeType);
			Serialize(ref stream, m_key);
			Serialize(ref stream, m_productType);
			// The whole char arrays are passed to Serialize, at 65 and 4097 elements as allocated,
			// including any unused trailing elements.
			Serialize(ref stream, m_orderId);
			Serialize(ref stream, m_signature);
			return stream.Data;
		}
	};
	
	public class Packet_PurchaseStoreItemResult_SC : PacketBase
	{
		public ulong	m_guid;
		
		public Packet_PurchaseStoreItemResult_SC()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM_RESULT_RE;
		}
		
		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			ushort oldSize = 0;
			oldSize = (ushort)Deserialize(ref stream, oldSize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
			
			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM_RESULT_RE)
			{
				;
			}
			
			// Only the guid follows the header in this reply.
			m_guid = (ulong)Deserialize(ref stream, m_guid);
			UnityEngine.Debug.Log ("------ Purchase Store Item Result - Message .....");
		}
	};
	
	public class Packet_PurchaseStoreItem_CS : PacketBase
	{
		public ulong	m_guid;
		public byte		m_result;
		public ushort	m_storeType;
		public ulong	m_key;
		public byte		m_productType;
		public char[] m_orderId = new char[65];
		public char[] m_signature = new char[4097];

		public Packet_PurchaseStoreItem_CS()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM;
		}

		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			// With the default arrays and body size 0, the sum is 8+8+1+2+8+1+65+4097+4 = 4194.
			// That fits a ushort, but enlarging either char array by about 61000 elements would
			// wrap it.
			ushort length = m_body_size;
			length = (ushort)(length + 8); // m_guid
			length = (ushort)(length + 8);
			length = (ushort)(length + 1);
			length = (ushort)(length + 2); // m_storeType
			length = (ushort)(length + 8); // key
			length = (ushort)(length + 1); // m_productType
			length = (ushort)(length + m_orderId.Length);
			length = (ushort)(length + m_signature.Length);
			
			length = (ushort)(length + 4);
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);
			
			Serialize(ref stream, m_guid);
			Serialize(ref stream, m_result);
			Serialize(ref stream, m_storeType);
			Serialize(ref stream, m_key);
			Serialize(ref stream, m_productType);
			// The order id and signature go out as their full allocated char arrays, after the
			// fixed-width fields.
			Serialize(ref stream, m_orderId);
			Serialize(ref stream, m_signature);
			return stream.Data;
		}
	};
	
	public class Packet_PurchaseStoreItem_SC : PacketBase
	{
		public ulong	m_guid;
		public byte		m_result;
		public uint		m_gem;
		public Packet_PurchaseStoreItem_SC()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM_RE;
		}
		
		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			ushort oldSize = 0;
			oldSize = (ushort)Deserialize(ref stream, oldSize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
			
			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM_RE)
			{
				;
			}

			// Guid, result and gem total are read in that order straight after the header.
			m_guid = (ulong)Deserialize(ref stream, m_guid);
			m_result = (byte)Deserialize(ref stream, m_result);
			m_gem = (uint)Deserialize(ref stream, m_gem);

			// The gem total is applied to the Player without looking at m_result, so any reply
			// overwrites the local gem count with the value the server sent.
			elSingleton<Player>.Instance.SetGem(m_gem);
			UnityEngine.Debug.Log ("------ Purchase Store Item Result - Message ....." + m_gem.ToString());
		}
	};

	/// <summary>
	/// Same layout as the player info request, with a ushort scene index appended after the guid.
	/// </summary>
	public class Packet_Scene_Info_CS : PacketBase
	{
		///////////////////////////////////////
		public uint				m_version;
		public ushort			m_platformType;
		public ulong			m_guid;
		public byte[]           m_name = new byte[0];
		public byte[]           m_password = new byte[0];
		public byte[]           m_udid = new byte[0];
		public ushort			m_sceneIndex;

		////////////////////////////////////////////
		public Packet_Scene_Info_CS()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_SCENE_INFO;
		}

		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			// With empty strings and body size 0, the length is 4+2+8+2+4 = 20; each string byte
			// adds one to it.
			ushort length = m_body_size;
			length = (ushort)(length + 4);
			length = (ushort)(length + 2);
			length = (ushort)(length + m_name.Length);
			length = (ushort)(length + m_password.Length);
			length = (ushort)(length + m_udid.Length);
			length = (ushort)(length + 8); // m_guid
			length = (ushort)(length + 2); // m_sceneIndex
			length = (ushort)(length + 4);
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);
			
			Serialize(ref stream, m_version);
			Serialize(ref stream, m_platformType);
			
			ushort usName = (ushort)m_name.Length;
			Serialize(ref stream, usName);
			Serialize(ref stream, m_name);
			
			ushort usPassword = (ushort)m_password.Length;
			Serialize(ref stream, usPassword);
			Serialize(ref stream, m_password);
			
			ushort usUdid = (ushort)m_udid.Length;
			Serialize(ref stream, usUdid);
			Serialize(ref stream, m_udid);
			
			Serialize(ref stream, m_guid);
			Serialize(ref stream, m_sceneIndex);
			
			return stream.Data;
		}
	};
	
	public class Packet_Scene_Info_SC : PacketBase
	{
		///////////////////////////////////////
		public ulong					m_guid;
		public ushort					m_curScene;			// 현재 플레이어가 진행하고 있는 Scene
		public byte						m_sceneNum;
		public List<elSceneInfo>		m_sceneList = new List<elSceneInfo>();
		
		////////////////////////////////////////////
		public Packet_Scene_Info_SC()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_SCENE_INFO_RE;
		}
		
		////////////////////////////////////////////
		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			ushort oldSize = 0;
			oldSize = (ushort)Deserialize(ref stream, oldSize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
			
			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_SCENE_INFO_RE)
			{
				;
			}
			
			// The reply carries guid and the current scene, then a one-byte scene count.
			m_guid = (ulong)Deserialize(ref stream, m_guid);
			m_curScene = (ushort)Deserialize(ref stream, m_curScene);
			//StageNumber
			m_sceneNum = (byte)Deserialize(ref stream, m_sceneNum);
			
			// Each elSceneInfo reads its own fields from the shared stream. The scenes are
			// appended to m_sceneList and are not pushed into any singleton here.
			for (int i = 0; i < m_sceneNum; ++i)
			{
				elSceneInfo sceneInfo = new elSceneInfo();
				sceneInfo.Deserialize(ref stream);
				m_sceneList.Add(sceneInfo);
			}

			UnityEngine.Debug.Log ("------ SceneInfo - Message .....");
		}
	};

	public class Packet_Sync_CS : PacketBase
	{
		///////////////////////////////////////
		public ulong			m_guid;
		public byte[]			m_account = new byte[0];
		public byte				m_dataType;
		////////////////////////
		public byte[]           m_name = new byte[0];
		public byte[]           m_udid = new byte[0];
		public byte				m_constella;
		public uint				m_gold;
		public byte				m_sp;
		public uint				m_Star;
		public ushort			m_curLevel;			// 현재 플레이어가 진행하고 있는 Scene
		/////////////////////////
		public byte				m_itemNum;
		public elItemInfo[]		m_itemList;

		public byte				m_sceneNum;
		public elSceneInfo[]	m_sceneList;
		
		public byte				m_sceneElementNum;
		public elSceneElementInfo[]	m_sceneElementList;
		////////////////////////////////////////////
		public Packet_Sync_CS()
		{
			// The constructor preallocates 15 item slots, 20 scene slots and 20 scene-element
			// slots. Callers fill these entries in place and set the matching count, and the
			// serializer writes no more entries than these capacities.
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_SYNC;
			m_itemList = new elItemInfo[15];
			for( int i = 0; i < 15; ++i )
			{
				m_itemList[i] = new elItemInfo();
			}
			m_sceneList = new elSceneInfo[20];
			for( int i = 0; i < 20; ++i )
			{
				m_sceneList[i] = new elSceneInfo();
			}
			m_sceneElementList = new elSceneElementInfo[20];
			for( int i = 0; i < 20; ++i )
			{
				m_sceneElementList[i] = new elSceneElementInfo();
			}
		}

		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			// The length always covers the account bytes, guid (8), data type (1) and the final 4.
			// m_dataType then picks the section added: 0 adds the name and udid plus 1+4+1+4+2 for
			// constella, gold, sp, star and level; 1 adds 1 plus 15 per item; 2 adds 1 plus 9 per
			// scene; 3 and 4 add 1 plus 8 per element. For example, a 6-byte account with body
			// size 0 and type 1 with 3 items gives 6+8+1+4+1+45 = 65.
			ushort length = m_body_size;
			length = (ushort)(length + m_account.Length);
			length = (ushort)(length + 8); // m_guid
			length = (ushort)(length + 1); // m_dataType

			length = (ushort)(length + 4);

			if(m_dataType == 0){
				length = (ushort)(length + m_name.Length);
				length = (ushort)(length + m_udid.Length);
				length = (ushort)(length + 1);
				length = (ushort)(length + 4);
				length = (ushort)(length + 1);
				length = (ushort)(length + 4);
				length = (ushort)(length + 2);
			}
			else if(m_dataType == 1){
				length = (ushort)(length + 1); // m_itemNum
				length = (ushort)(length + 15*m_itemNum);
			}
			else if(m_dataType == 2){
				length = (ushort)(length + 1); // m_sceneNum
				length = (ushort)(length + 9*m_sceneNum);
			}
			else if(m_dataType == 3){
				length = (ushort)(length + 1); // m_sceneElementNum
				length = (ushort)(length + 8*m_sceneElementNum);
			}
			else if(m_dataType == 4){
				length = (ushort)(length + 1); // m_sceneElementNum
				length = (ushort)(length + 8*m_sceneElementNum);
			}
			
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);

			// The account goes first after the header, as a ushort count and its bytes, ahead of
			// the guid and data type.
			ushort usAccountSize = (ushort)m_account.Length;
			Serialize(ref stream, usAccountSize);
			Serialize(ref stream, m_account);	
			
			Serialize(ref stream, m_guid);
			Serialize(ref stream, m_dataType);

			// Any m_dataType outside 0 to 4 sends only the header, account, guid and the type
			// byte.
			if(m_dataType == 0){
				ushort usName = (ushort)m_name.Length;
				Serialize(ref stream, usName);
				Serialize(ref stream, m_name);
				ushort usUdid = (ushort)m_udid.Length;
				Serialize(ref stream, usUdid);
				Serialize(ref stream, m_udid);
				
				Serialize(ref stream, m_constella);
				Serialize(ref stream, m_gold);
				Serialize(ref stream, m_sp);
				Serialize(ref stream, m_Star);
				Serialize(ref stream, m_curLevel);
			}
			else if(m_dataType == 1){
				Serialize(ref stream, m_itemNum);

				// The loop stops at the smaller of m_itemNum and 15, so a count above the array
				// capacity never indexes past it.
				for(int i = 0; i < m_itemNum && i < 15; ++i)
				{
					m_itemList[i].Serialize(ref stream);
				}				
			}
			else if(m_dataType == 2){
				Serialize(ref stream, m_sceneNum);
				// Scenes are capped at 20, matching the array allocated in the constructor.
				for(int i = 0; i < m_sceneNum && i < 20; ++i)
				{
					m_sceneList[i].Serialize(ref stream);
				}		
			}
			else if(m_dataType == 3){
				Serialize(ref stream, m_sceneElementNum);
				for(int i = 0; i < m_sceneElementNum && i < 20; ++i)
				{
					m_sceneElementList[i].Serialize(ref stream);
				}		
			}
			else if(m_dataType == 4){
				Serialize(ref stream, m_sceneElementNum);
				for(int i = 0; i < m_sceneElementNum && i < 20; ++i)
				{
					m_sceneElementList[i].Serialize(ref stream);
				}		
			}
			return stream.Data;
		}
	};

	public class Packet_Sync_SC : PacketBase
	{
		///////////////////////////////////////
		public ulong			m_guid;

		public byte				m_opType;
		public byte				m_sceneNum;
		public elSceneInfo[]	m_sceneList = new elSceneInfo[20];
		
		////////////////////////////////////////////
		public Packet_Sync_SC()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_SYNC_RE;
		}
		
		////////////////////////////////////////////
		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			ushort oldSize = 0;
			oldSize = (ushort)Deserialize(ref stream, oldSize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
			
			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_SYNC_RE)
			{
				;
			}
			
			m_guid = (ulong)Deserialize(ref stream, m_guid);
			// m_opType selects what follows. Types 0 and 1 carry nothing more that is read here, 2
			// and 3 carry per-entry results, and 4 carries an exchange result and a gem total.
			m_opType = (byte)Deserialize(ref stream, m_opType);

			if(m_opType == 0){ //   전체 정보 얻기 : PlayerInfo에서 처리됨
			} 
			else if(m_opType == 1){ //   전체 정보 얻기 : PlayerInfo에서 처리됨
			}
			else if(m_opType == 2){ //   Result
				uint gem = 0;
				byte result = 0;
				result = (byte)Deserialize(ref stream, result);
				// For op 2, the gem total and level list are read only when the result is 0; on
				// any other result the rest of the buffer stays unread.
				if(result == 0){
					gem = (uint)Deserialize(ref stream, gem);
					elSingleton<Player>.Instance.SetGem(gem);
					m_sceneNum = (byte)Deserialize(ref stream, m_sceneNum);
					// Each returned ushort level is passed to DataBaseManager.DelSyncLevel. At
					// most 20 entries are read even if the count byte is larger.
					for(int i = 0; i < m_sceneNum && i < 20; ++i)
					{
						ushort oldLevel = 0;
						oldLevel = (ushort)Deserialize(ref stream, oldLevel);	
						elSingleton<DataBaseManager>.Instance.DelSyncLevel(oldLevel);
					}
				}
			}else if(m_opType == 3){ //   Result
				m_sceneNum = (byte)Deserialize(ref stream, m_sceneNum);

				for(int i = 0; i < m_sceneNum && i < 20; ++i)
				{
					// Each op-3 entry is four ushorts. The first two are read only to advance the
					// stream; the third and fourth become the item id and the new count passed to
					// Player.SetItemCount with false as its last argument.
					ushort tmpId = 0;
					tmpId = (ushort)Deserialize(ref stream, tmpId);
					ushort tmpCnt = 0;
					ushort oldItemId = 0;
					ushort count = 0;
					tmpCnt = (ushort)Deserialize(ref stream, tmpCnt);
					oldItemId = (ushort)Deserialize(ref stream, oldItemId);

					count = (ushort)Deserialize(ref stream, count);
					elSingleton<Player>.Instance.SetItemCount(oldItemId, count, false);				
				}
			}else if(m_opType == 4){ //   아이템 교환 List
				m_sceneNum = (byte)Deserialize(ref stream, m_sceneNum);

				byte resultType = 0;
				uint gem = 0;
				// The result type byte is read but not checked before the gem total is applied to
				// the Player.
				resultType = (byte)Deserialize(ref stream, resultType);
				gem = (uint)Deserialize(ref stream, gem);
				elSingleton<Player>.Instance.SetGem(gem);
			}

			UnityEngine.Debug.Log ("------ Sync - Message .....");
		}
	};

	public class Packet_TimeSync_CS : PacketBase
	{
		///////////////////////////////////////
		public ulong	tmp1;
		public ushort	tmp2;
		////////////////////////////////////////////
		public Packet_TimeSync_CS()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_TIMESYNC;
		}
		
		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			// The length is 8 for tmp1, 2 for tmp2 and the final 4, which gives 14 with body size
			// 0.
			ushort length = m_body_size;
			length = (ushort)(length + 8);
			length = (ushort)(length + 2);
			length = (ushort)(length + 4);
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);
			
			Serialize(ref stream, tmp1);
			Serialize(ref stream, tmp2);
			
			return stream.Data;
		}
	};
	
	public class Packet_TimeSync_SC : PacketBase
	{
		///////////////////////////////////////
		public ulong		tmp1;
		public byte			result;
		public long			next_raid_start_time;
		public long			next_receive_carat_time;
		////////////////////////////////////////////
		
		public Packet_TimeSync_SC()
		{
			m_type		= (ushort)_NET_CMD_.PACKET_NETCMD_TIMESYNC_RE;
		}
		
		////////////////////////////////////////////
		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			ushort oldSize = 0;
			oldSize = (ushort)Deserialize(ref stream, oldSize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
			
			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_TIMESYNC_RE)
			{
				;
			}
			
			// After the header come a ulong, a result byte and two longs, in that order. The two
			// longs are stored as received, with no conversion.
			tmp1 = (ulong)Deserialize(ref stream, tmp1);
			result = (byte)Deserialize(ref stream, result);
			next_raid_start_time = (long)Deserialize(ref stream, next_raid_start_time);
			next_receive_carat_time = (long)Deserialize(ref stream, next_receive_carat_time);
			UnityEngine.Debug.Log ("------ Time Sync - Message .....");
		}
	};

	public class Packet_TopList_CS : PacketBase
	{
		public ulong m_guid;
		public uint  m_gate;
		public byte  m_opType;
		/////////////////////////

		public Packet_TopList_CS()
		{
			m_type = (ushort)_NET_CMD_.PACKET_NETCMD_TOPLIST;
		}

		////////////////////////////////////////////        
		public byte[] PacketToByte()
		{
			// With body size 0 the length is 8+4+1+4 = 17.
			ushort length = m_body_size;
			length = (ushort)(length + 8); // m_guid
			length = (ushort)(length + 4); // m_gate
			length = (ushort)(length + 1); // m_opType
			length = (ushort)(length + 4);
			ByteStream stream = new ByteStream();
			Serialize(ref stream, length);
			Serialize(ref stream, m_type);
			
			Serialize(ref stream, m_guid);
			Serialize(ref stream, m_gate);
			Serialize(ref stream, m_opType);
			return stream.Data;
		}
	};

	public class Packet_TopList_SC : PacketBase
	{
		public byte m_opType;
		public uint  m_gate;
		public elTopListInfo m_topListInfo;
		public Packet_TopList_SC()
		{
			m_type = (ushort)_NET_CMD_.PACKET_NETCMD_TOPLIST_RE;
			// m_topListInfo is created once here so that ByteToPacket can fill it directly;
			// parsing again reuses the same object.
			m_topListInfo = new elTopListInfo();
		}

		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			ushort oldsize = 0;
			oldsize = (ushort)Deserialize(ref stream, oldsize);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
		
			if (type != (ushort)_NET_CMD_.PACKET_NETCMD_TOPLIST_RE)
			{
				;
			}

			// Unlike the request, this reply starts with opType and gate and carries no guid.
			m_opType = (byte)Deserialize(ref stream, m_opType);
			m_gate = (uint)Deserialize(ref stream, m_gate);

			// Both opType branches are empty, so every type falls through to the same
			// m_topListInfo read, and elTopListInfo.Deserialize alone decides the layout of the
			// list body.
			if(m_opType == 0) //중앙
			{	
			}
			else if(m_opType == 1){//친구
			}

			m_topListInfo.Deserialize(ref stream);

			UnityEngine.Debug.Log ("------ TopList - Message .....");
		}

	};
}
