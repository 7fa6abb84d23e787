/*
 * Encodes the client's battle-finish request and decodes the server's reply, each as a size and
 * type header followed by fixed-width fields.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Battle_Finish_CS : PacketBase
	{
		public Packet_Battle_Finish_CS()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_FINISH_CS;
		}

		public byte[] PacketToByte()
		{
			// Body bytes are 1 + 8 + 2 + 4 = 15, added to m_body_size.
			ushort send_size = m_body_size;
			send_size += 1; // bGiveup
			send_size += 8; // tmp1
			send_size += 2; // tmp2
			send_size += 4;	// embty

			ByteStream stream = new ByteStream();
			Serialize(ref stream, send_size);
			Serialize(ref stream, m_type);
			// The bool goes out as a single byte, 1 for true and 0 for false.
			Serialize(ref stream, (byte)(bGiveup ? 1 : 0));
			Serialize(ref stream, tmp1);
			Serialize(ref stream, tmp2);
			// Two zero ushorts fill the four bytes counted as embty.
			Serialize(ref stream, (ushort)0);
			Serialize(ref stream, (ushort)0);
			return stream.Data;
		}

		public bool		bGiveup;
		public long		tmp1;
		public short	tmp2;
	};

	public class Packet_Battle_Finish_SC : PacketBase
	{
		public Packet_Battle_Finish_SC()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_FINISH_SC;
		}

		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			
			ushort server_size = 0;
			server_size = (ushort)Deserialize(ref stream, server_size);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
			
			// Only result and tmp1 follow the header; the header values are read and dropped.
			result = (byte)Deserialize(ref stream, result);
			tmp1 = (long)Deserialize(ref stream, tmp1);
			
			Debug.Log("------ Battle Finish - Message .....");
		}

		public byte		result;
		public long		tmp1;
	};
}
