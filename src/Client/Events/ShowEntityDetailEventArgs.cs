/*
 * Event data naming one entity whose details are to be shown, stored as given.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class ShowEntityDetailEventArgs : GameEventArgs
    {
        readonly Entity _entity;

        public Entity Entity { get { return _entity; } }

        public ShowEntityDetailEventArgs(IGameState state, Entity entity)
            : base(state)
        {
            _entity = entity;
        }
    }
}
