namespace TheInfiniteBlack.Library.Client.Events
{
    public class ShowUrlEventArgs : GameEventArgs
    {
        readonly string _url;
        readonly bool _external;

        public string Url { get { return _url; } }
        /// <summary>True to open the page outside the game, false to show it inside.</summary>
        public bool External { get { return _external; } }

        public ShowUrlEventArgs(IGameState state, string url, bool external)
            : base(state)
        {
            _url = url;
            _external = external;
        }
    }
}
