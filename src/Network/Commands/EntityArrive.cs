/*
 * Keeps the buffer and parses the entity only when the command runs, so Entity.Execute changes
 * game state at that point; the result joins the local sector.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// An entity came into the player's sector.
    /// </summary>
    public class EntityArrive : Command
    {
        private readonly IByteBuffer _input;

        protected internal EntityArrive(IByteBuffer input)
        {
            _input = input;
        }
        public override void Execute(GameState state)
        {
            state.Local.Add(Entity.Execute(state, _input));
        }
    }
}
