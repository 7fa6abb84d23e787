/*
 * Builds the battle-operate request and parses its reply. The request carries two 8-byte ids, an
 * operation byte and two item bytes; the reply carries two ids and an operation byte.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Battle_Operate_CS : PacketBase
	{
		public Packet_Battle_Operate_CS()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_OPERATE_CS;
		}

		public byte[] PacketToByte()
		{
			// Adds 8 + 8 + 1 + 1 + 1 + 4 = 23 bytes to m_body_size.
			ushort send_size = m_body_size;
			send_size += 8; // m_owner
			send_size += 8; // m_guid
			send_size += 1; // type
			send_size += 1; // itemA
			send_size += 1; // itemB
			send_size += 4;	// embty

			ByteStream stream = new ByteStream();
			Serialize(ref stream, send_size);
			Serialize(ref stream, m_type);

			// Written in declaration order; reordering these calls changes the byte layout the
			// peer reads.
			Serialize(ref stream, m_owner);
			Serialize(ref stream, m_guid);
			Serialize(ref stream, m_opType);
			Serialize(ref stream, m_itemA);
			Serialize(ref stream, m_itemB);

			return stream.Data;
		}

		public ulong	m_owner;
		public ulong	m_guid;
		public byte		m_opType;
		public byte		m_itemA;
		public byte		m_itemB;
	};

	public class Packet_Battle_Operate_SC : PacketBase
	{
		public Packet_Battle_Operate_SC()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_OPERATE_SC;
		}

		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			
			ushort server_size = 0;
			server_size = (ushort)Deserialize(ref stream, server_size);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);

			// The reply puts m_other where the request had m_guid, so the second 8-byte value
			// lands in m_other.
			m_owner = (ulong)Deserialize(ref stream, m_owner);
			m_other = (ulong)Deserialize(ref stream, m_other);
			m_opType = (byte)Deserialize(ref stream, m_opType);
			
			Debug.Log("------ Battle Operate - Message .....");
		}
		
		public ulong	m_owner;
		public ulong	m_other;
		public byte		m_opType;
	};
}
