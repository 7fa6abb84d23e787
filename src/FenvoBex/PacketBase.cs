/*
 * Converts primitive values and one-dimensional primitive arrays to and from a ByteStream, and
 * uses that to read and write a packet header. The encoding is chosen by the runtime type name of
 * the object passed in. SerializedObject.Serialize appends the BitConverter bytes of a value to
 * the caller's stream. Deserialize reads the same widths back and uses its object argument only
 * for the type and the array length. PacketBase inherits both and calls them field by field, so
 * its Serialize and Deserialize must keep one field order: body size, type, then the encrypted
 * flag. Failures are logged through UnityEngine.Debug instead of being thrown.
 */
using System;

namespace FenvoBex
{
	public class SerializedObject
	{
		public SerializedObject ()
		{
		}
		
		/// <summary>
		/// Builds a ByteStream bs holding the value's bytes, then appends it by replacing buffer
		/// with buffer + bs; that replacement is why buffer is passed by ref. Byte order is
		/// whatever BitConverter uses on the running machine, so on a little-endian device the
		/// UInt16 300 (0x012C) becomes 2C 01. A null obj throws inside GetType, the exception is
		/// caught and logged, and the append still runs.
		/// </summary>
		public void Serialize( ref ByteStream buffer, object obj )
		{
			ByteStream bs = null;
			try {
				// Type.Name has no namespace and marks arrays with [], so a bool[] gives
				// "Boolean[]". Enums, strings, jagged arrays, multi-dimensional arrays and any
				// other type fall to the default case.
				string sType = obj.GetType().Name;
				
				switch(sType)
				{
				case "Boolean":			bs = new ByteStream(BitConverter.GetBytes((bool)obj));																				break;
				// Array cases preallocate element width times length and write each element with
				// that width, so a three-element ushort[] gives 6 bytes. No length prefix is
				// written, so the reader must already know the count.
				case "Boolean[]":		{ bool[] vTemp = (bool[])obj; bs = new ByteStream(1 * vTemp.Length); foreach(bool temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 1); } }	break;
				
				case "Char":			bs = new ByteStream(BitConverter.GetBytes((char)obj));																				break;
				case "Char[]":			{ char[] vTemp = (char[])obj; bs = new ByteStream(2 * vTemp.Length); foreach(char temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 2); } }	break;
				
				// Byte goes through BitConverter on a short, which produces two bytes, with width
				// 1 passed to ByteStream. Deserialize reads a Byte back as one byte.
				case "Byte":			bs = new ByteStream(BitConverter.GetBytes((short)(byte)obj), 1);																	break;
				case "Byte[]":			{ byte[] vTemp = (byte[])obj; bs = new ByteStream(1 * vTemp.Length); foreach(byte temp in vTemp){ bs.Write(BitConverter.GetBytes((short)temp), 1); } }	break;
				
				case "UInt16":			bs = new ByteStream(BitConverter.GetBytes((ushort)obj));																			break;
				case "UInt16[]":		{ ushort[] vTemp = (ushort[])obj; bs = new ByteStream(2 * vTemp.Length); foreach(ushort temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 2); } } break;
				
				case "Int16":			bs = new ByteStream(BitConverter.GetBytes((short)obj));																				break;
				case "Int16[]":			{ short[] vTemp = (short[])obj; bs = new ByteStream(2 * vTemp.Length); foreach(short temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 2); } }		break;
				
				case "UInt32":			bs = new ByteStream(BitConverter.GetBytes((uint)obj));																				break;
				case "UInt32[]":		{ uint[] vTemp = (uint[])obj; bs = new ByteStream(4 * vTemp.Length); foreach(uint temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 4); } }		break;
				
				case "Int32":			bs = new ByteStream(BitConverter.GetBytes((int)obj));																				break;
				case "Int32[]":			{ int[] vTemp = (int[])obj; bs = new ByteStream(4 * vTemp.Length); foreach(int temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 4); } }			break;
				
				case "UInt64":			bs = new ByteStream(BitConverter.GetBytes((ulong)obj));																			break;
				case "UInt64[]":		{ ulong[] vTemp = (ulong[])obj; bs = new ByteStream(8 * vTemp.Length); foreach(ulong temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 8); } } break;
				
				case "Int64":			bs = new ByteStream(BitConverter.GetBytes((long)obj));																				break;
				case "Int64[]":			{ long[] vTemp = (long[])obj; bs = new ByteStream(8 * vTemp.Length); foreach(long temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 8); } }		break;
				
				case "Single":			bs = new ByteStream(BitConverter.GetBytes((float)obj));																				break;
				case "Single[]":		{ float[] vTemp = (float[])obj; bs = new ByteStream(4 * vTemp.Length); foreach(float temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 4); } }		break;
				
				case "Double":			bs = new ByteStream(BitConverter.GetBytes((double)obj));																			break;
				case "Double[]":		{ double[] vTemp = (double[])obj; bs = new ByteStream(8 * vTemp.Length); foreach(double temp in vTemp){ bs.Write(BitConverter.GetBytes(temp), 8); } } break;
					
				// Here bs stays null and nothing is thrown, and the append below still runs with
				// that null.
				default:				UnityEngine.Debug.Log("Unknown primitive type where serialize!!!");																															break;
				}
			}
			catch(Exception ex)
			{
				UnityEngine.Debug.Log("Serialize Exception!!! ( " + ex.ToString() + " )");
			}
			
			buffer = buffer + bs;
		}
		
		/// <summary>
		/// Reads one value of obj's runtime type from buffer and returns it boxed. obj supplies
		/// only the type and, for arrays, the element count, so callers pass a template such as the
		/// current field value. Each Read takes the width Serialize wrote for that type, and
		/// successive Read calls step through the fields. Returns null for an unknown type or when
		/// anything throws, for example on a null obj.
		/// </summary>
		public object Deserialize( ref ByteStream buffer, object obj )
		{
			object ret = null;
			try {
				string sType = obj.GetType().Name;
				
				switch(sType)
				{
				case "Boolean":			ret = false;			ret = BitConverter.ToBoolean(buffer.Read(1), 0);																	break;
				case "Boolean[]":		{ bool[] vObj = (bool[])obj; ret = new bool[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((bool[])ret)[i] = BitConverter.ToBoolean(buffer.Read(1), 0); } }	break;
				
				case "Char":			ret = '\0';				ret = BitConverter.ToChar(buffer.Read(2), 0);																		break;
				case "Char[]":			{ char[] vObj = (char[])obj; ret = new char[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((char[])ret)[i] = BitConverter.ToChar(buffer.Read(2), 0); } }	break;
				
				case "Byte":			ret = (byte)0;			ret = buffer.Read(1)[0];																							break;
				// Byte[] takes all vObj.Length bytes in one Read and copies them; every other
				// array case makes one Read per element.
				case "Byte[]":			{ byte[] vObj = (byte[])obj; ret = new byte[vObj.Length]; Array.Copy(buffer.Read(vObj.Length), (byte[])ret, vObj.Length); }							break;
				
				case "UInt16":			ret = (ushort)0;		ret = BitConverter.ToUInt16(buffer.Read(2), 0);																		break;
				case "UInt16[]":		{ ushort[] vObj = (ushort[])obj; ret = new ushort[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((ushort[])ret)[i] = BitConverter.ToUInt16(buffer.Read(2), 0); } } break;
				
				case "Int16":			ret = (short)0;			ret = BitConverter.ToInt16(buffer.Read(2), 0);																		break;
				case "Int16[]":			{ short[] vObj = (short[])obj; ret = new short[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((short[])ret)[i] = BitConverter.ToInt16(buffer.Read(2), 0); } }	break;
				
				case "UInt32":			ret = (uint)0;			ret = BitConverter.ToUInt32(buffer.Read(4), 0);																		break;
				case "UInt32[]":		{ uint[] vObj = (uint[])obj; ret = new uint[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((uint[])ret)[i] = BitConverter.ToUInt32(buffer.Read(4), 0); } } break;
				
				case "Int32":			ret = (int)0;			ret = BitConverter.ToInt32(buffer.Read(4), 0);																		break;
				case "Int32[]":			{ int[] vObj = (int[])obj; ret = new int[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((int[])ret)[i] = BitConverter.ToInt32(buffer.Read(4), 0); } }			break;
				
				case "UInt64":			ret = (ulong)0;			ret = BitConverter.ToUInt64(buffer.Read(8), 0);																		break;
				case "UInt64[]":		{ ulong[] vObj = (ulong[])obj; ret = new ulong[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((ulong[])ret)[i] = BitConverter.ToUInt64(buffer.Read(8), 0); } }	break;
				
				case "Int64":			ret = (long)0;			ret = BitConverter.ToInt64(buffer.Read(8), 0);																		break;
				case "Int64[]":			{ long[] vObj = (long[])obj; ret = new long[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((long[])ret)[i] = BitConverter.ToInt64(buffer.Read(8), 0); } }			break;
				
				case "Single":			ret = (float)0;			ret = BitConverter.ToSingle(buffer.Read(4), 0);																		break;
				case "Single[]":		{ float[] vObj = (float[])obj; ret = new float[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((float[])ret)[i] = BitConverter.ToSingle(buffer.Read(4), 0); } }		break;
				
				case "Double":			ret = (double)0;		ret = BitConverter.ToDouble(buffer.Read(8), 0);																		break;
				case "Double[]":		{ double[] vObj = (double[])obj; ret = new double[vObj.Length]; for(int i = 0; i < vObj.Length; i++){ ((double[])ret)[i] = BitConverter.ToDouble(buffer.Read(8), 0); } } break;
				
				default:				UnityEngine.Debug.Log("Unknown primitive type where deserialize!!!");																															break;
				}
			}
			catch(Exception ex)
			{
				UnityEngine.Debug.Log("Deserialize Exception!!! ( " + ex.ToString() + " )");
				ret = null;
			}
			
			return ret;
		}
	}
	
	public class PacketHeader
	{
		ushort size;
		ushort cmd;
		
		public PacketHeader(){}
	}
	
	/// <summary>
	/// Header whose fields travel as body size (2 bytes), type (2 bytes) and encrypted flag (1 byte
	/// when read), in that order regardless of the declaration order here.
	/// </summary>
	public class PacketBase : SerializedObject
	{
		public	ushort	m_body_size;
		public	byte	m_encrypted;
		public	ushort	m_type;
		
		public PacketBase(){}
		
		/// <summary>
		/// Works on the caller's ByteStream so that any body reading that follows uses the same
		/// stream.
		/// </summary>
		public void Deserialize( ref ByteStream buff )	{
			// Each cast unboxes the returned object, so it needs the matching boxed type; a null
			// returned from a failed read makes the cast throw.
			this.m_body_size = (ushort)Deserialize( ref buff, m_body_size );
			this.m_type 	 = (ushort)Deserialize( ref buff, m_type );															
			this.m_encrypted = (byte)Deserialize( ref buff, m_encrypted );	
		}
		
		/// <summary>
		/// Performs the same reads on a new ByteStream over data, starting at the array's start,
		/// and keeps no stream for the caller to continue with. With the little-endian bytes 2C 01
		/// 05 00 01 it sets m_body_size to 300, m_type to 5 and m_encrypted to 1.
		/// </summary>
		public void Deserialize( byte[] data ) {
			ByteStream buff = new ByteStream( data ); 
			
			this.m_body_size = (ushort)Deserialize( ref buff, m_body_size );
			this.m_type 	 = (ushort)Deserialize( ref buff, m_type );												
			this.m_encrypted = (byte)Deserialize( ref buff, m_encrypted );	
		}
		
		/// <summary>
		/// Appends in the order Deserialize reads; each call replaces buff with the longer stream.
		/// </summary>
		public void Serialize( ref ByteStream buff ) {
			Serialize( ref buff, m_body_size );
			Serialize( ref buff, m_type );												
			Serialize( ref buff, m_encrypted );
		}
	}
}
