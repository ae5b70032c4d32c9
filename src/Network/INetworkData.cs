/*
 * Adds to IByteBuffer a Set method that accepts the SocketAsyncEventArgs of an asynchronous socket
 * operation.
 */
using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network
{
    public interface INetworkData : IByteBuffer
    {
        void Set(SocketAsyncEventArgs args);
    }
}
