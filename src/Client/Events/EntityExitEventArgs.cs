/*
 * Event data for an entity leaving, with its EntityExitType and a Direction; all three values are
 * fixed at construction and read back through getters.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class EntityExitEventArgs : GameEventArgs
    {
        readonly Entity _entity;
        readonly EntityExitType _type;
        readonly Direction _direction;

        public Entity Entity { get { return _entity; } }
        public EntityExitType Type { get { return _type; } }
        public Direction Direction { get { return _direction; } }

        public EntityExitEventArgs(IGameState state, Entity entity, EntityExitType type, Direction direction)
            : base(state)
        {
            _entity = entity;
            _type = type;
            _direction = direction;
        }
    }
}
