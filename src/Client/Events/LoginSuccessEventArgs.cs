/*
 * Event data for a completed login, pairing a ClientPlayer with a Ship; both are stored as given
 * and read back through getters.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class LoginSuccessEventArgs : GameEventArgs
    {
        readonly ClientPlayer _player;
        readonly Ship _ship;

        public ClientPlayer Player { get { return _player; } }
        public Ship Ship { get { return _ship; } }

        public LoginSuccessEventArgs(IGameState state, ClientPlayer player, Ship ship)
            : base(state)
        {
            _player = player;
            _ship = ship;
        }
    }
}
