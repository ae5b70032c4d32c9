using System.Buffers.Binary;
using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network
{
    /// <summary>
    /// An outgoing message. It is framed by a four-byte big-endian count of the bytes that follow,
    /// then the command id byte and the fields. Position includes the frame header.
    /// </summary>
    public class RequestBuffer : ByteBuffer, INetworkData
    {
        internal const int HEADER_LENGTH = 4;

        public RequestBuffer(sbyte command, int capacity) : base(HEADER_LENGTH + 1 + capacity)
        {
            // Room for the frame header, filled in by Set.
            Write(0);
            Write(command);
        }

        /// <summary>
        /// Fills in the frame header, so the same request can be sent again after more writes.
        /// </summary>
        public void Set(SocketAsyncEventArgs args)
        {
            BinaryPrimitives.WriteInt32BigEndian(Data, Position - HEADER_LENGTH);
            args.SetBuffer(Data, 0, Position);
        }

        /// <summary>
        /// Reads the count of message bytes from a received frame header.
        /// </summary>
        internal static int GetLength(byte[] header)
        {
            return BinaryPrimitives.ReadInt32BigEndian(header);
        }
    }
}
