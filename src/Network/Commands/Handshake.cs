using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// The server's greeting: the 16-byte IV that the login is encrypted with. The login waits
    /// for it, so it is sent from here with the last key.
    /// </summary>
    public class Handshake : Command
    {
        private readonly byte[] _iv = new byte[16];

        protected internal Handshake(IByteBuffer input)
        {
            for (int i = 0; i < _iv.Length; i++)
                _iv[i] = (byte)input.Get();
        }
        public override void Execute(GameState state)
        {
            state.Net.IV = _iv;
            state.Connect(null);
        }
    }
}
