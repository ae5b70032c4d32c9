using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// A chat line from the server; the sender of a private message becomes a reply target.
    /// </summary>
    public class Chat : Command
    {
        private readonly ChatType _type;
        private readonly string _text;
        private readonly string _sender;
        private readonly string _recipient;

        protected internal Chat(IByteBuffer input)
        {
            _type = (ChatType)input.Get();
            _text = input.GetString();
            _sender = input.GetString();
            _recipient = input.GetString();
        }
        public override void Execute(GameState state)
        {
            if (_type == ChatType.PRIVATE)
                state.AddReply(_sender);
            state.UI.Show(new ChatEventArgs(state, _text, _sender, _recipient, _type));
        }
    }
}
