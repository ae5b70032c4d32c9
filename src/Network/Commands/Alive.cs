using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// The reply to a keep-alive request; it carries no fields.
    /// </summary>
    public class Alive : Command
    {
        public override void Execute(GameState state)
        {
            state.Net.GotAlive(state);
        }
    }
}
