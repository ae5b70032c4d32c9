/*
 * Event data for one chat line, with its text, both parties and its ChatType channel; the fields
 * are set once in the constructor and read through getters only.
 */
namespace TheInfiniteBlack.Library.Client.Events
{
    public class ChatEventArgs : GameEventArgs
    {
        readonly string _text;
        readonly string _sender;
        readonly string _recipient;
        readonly ChatType _type;

        public string Text { get { return _text; } }
        /// <summary>Empty for local alerts and events.</summary>
        public string Sender { get { return _sender; } }
        /// <summary>Empty unless the message was addressed to someone.</summary>
        public string Recipient { get { return _recipient; } }
        public ChatType Type { get { return _type; } }

        /// <summary>
        /// Arguments map one to one onto the properties, in the order text, sender, recipient,
        /// type.
        /// </summary>
        public ChatEventArgs(IGameState state, string text, string sender, string recipient, ChatType type)
            : base(state)
        {
            _text = text;
            _sender = sender;
            _recipient = recipient;
            _type = type;
        }
    }
}
