namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Holds the state for casino games; nothing in the library plays them yet.
    /// </summary>
    public class CasinoManager
    {
        readonly IGameState _state;

        public CasinoManager(IGameState state)
        {
            _state = state;
        }
    }
}
