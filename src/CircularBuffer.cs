using System;

/// <summary>
/// Fixed-size byte ring. Write appends at the tail and Read takes from the head, both wrapping
/// around the end of the array. ByteStream builds on it with writes that start at index 0, so for
/// a ByteStream Data holds the bytes in order. Writing more than the free space or reading more
/// than Size throws.
/// </summary>
public class CircularBuffer
{
	protected int _capacity;
	protected byte[] _data;
	private int _head;
	private int _size;

	public CircularBuffer()
	{
		_capacity = 0;
		_data = new byte[0];
		Reset();
	}

	public CircularBuffer(int capacity)
	{
		_capacity = capacity;
		_data = new byte[capacity];
		Reset();
	}

	public int Capacity { get { return _capacity; } }

	public byte[] Data { get { return _data; } }

	/// <summary>
	/// Bytes written and not yet read.
	/// </summary>
	public int Size { get { return _size; } }

	/// <summary>
	/// Empties the ring. It does not touch _data, because ByteStream calls it before allocating.
	/// </summary>
	public void Reset()
	{
		_head = 0;
		_size = 0;
	}

	public void Write(byte[] bytes, int length)
	{
		if (length > _capacity - _size)
			throw new InvalidOperationException("CircularBuffer overflow");

		int tail = (_head + _size) % Math.Max(_capacity, 1);
		int first = Math.Min(length, _capacity - tail);
		Array.Copy(bytes, 0, _data, tail, first);
		Array.Copy(bytes, first, _data, 0, length - first);
		_size += length;
	}

	public byte[] Read(int length)
	{
		byte[] bytes = new byte[length];
		Read(bytes, length);
		return bytes;
	}

	public void Read(byte[] bytes, int length)
	{
		ReadOnly(bytes, length);
		_head = (_head + length) % Math.Max(_capacity, 1);
		_size -= length;
	}

	/// <summary>
	/// Copies the next length bytes without consuming them.
	/// </summary>
	public void ReadOnly(byte[] bytes, int length)
	{
		if (length > _size)
			throw new InvalidOperationException("CircularBuffer underflow");

		int first = Math.Min(length, _capacity - _head);
		Array.Copy(_data, _head, bytes, 0, first);
		Array.Copy(_data, 0, bytes, first, length - first);
	}
}
