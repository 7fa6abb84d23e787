/*
 * Wraps CircularBuffer with constructors that size the buffer from a capacity or copy an existing
 * byte array into it. A + operator concatenates two streams.
 */
using UnityEngine;

namespace FenvoBex
{
	public class ByteStream : CircularBuffer
	{
		public ByteStream()
			: base()
		{
			Reset();
		}

		public ByteStream(int capacity)
			: base()
		{
			_capacity = capacity;
			Reset();

			_data = new byte[_capacity];
		}

		public ByteStream(byte[] bytes)
			: base()
		{
			_capacity = bytes.Length;
			Reset();

			_data = new byte[_capacity];
			Write(bytes, bytes.Length);
		}

		public ByteStream(byte[] bytes, int length)
			: base()
		{
			_capacity = length;
			Reset();

			_data = new byte[_capacity];
			Write(bytes, length);
		}

		static public ByteStream operator +(ByteStream op1, ByteStream op2)
		{
			// Example: capacities 10 and 6 give a 16-byte stream holding op1.Data followed by
			// op2.Data.
			ByteStream op3 = new ByteStream(op1.Capacity + op2.Capacity);
			op3.Write(op1.Data, op1.Capacity);
			op3.Write(op2.Data, op2.Capacity);

			return op3;
		}
	}
}
