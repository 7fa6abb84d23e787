/*
 * Defines element records nested inside other messages: friend gifts, friend entries, items, shop
 * entries, mail, rewards, scene data and leaderboards. Each record's Deserialize and Serialize
 * walk the same fields in the same order on a shared ByteStream, so a record is read or written at
 * the stream's current position. Names travel as a ushort length followed by the characters and
 * are decoded as UTF-8 on read. Lists are either fixed-length, as with mail attachments, or
 * prefixed by a count clamped to the array size, as with rewards and toplists.
 */
using System.Text;
using UnityEngine;

namespace FenvoBex
{
	public class elFriendGiveInfo : SerializedObject
	{
		public elFriendGiveInfo()
			: base()
		{
		}

		/// <summary>
		/// Reads the gift's 8-byte friend guid, item type byte and 2-byte count in that order;
		/// Serialize below writes the same order.
		/// </summary>
		public void Deserialize(ref ByteStream stream)
		{
			m_friendGuid = (ulong)Deserialize(ref stream, m_friendGuid);
			m_itemType = (byte)Deserialize(ref stream, m_itemType);
			m_itemNum = (ushort)Deserialize(ref stream, m_itemNum);
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_friendGuid);
			Serialize(ref stream, m_itemType);
			Serialize(ref stream, m_itemNum);
		}

		public ulong m_friendGuid;
		public byte m_itemType;
		public ushort m_itemNum;
	}

	public class elFriendInfo : SerializedObject
	{
		public elFriendInfo()
			: base()
		{
		}

		/// <summary>
		/// The name is read as a ushort prefix and a buffer of that size. For example, a prefix of
		/// 6 yields a 6-byte buffer, which is passed to Deserialize and then decoded from UTF-8.
		/// </summary>
		public void Deserialize(ref ByteStream stream)
		{
			m_id = (ulong)Deserialize(ref stream, m_id);

			ushort name_length = 0;
			name_length = (ushort)Deserialize(ref stream, name_length);
			byte[] name_buff = new byte[name_length];
			name_buff = (byte[])Deserialize(ref stream, name_buff);
			// GetChars replaces the preallocated 15-char array, so m_name's length follows the
			// decoded text instead of staying at 15.
			m_name = UTF8Encoding.UTF8.GetChars(name_buff);

			m_constella = (byte)Deserialize(ref stream, m_constella);
			m_gate = (ushort)Deserialize(ref stream, m_gate);
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_id);

			// The prefix is m_name.Length, so the default 15-char array sends 15 even when
			// unfilled.
			ushort name_length = (ushort)m_name.Length;
			Serialize(ref stream, name_length);
			Serialize(ref stream, m_name);
			Serialize(ref stream, m_constella);
			Serialize(ref stream, m_gate);
		}

		public ulong m_id;
		public byte m_constella;
		public ushort m_gate;
		public char[] m_name = new char[15];
	}

	// item
	public class elItemInfo : SerializedObject
	{
		public const int MAX_ITEM_TYPE_COUNT = 15;
		
		public elItemInfo()
			: base()
		{
		}

		/// <summary>
		/// Fixed layout: 4-byte guid, 1-byte entry, 2-byte count, then 4-byte duration and 4-byte
		/// expiry, 15 bytes in all.
		/// </summary>
		public void Deserialize(ref ByteStream stream)
		{
			m_guid = (uint)Deserialize(ref stream, m_guid);
			m_entry = (byte)Deserialize(ref stream, m_entry);
			m_count = (ushort)Deserialize(ref stream, m_count);
			m_duration = (uint)Deserialize(ref stream, m_duration);
			m_expiredTime = (uint)Deserialize(ref stream, m_expiredTime);
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_guid);
			Serialize(ref stream, m_entry);
			Serialize(ref stream, m_count);
			Serialize(ref stream, m_duration);
			Serialize(ref stream, m_expiredTime);
		}

		public uint m_guid;
		public byte m_entry;
		public ushort m_count;
		public uint m_duration;
		public uint m_expiredTime;
	}

	public class elItemStoreInfo : SerializedObject
	{
		public elItemStoreInfo()
			: base()
		{
		}

		/// <summary>
		/// Eleven fixed-width fields in a set order, mixing bytes and uints; adding or moving one
		/// shifts every later field.
		/// </summary>
		public void Deserialize(ref ByteStream stream)
		{
			m_itemId		= (byte)Deserialize(ref stream, m_itemId);
			m_nameId		= (byte)Deserialize(ref stream, m_nameId);
			m_descId		= (byte)Deserialize(ref stream, m_descId);
			m_state			= (byte)Deserialize(ref stream, m_state);
			m_stackCount	= (uint)Deserialize(ref stream, m_stackCount);
			m_expendType	= (byte)Deserialize(ref stream, m_expendType);
			m_expendValue	= (uint)Deserialize(ref stream, m_expendValue);
			m_saleValue		= (uint)Deserialize(ref stream, m_saleValue);
			m_IsShow		= (byte)Deserialize(ref stream, m_IsShow);
			m_beginTime		= (uint)Deserialize(ref stream, m_beginTime);
			m_endTime		= (uint)Deserialize(ref stream, m_endTime);
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_itemId);
			Serialize(ref stream, m_nameId);
			Serialize(ref stream, m_descId);
			Serialize(ref stream, m_state);
			Serialize(ref stream, m_stackCount);
			Serialize(ref stream, m_expendType);
			Serialize(ref stream, m_expendValue);
			Serialize(ref stream, m_saleValue);
			Serialize(ref stream, m_IsShow);
			Serialize(ref stream, m_beginTime);
			Serialize(ref stream, m_endTime);
		}

		public byte				m_itemId;
		public byte				m_nameId;
		public byte				m_descId;
		public byte				m_state;
		public uint				m_stackCount;
		public byte				m_expendType;
		public uint				m_expendValue;
		public uint				m_saleValue;
		public byte				m_IsShow;
		public uint				m_beginTime;
		public uint				m_endTime;
	}

	// mail
	public class elMailInfo : SerializedObject
	{
		public const int MAIL_MAX_ATTACH_NUM = 5;
		
		public elMailInfo()
			: base()
		{
		}

		public void Deserialize(ref ByteStream stream)
		{
			// Mail record layout: type, id, length-prefixed sender, content byte, two 8-byte
			// times, then the attachment count.
			m_type = (byte)Deserialize(ref stream, m_type);
			m_id = (ushort)Deserialize(ref stream, m_id);

			ushort sender_length = 0;
			sender_length = (ushort)Deserialize(ref stream, sender_length);
			byte[] sender_buff = new byte[sender_length];
			sender_buff = (byte[])Deserialize(ref stream, sender_buff);
			m_sender = UTF8Encoding.UTF8.GetChars(sender_buff);
			
			m_content = (byte)Deserialize(ref stream, m_content);
			m_expire_time = (ulong)Deserialize(ref stream, m_expire_time);
			m_deliver_time = (ulong)Deserialize(ref stream, m_deliver_time);
			m_attachCount = (byte)Deserialize(ref stream, m_attachCount);
			
			// All five slots of each array are read regardless of m_attachCount. They are grouped
			// as all ids, then all slots, then all counts, rather than per attachment.
			for( int i=0; i<MAIL_MAX_ATTACH_NUM; ++i )
				m_attachId[i] = (byte)Deserialize(ref stream, m_attachId[i]);
			for( int i=0; i<MAIL_MAX_ATTACH_NUM; ++i )
				m_attachSlot[i] = (byte)Deserialize(ref stream, m_attachSlot[i]);
			for( int i=0; i<MAIL_MAX_ATTACH_NUM; ++i )
				m_attachNum[i] = (byte)Deserialize(ref stream, m_attachNum[i]);
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_type);
			Serialize(ref stream, m_id);

			// Uses the same length-prefix scheme as the friend name.
			ushort sender_length = (ushort)m_sender.Length;
			Serialize(ref stream, sender_length);
			Serialize(ref stream, m_sender);

			Serialize(ref stream, m_content);
			Serialize(ref stream, m_expire_time);
			Serialize(ref stream, m_deliver_time);
			Serialize(ref stream, m_attachCount);
			
			for( int i=0; i<MAIL_MAX_ATTACH_NUM; ++i )
				Serialize(ref stream, m_attachId[i]);
			for( int i=0; i<MAIL_MAX_ATTACH_NUM; ++i )
				Serialize(ref stream, m_attachSlot[i]);
			for( int i=0; i<MAIL_MAX_ATTACH_NUM; ++i )
				Serialize(ref stream, m_attachNum[i]);
		}

		public byte					m_type;
		public ushort				m_id;
		public byte					m_content;
		public ulong				m_expire_time;
		public ulong				m_deliver_time;
		public byte					m_attachCount;
		public char[]				m_sender = new char[15];
		public byte[]				m_attachId = new byte[MAIL_MAX_ATTACH_NUM];
		public byte[]				m_attachSlot = new byte[MAIL_MAX_ATTACH_NUM];
		public byte[]				m_attachNum = new byte[MAIL_MAX_ATTACH_NUM];
	}

	// reward
	public class elRewardInfo : SerializedObject
	{
		public const int MAX_REWARD_ITEM_COUNT = 5;
		
		public elRewardInfo()
			: base()
		{
		}

		public void Deserialize(ref ByteStream stream)
		{
			m_index = (byte)Deserialize(ref stream, m_index);
			m_itemCount = (byte)Deserialize(ref stream, m_itemCount);
			
			// Reads min(m_itemCount, 5) interleaved item/count pairs. A count of 7 reads 5 pairs;
			// a count of 0 reads none and leaves earlier values in the arrays.
			for( int i=0; i<m_itemCount && i<MAX_REWARD_ITEM_COUNT; ++i )
			{
				m_item[i] = (byte)Deserialize(ref stream, m_item[i]);
				m_itemNum[i] = (ushort)Deserialize(ref stream, m_itemNum[i]);
			}
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_index);
			Serialize(ref stream, m_itemCount);
			
			// Clamped to MAX_REWARD_ITEM_COUNT like the read loop.
			for( int i=0; i<m_itemCount && i<MAX_REWARD_ITEM_COUNT; ++i )
			{
				Serialize(ref stream, m_item[i]);
				Serialize(ref stream, m_itemNum[i]);
			}
		}

		public byte					m_index;
		public byte					m_itemCount;
		public byte[]				m_item = new byte[MAX_REWARD_ITEM_COUNT];
		public ushort[]				m_itemNum = new ushort[MAX_REWARD_ITEM_COUNT];
	}

	// scene
	public class elSceneElementInfo : SerializedObject
	{
		public const int MAX_SCENE_INDEX_COUNT = 20;
		
		public elSceneElementInfo()
			: base()
		{
		}

		/// <summary>
		/// Four ushorts: scene id, m_rand, element and element count.
		/// </summary>
		public void Deserialize(ref ByteStream stream)
		{
			m_sceneId = (ushort)Deserialize(ref stream, m_sceneId);
			m_rand = (ushort)Deserialize(ref stream, m_rand);
			m_element = (ushort)Deserialize(ref stream, m_element);
			m_elementNum = (ushort)Deserialize(ref stream, m_elementNum);
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_sceneId);
			Serialize(ref stream, m_rand);
			Serialize(ref stream, m_element);
			Serialize(ref stream, m_elementNum);
		}

		public ushort				m_sceneId;						// scene_id
		public ushort				m_rand;
		public ushort				m_element;
		public ushort				m_elementNum;
	}

	// scene
	public class elSceneInfo : SerializedObject
	{
		public const int MAX_SCENE_INDEX_COUNT = 20;
		
		public elSceneInfo()
			: base()
		{
		}

		public void Deserialize(ref ByteStream stream)
		{
			// A 2-byte scene id followed by a 4-byte score.
			m_sceneId = (ushort)Deserialize(ref stream, m_sceneId);
			m_scoreNum = (uint)Deserialize(ref stream, m_scoreNum);
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_sceneId);
			Serialize(ref stream, m_scoreNum);
		}

		public ushort				m_sceneId;						// scene_id
		public uint					m_scoreNum;						// score
	}

	// toplist
	public class elTopListInfo : SerializedObject
	{
		public const int TOPLIST_WORLD_ITEM_MAX			= 100;
		
		public elTopListInfo()
			: base()
		{
		}

		public void Deserialize(ref ByteStream stream)
		{
			m_itemCount = (byte)Deserialize(ref stream, m_itemCount);

			// Each read allocates a new elTopListPlayerInfo, replacing what was in the slot. At
			// most 100 players are read, so a count byte of 255 still stops at 100.
			for( int i=0; i<m_itemCount && i<TOPLIST_WORLD_ITEM_MAX; ++i )
			{
				m_topListPlayerInfo[i] = new elTopListPlayerInfo();
				m_topListPlayerInfo[i].Deserialize(ref stream);
			}
		}

		public void Serialize(ref ByteStream stream)
		{
			Serialize(ref stream, m_itemCount);

			// Requires the first m_itemCount slots (up to 100) to be non-null; a fresh instance
			// holds only nulls until Deserialize fills them.
			for( int i=0; i<m_itemCount && i<TOPLIST_WORLD_ITEM_MAX; ++i )
			{
				m_topListPlayerInfo[i].Serialize(ref stream);
			}
		}

		public					byte				m_itemCount;
		public					elTopListPlayerInfo[]	m_topListPlayerInfo		= new elTopListPlayerInfo[TOPLIST_WORLD_ITEM_MAX];
	}

	public class elTopListPlayerInfo : SerializedObject
	{
		public elTopListPlayerInfo()
			: base()
		{
		}

		public void Deserialize(ref ByteStream stream)
		{
			// The name comes first here, before the constellation byte, int id and uint value,
			// unlike elFriendInfo where the id leads.
			ushort name_length = 0;
			name_length = (ushort)Deserialize(ref stream, name_length);
			byte[] name_buff = new byte[name_length];
			name_buff = (byte[])Deserialize(ref stream, name_buff);
			m_name = UTF8Encoding.UTF8.GetChars(name_buff);
			
			m_constella = (byte)Deserialize(ref stream, m_constella);
			m_id = (int)Deserialize(ref stream, m_id);
			m_value = (uint)Deserialize(ref stream, m_value);
			
			return;
		}

		public void Serialize(ref ByteStream stream)
		{
			ushort name_length = (ushort)m_name.Length;
			Serialize(ref stream, name_length);
			Serialize(ref stream, m_name);
			Serialize(ref stream, m_constella);
			Serialize(ref stream, m_id);
			Serialize(ref stream, m_value);
		}

		public byte							m_constella;
		public int							m_id;
		public uint							m_value;
		public char[]						m_name			= new char[15];
	}
}
