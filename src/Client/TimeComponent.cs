namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// A countdown measured in the state's world time, so it only runs while connected.
    /// </summary>
    public class TimeComponent
    {
        readonly IGameState _state;
        long _endTimeMS;

        public bool IsFinished { get { return _state.WorldTimeMS >= _endTimeMS; } }
        public float RemainingSeconds { get { return IsFinished ? 0.0f : (_endTimeMS - _state.WorldTimeMS) / 1000.0f; } }
        public string RemainingSecondsString { get { return RemainingSeconds.ToString("0"); } }

        public TimeComponent(IGameState state)
        {
            _state = state;
        }

        public void Set(int ms)
        {
            _endTimeMS = _state.WorldTimeMS + ms;
        }
    }
}
