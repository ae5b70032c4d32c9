using System;

namespace TheInfiniteBlack.Library.Client.Events
{
    /// <summary>
    /// Base of everything passed to IUserInterface.Show; keeps the state that raised it.
    /// </summary>
    public abstract class GameEventArgs : EventArgs
    {
        readonly IGameState _state;

        public IGameState State { get { return _state; } }

        protected GameEventArgs(IGameState state)
        {
            _state = state;
        }
    }
}
