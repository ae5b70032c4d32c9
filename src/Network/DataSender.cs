using System;
using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network
{
    /// <summary>
    /// Writes whole framed messages to a socket, one at a time.
    /// </summary>
    public class DataSender
    {
        private readonly Socket _socket;
        private readonly object _lock = new object();
        private bool _closed;

        public DataSender(Socket socket)
        {
            _socket = socket;
        }

        /// <summary>
        /// Data sent after Disconnect, or to a socket that failed, is dropped.
        /// </summary>
        public void Send(INetworkData data)
        {
            lock (_lock)
            {
                if (_closed)
                    return;
                SocketAsyncEventArgs args = new SocketAsyncEventArgs();
                data.Set(args);
                try
                {
                    _socket.Send(args.Buffer, args.Offset, args.Count, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    _closed = true;
                    Log.E(this, "Send", ex);
                }
            }
        }

        public void Disconnect(string reason)
        {
            lock (_lock)
            {
                _closed = true;
                try
                {
                    _socket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                    // The socket may already be closed by the receiver.
                }
                _socket.Close();
            }
        }
    }
}
