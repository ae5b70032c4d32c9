using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// The server refused the login, e.g. a wrong password or a name already taken.
    /// </summary>
    public class LoginFailed : Command
    {
        private readonly string _reason;

        protected internal LoginFailed(IByteBuffer input)
        {
            _reason = input.GetString();
        }
        public override void Execute(GameState state)
        {
            state.OnLoginFailed(_reason);
        }
    }
}
