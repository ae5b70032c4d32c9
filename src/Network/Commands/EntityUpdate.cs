using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// New data for one entity, such as its hull.
    /// </summary>
    public class EntityUpdate : Command
    {
        private readonly IByteBuffer _input;

        protected internal EntityUpdate(IByteBuffer input)
        {
            _input = input;
        }
        public override void Execute(GameState state)
        {
            Entity.Execute(state, _input);
        }
    }
}
