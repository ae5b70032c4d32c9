using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Client.Events
{
    /// <summary>
    /// Asks the player to confirm; the host sends Accept (or Decline, when not null) through
    /// State.Net.Send according to the answer.
    /// </summary>
    public class AcceptDeclineWindowEventArgs : GameEventArgs
    {
        readonly string _title;
        readonly string _text;
        readonly INetworkData _accept;
        readonly INetworkData _decline;

        public string Title { get { return _title; } }
        public string Text { get { return _text; } }
        public INetworkData Accept { get { return _accept; } }
        public INetworkData Decline { get { return _decline; } }

        public AcceptDeclineWindowEventArgs(IGameState state, string title, string text, INetworkData accept, INetworkData decline)
            : base(state)
        {
            _title = title;
            _text = text;
            _accept = accept;
            _decline = decline;
        }
    }
}
