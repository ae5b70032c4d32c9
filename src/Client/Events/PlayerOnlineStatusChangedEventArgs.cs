/*
 * Event data for a change in a player's online status: the ClientPlayer and a flag that is true
 * for online and false for offline.
 */
namespace TheInfiniteBlack.Library.Client.Events
{
    public class PlayerOnlineStatusChangedEventArgs : GameEventArgs
    {
        readonly ClientPlayer _player;
        readonly bool _online;

        public ClientPlayer Player { get { return _player; } }
        public bool Online { get { return _online; } }

        public PlayerOnlineStatusChangedEventArgs(IGameState state, ClientPlayer player, bool online)
            : base(state)
        {
            _player = player;
            _online = online;
        }
    }
}
