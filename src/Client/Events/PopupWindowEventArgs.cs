namespace TheInfiniteBlack.Library.Client.Events
{
    public class PopupWindowEventArgs : GameEventArgs
    {
        readonly string _text;
        readonly bool _canClose;

        public string Text { get { return _text; } }
        /// <summary>False for progress popups that stay until the next popup replaces them.</summary>
        public bool CanClose { get { return _canClose; } }

        public PopupWindowEventArgs(IGameState state, string text, bool canClose)
            : base(state)
        {
            _text = text;
            _canClose = canClose;
        }
    }
}
