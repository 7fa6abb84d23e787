/*
 * Encodes the battle-info request (opType, owner, guid) and decodes the reply (opType, owner,
 * other), each after a size and type header.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Battle_Info_CS : PacketBase
	{
		public Packet_Battle_Info_CS()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_INFO_CS;
		}
		
		public byte[] PacketToByte()
		{
			// Adds 1 + 8 + 8 + 4 = 21 bytes to m_body_size for the size header.
			ushort send_size = m_body_size;
			send_size += 1; // m_opType
			send_size += 8; // m_owner
			send_size += 8; // m_guid
			send_size += 4;	// embty

			ByteStream stream = new ByteStream();
			Serialize(ref stream, send_size);
			Serialize(ref stream, m_type);

			// The order of these calls is the wire order the receiver must match.
			Serialize(ref stream, m_opType);
			Serialize(ref stream, m_owner);
			Serialize(ref stream, m_guid);
			
			return stream.Data;
        }

		public byte			m_opType;
		public ulong		m_owner;
		public ulong		m_guid;
	};
	
	public class Packet_Battle_Info_SC : PacketBase
	{
		public Packet_Battle_Info_SC()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_INFO_SC;
		}

		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			
			ushort server_size = 0;
			// Header size and type are consumed into locals and not checked against the data.
			server_size = (ushort)Deserialize(ref stream, server_size);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);

			m_opType = (byte)Deserialize(ref stream, m_opType);

			m_owner = (ulong)Deserialize(ref stream, m_owner);
			m_other = (ulong)Deserialize(ref stream, m_other);

			Debug.Log("------ Battle Info - Message .....");
		}

		public byte		m_opType;
		public ulong	m_owner;
		public ulong	m_other;
	};
}
