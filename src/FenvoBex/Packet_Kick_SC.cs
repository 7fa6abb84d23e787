/*
 * Reads the server's kick notice, which after the size and id carries only a uint error code kept
 * in m_errorCode; eERROR_CODE defines just NONE.
 */
using UnityEngine;

namespace FenvoBex
{
	 public class Packet_Kick_SC : PacketBase
	 {
	 	public uint m_errorCode;
	 	public enum eERROR_CODE { NONE }
		 public Packet_Kick_SC()
		 {
		 	m_type = (ushort)PacketId.Kick_S2C;
		 }
		 
	    	public void ByteToPacket(byte[] data)
	    	{
	        	ByteStream stream = new ByteStream(data);
	        	ushort total_size = 0;
	        	total_size = (ushort)(Deserialize(ref stream, total_size));
	        	ushort type = 0;
	        	type = (ushort)(Deserialize(ref stream, type));
			
	        	m_errorCode = (uint)(Deserialize(ref stream, m_errorCode));
			Debug.Log("------ Kick - Message .....");
	   	 }
	}
}
