namespace TheInfiniteBlack.Library.Client.Events
{
    public class MovementStatusChangedEventArgs : GameEventArgs
    {
        readonly bool _moving;

        /// <summary>True when the course resumed, false when it paused.</summary>
        public bool Moving { get { return _moving; } }

        public MovementStatusChangedEventArgs(IGameState state, bool moving)
            : base(state)
        {
            _moving = moving;
        }
    }
}
