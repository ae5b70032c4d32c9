using System;
using System.Buffers.Binary;
using System.Text;

namespace TheInfiniteBlack.Library.Network
{
    /// <summary>
    /// The byte layout of every message: numbers are big-endian, a bool is one byte (any positive
    /// byte reads as true) and a string is a short byte count followed by UTF-8 bytes. A received
    /// message starts with its command id byte.
    /// </summary>
    public class ByteBuffer : IByteBuffer
    {
        private byte[] _data;
        private int _position;
        private int _length;

        public ByteBuffer(sbyte[] data)
        {
            _data = new byte[data.Length];
            Buffer.BlockCopy(data, 0, _data, 0, data.Length);
            _length = data.Length;
        }

        protected ByteBuffer(int capacity)
        {
            _data = new byte[capacity];
        }

        public int Position { get { return _position; } }

        protected byte[] Data { get { return _data; } }

        public sbyte Get()
        {
            return (sbyte)Take(1)[_position - 1];
        }

        public bool GetBool()
        {
            return Get() > 0;
        }

        public short GetShort()
        {
            return BinaryPrimitives.ReadInt16BigEndian(Take(2).AsSpan(_position - 2));
        }

        public int GetInt()
        {
            return BinaryPrimitives.ReadInt32BigEndian(Take(4).AsSpan(_position - 4));
        }

        public float GetFloat()
        {
            return BinaryPrimitives.ReadSingleBigEndian(Take(4).AsSpan(_position - 4));
        }

        public string GetString()
        {
            int count = GetShort();
            return Encoding.UTF8.GetString(Take(count), _position - count, count);
        }

        public void Write(bool value)
        {
            Write(value ? (sbyte)1 : (sbyte)0);
        }

        public void Write(sbyte value)
        {
            Grow(1)[_position - 1] = (byte)value;
        }

        public void Write(short value)
        {
            BinaryPrimitives.WriteInt16BigEndian(Grow(2).AsSpan(_position - 2), value);
        }

        public void Write(int value)
        {
            BinaryPrimitives.WriteInt32BigEndian(Grow(4).AsSpan(_position - 4), value);
        }

        public void Write(float value)
        {
            BinaryPrimitives.WriteSingleBigEndian(Grow(4).AsSpan(_position - 4), value);
        }

        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write((short)bytes.Length);
            Write(bytes);
        }

        public void Write(byte[] value)
        {
            Buffer.BlockCopy(value, 0, Grow(value.Length), _position - value.Length, value.Length);
        }

        /// <summary>
        /// Moves past count unread bytes; reading beyond the message throws.
        /// </summary>
        private byte[] Take(int count)
        {
            if (count < 0 || _position + count > _length)
                throw new IndexOutOfRangeException("Read past the end of the message");
            _position += count;
            return _data;
        }

        /// <summary>
        /// Makes room for count more bytes, doubling the array when the capacity is exceeded.
        /// </summary>
        private byte[] Grow(int count)
        {
            if (_position + count > _data.Length)
                Array.Resize(ref _data, Math.Max(_data.Length * 2, _position + count));
            _position += count;
            _length = Math.Max(_length, _position);
            return _data;
        }
    }
}
