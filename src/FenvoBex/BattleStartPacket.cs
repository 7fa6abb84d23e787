/*
 * Encodes a battle-start request with stage and cost fields, and decodes the reply with result,
 * planet, mission, team and sector. Both follow the shared pattern of a size and type header
 * before the body fields.
 */
using UnityEngine;

namespace FenvoBex
{
	public class Packet_Battle_Start_CS : PacketBase
	{
		public Packet_Battle_Start_CS()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_START_CS;
		}
		
		public byte[] PacketToByte()
		{
			// The sum of field widths is 4 + 2 + 2 + 2 + 2 + 2 + 8 + 2 + 4 = 28 bytes over
			// m_body_size. The order of these lines does not match the write order below.
			ushort send_size = m_body_size;
			
			send_size += 4; // consume
			send_size += 2; // continent
			send_size += 2; // continent_grade
			send_size += 2; // mission
			send_size += 2; // planet
			send_size += 2; // select_buff_key
			send_size += 8; // user data.
			send_size += 2; // tmp
			send_size += 4;	// embty
			
			ByteStream stream = new ByteStream();
            Serialize(ref stream, send_size);
            Serialize(ref stream, m_type);

			// These calls set the wire order, starting with tmp1 and tmp2 and ending with
			// continent, not the size lines or the field declarations.
			Serialize(ref stream, tmp1);
			Serialize(ref stream, tmp2);
			Serialize(ref stream, planet);
			Serialize(ref stream, mission);
			Serialize(ref stream, consume);
			Serialize(ref stream, select_buff_key);
			Serialize(ref stream, continent_grade);
			Serialize(ref stream, continent);

			return stream.Data;
        }
		
		public int		consume;
		public ushort	continent;
		public ushort	continent_grade;
		public ushort	mission;
		public ushort	planet;
		public ushort	select_buff_key;
		public ulong	tmp1;
		public ushort	tmp2;
	};
	
	public class Packet_Battle_Start_SC : PacketBase
	{
		public Packet_Battle_Start_SC()
			: base()
		{
			m_type = (ushort)PACKETTYPE.TYPE_MSG_BATTLE_START_SC;
		}

		public void ByteToPacket(byte[] data)
		{
			ByteStream stream = new ByteStream(data);
			
			ushort server_size = 0;
			server_size = (ushort)Deserialize(ref stream, server_size);
			ushort type = 0;
			type = (ushort)Deserialize(ref stream, type);
			
			// The reply opens with the 8-byte tmp1 before the one-byte result, followed by two
			// ushorts and two bytes.
			tmp1 = (ulong)Deserialize(ref stream, tmp1);
			result = (byte)Deserialize(ref stream, result);
			planet = (ushort)Deserialize(ref stream, planet);
			mission = (ushort)Deserialize(ref stream, mission);
			teamID = (byte)Deserialize(ref stream, teamID);
			sector = (byte)Deserialize(ref stream, sector);

			Debug.Log("------ Battle Start - Message .....");
		}

		public ulong	tmp1;
		public byte		result;
		public ushort	planet;
		public ushort	mission;
		public byte teamID;
		public byte sector;
	};
}
