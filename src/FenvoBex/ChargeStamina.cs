/*
 * Sends a stamina-charge request carrying one guid and parses a reply that carries one guid back,
 * both behind a size and type header.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_ChargeStamina_CS : PacketBase
	{
		public Packet_ChargeStamina_CS()
			: base()
		{
			// The type id comes from PacketId, not from PACKETTYPE as in the battle packets.
			m_type = (ushort)PacketId.ChargeStamina_C2S;
		}

		public byte[] PacketToByte()
		{
			// 8 bytes for the guid plus 4 counted as embty make 12 bytes over m_body_size.
			ushort send_size = m_body_size;
			
			send_size += 8; // user data.
			send_size += 4;	// embty
			
			ByteStream stream = new ByteStream();
            Serialize(ref stream, send_size);
            Serialize(ref stream, m_type);

			Serialize(ref stream, m_guid);

			return stream.Data;
        }

		public ulong m_guid;
	}
	
	public class Packet_ChargeStamina_SC : PacketBase
	{
		public Packet_ChargeStamina_SC()
			: base()
		{
		}

		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			
			// Header values are read only to advance the stream.
			ushort server_size = 0;
			server_size = (ushort)Deserialize(ref stream, server_size);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);

			m_guid = (ulong)Deserialize(ref stream, m_guid);

			Debug.Log("------ Charge Stamina - Message .....");
		}

		public ulong	m_guid;
	}
}
