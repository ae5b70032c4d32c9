/*
 * Reads the departing entity's id, exit type and direction, then removes that entity from the
 * local sector, passing along how and where it left.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// An entity left the player's sector, how and in which direction.
    /// </summary>
    public class EntityExit : Command
    {
        private readonly int _id;
        private readonly EntityExitType _type;
        private readonly Direction _direction;

        protected internal EntityExit(IByteBuffer input)
        {
            _id = input.GetInt();
            _type = (EntityExitType)input.Get();
            _direction = (Direction)input.Get();
        }
        public override void Execute(GameState state)
        {
            // The lookup asks for the base Entity type, so any kind of entity can be removed.
            state.Local.Remove(state.Entities.Get<Entity>(_id), _type, _direction);
        }
    }
}
