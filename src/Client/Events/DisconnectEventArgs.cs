/*
 * Event data carrying the text that explains a disconnect, set once and read through Reason.
 */
namespace TheInfiniteBlack.Library.Client.Events
{
    public class DisconnectEventArgs : GameEventArgs
    {
        readonly string _reason;

        public string Reason { get { return _reason; } }

        public DisconnectEventArgs(IGameState state, string reason)
            : base(state)
        {
            _reason = reason;
        }
    }
}
