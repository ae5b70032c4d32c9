namespace TheInfiniteBlack.Library
{
    /// <summary>
    /// Reads and writes the fields of one network message in order. Position counts the bytes
    /// read or written so far.
    /// </summary>
    public interface IByteBuffer
    {
        int Position { get; }

        sbyte Get();

        /// <summary>
        /// Any positive byte is true, so the 0x7f / -128 pair that items write reads back too.
        /// </summary>
        bool GetBool();

        short GetShort();

        int GetInt();

        float GetFloat();

        string GetString();

        void Write(bool value);

        void Write(sbyte value);

        void Write(short value);

        void Write(int value);

        void Write(float value);

        void Write(string value);

        void Write(byte[] value);
    }
}
