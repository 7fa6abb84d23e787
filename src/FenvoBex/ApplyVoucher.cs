/*
 * Builds the client request and parses the server reply for applying a voucher. Both are keyed on
 * an operation byte that selects which fields follow the guid. PacketToByte sums a size from
 * m_body_size and the chosen branch, then writes that size and m_type as the header and the fields
 * for that opType. ByteToPacket reads the same header and then branches on the opType it receives.
 * For each opType, both sides must use the same branch layout, or later fields are read from the
 * wrong offsets.
 */
using UnityEngine;

namespace FenvoBex
{
    public class Packet_ApplyVoucher_CS : PacketBase
    {
        public Packet_ApplyVoucher_CS()
            : base()
        {
            m_type = (ushort)PACKETTYPE.TYPE_MSG_APPLY_VOUCHER_CS;
        }

        public byte[] PacketToByte()
        {
            // Example for opType 0: 8 guid + 1 opType + 1 + 4 + 1 + 2 element and item bytes + 4
            // embty = 21 bytes on top of m_body_size. opType 2 gives 8 + 1 + 4 + 4 = 17, and any
            // other value gives 13.
            ushort size = m_body_size;
            size += 8; //m_guid; 
            size += 1; //m_opType; 
            if (m_opType == 0)
            {
                size += 1;//m_elementType; 
                size += 4;//m_elementNum; 
                size += 1;//m_itemType; 
                size += 2;//m_itemNum; 
            }
            else if (m_opType == 1)
            {
                // Counts the array length, not its content, so the default 17-element m_voucher
                // always adds 17.
                size += (ushort)m_voucher.Length; //m_voucher; 
            }
            else if (m_opType == 2)
            {
                size += 4;//m_XingXingCount;
            }
            size += 4; //embty

            ByteStream stream = new ByteStream();
            Serialize(ref stream, size);
            Serialize(ref stream, m_type);
            Serialize(ref stream, m_guid);
            Serialize(ref stream, m_opType);
            if (m_opType == 0)
            {
                Serialize(ref stream, m_elementType);
                Serialize(ref stream, m_elementNum);
                Serialize(ref stream, m_itemType);
                Serialize(ref stream, m_itemNum);
            }
            else if (m_opType == 1)
            {
                // A ushort length prefix is written ahead of the characters.
                ushort m_length = (ushort)m_voucher.Length;
                Serialize(ref stream, m_length);
                Serialize(ref stream, m_voucher);
            }
            else if (m_opType == 2)
            {
                Serialize(ref stream, m_XingXingCount);
            }
            return stream.Data;
        }

        public ulong m_guid;
        public byte m_opType;
        public byte m_elementType;
        public uint m_elementNum;
        public byte m_itemType;
        public ushort m_itemNum;

        public uint m_XingXingCount;
        /// <summary>
        /// Preallocated with 17 elements; replacing it changes the count used in both the size sum
        /// and the length prefix.
        /// </summary>
        public char[] m_voucher = new char[17];

    }

    public class Packet_ApplyVoucher_SC : PacketBase
    {
        public Packet_ApplyVoucher_SC()
            : base()
        {
            m_type = (ushort)PACKETTYPE.TYPE_MSG_APPLY_VOUCHER_SC;
        }
        public void ByteToPacket(byte[] data)
        {
            ByteStream stream = new ByteStream(data);
            //packet head
            ushort size = 0;
            // Header size and type are read into locals only to move past them; neither is
            // checked.
            size = (ushort)Deserialize(ref stream, size);
            ushort type = 0;
            type = (ushort)Deserialize(ref stream, type);

            m_guid = (ulong)Deserialize(ref stream, m_guid);
            m_opType = (byte)Deserialize(ref stream, m_opType);
            // In this reply, opType 0 carries the item pair before the element pair, the reverse
            // of the request layout.
            if (m_opType == 0)
            {
                m_resout = (byte)Deserialize(ref stream, m_resout);
                m_itemType = (byte)Deserialize(ref stream, m_itemType);
                m_itemNum = (ushort)Deserialize(ref stream, m_itemNum);
                
                //element
                m_elementType = (byte)Deserialize(ref stream, m_elementType);
                m_elementNum = (uint)Deserialize(ref stream, m_elementNum);

            }
            else if (m_opType == 2)
            {
                m_resout = (byte)Deserialize(ref stream, m_resout);
                m_Star = (uint)Deserialize(ref stream, m_Star);
                m_itemType = (byte)Deserialize(ref stream, m_itemType);
                m_itemNum = (ushort)Deserialize(ref stream, m_itemNum);
                
            }
            // Reached for every opType; for values other than 0 and 2, the fields after m_opType
            // keep whatever they held before.
            Debug.Log("------ Apple Voucher - Message .....");
        }

        public ulong m_guid;
        public byte m_opType;
        public byte m_resout;

        public byte m_elementType;
        public uint m_elementNum;
        public byte m_itemType;
        public ushort m_itemNum;

        public uint m_Star;
    
    }

}
