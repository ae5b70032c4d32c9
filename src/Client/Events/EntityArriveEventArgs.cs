/*
 * Event data naming the entity that arrived; the entity is stored as passed, not copied.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class EntityArriveEventArgs : GameEventArgs
    {
        readonly Entity _entity;

        public Entity Entity { get { return _entity; } }

        public EntityArriveEventArgs(IGameState state, Entity entity)
            : base(state)
        {
            _entity = entity;
        }
    }
}
