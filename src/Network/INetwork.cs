using System.Net.Sockets;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Network.Commands;

namespace TheInfiniteBlack.Library.Network
{
    /// <summary>
    /// The connection a GameState talks through.
    /// </summary>
    public interface INetwork
    {
        bool Connected { get; }

        /// <summary>
        /// Set by the server's handshake; the login is encrypted with it.
        /// </summary>
        byte[] IV { get; set; }

        void Connect(Socket socket);

        void Disconnect(string reason);

        Command GetNextCommand();

        void Send(INetworkData data);

        void TryDoAlive(IGameState state);

        void GotAlive(IGameState state);
    }
}
