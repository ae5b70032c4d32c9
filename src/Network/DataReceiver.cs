using System;
using System.Net.Sockets;
using System.Threading;

namespace TheInfiniteBlack.Library.Network
{
    /// <summary>
    /// Reads framed messages from a socket on a background thread and hands each one to OnData.
    /// Connected turns false when the peer closes the socket or a message cannot be handled.
    /// </summary>
    public abstract class DataReceiver
    {
        private Socket _socket;
        private volatile bool _connected;

        public bool Connected { get { return _connected; } }

        public virtual void Connect(Socket socket)
        {
            _socket = socket;
            _connected = true;
            Thread thread = new Thread(() => Receive(socket));
            thread.IsBackground = true;
            thread.Start();
        }

        public virtual void Disconnect(string reason)
        {
            _connected = false;
            Socket socket = _socket;
            _socket = null;
            if (socket != null)
                socket.Close();
        }

        protected abstract void OnData(sbyte[] data);

        private void Receive(Socket socket)
        {
            byte[] header = new byte[RequestBuffer.HEADER_LENGTH];
            try
            {
                while (_socket == socket && Read(socket, header))
                {
                    int length = RequestBuffer.GetLength(header);
                    if (length < 0)
                        break;
                    byte[] bytes = new byte[length];
                    if (!Read(socket, bytes))
                        break;
                    sbyte[] data = new sbyte[length];
                    Buffer.BlockCopy(bytes, 0, data, 0, length);
                    OnData(data);
                }
            }
            catch (SocketException)
            {
                // The peer reset or the socket was closed: the connection is over.
            }
            catch (Exception ex)
            {
                if (_socket == socket)
                    Log.E(this, "Receive", ex);
            }
            // A stale thread of an earlier socket leaves the state of a newer connection alone.
            if (_socket == socket)
                _connected = false;
        }

        /// <summary>
        /// Fills the whole buffer; false when the peer closed the socket first.
        /// </summary>
        private static bool Read(Socket socket, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int count = socket.Receive(buffer, offset, buffer.Length - offset, SocketFlags.None);
                if (count <= 0)
                    return false;
                offset += count;
            }
            return true;
        }
    }
}
