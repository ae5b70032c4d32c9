using System;
using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network
{
    public static class SocketHelper
    {
        /// <summary>
        /// Opens a TCP connection, or returns null when it fails or takes longer than timeoutMs.
        /// </summary>
        public static Socket Connect(string host, int port, int timeoutMs)
        {
            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            try
            {
                if (socket.ConnectAsync(host, port).Wait(timeoutMs))
                {
                    socket.NoDelay = true;
                    return socket;
                }
            }
            catch (Exception ex)
            {
                Log.I(socket, "Connect", host + ":" + port + " failed: " + ex.GetBaseException().Message);
            }
            socket.Close();
            return null;
        }
    }
}
