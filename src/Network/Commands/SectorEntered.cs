using System.Collections.Generic;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// The player arrived in a sector: its place, then every entity in it.
    /// </summary>
    public class SectorEntered : Command
    {
        private readonly bool _rift;
        private readonly sbyte _x;
        private readonly sbyte _y;
        private readonly IByteBuffer _input;

        protected internal SectorEntered(IByteBuffer input)
        {
            _rift = input.GetBool();
            _x = input.Get();
            _y = input.Get();
            // The entities are read on the game thread, because reading them changes the state.
            _input = input;
        }
        public override void Execute(GameState state)
        {
            int count = _input.Get();
            var entities = new List<Entity>(count);
            for (int i = 0; i < count; i++)
                entities.Add(Entity.Execute(state, _input));
            state.OnMove(state.Map.Get(_rift, _x, _y), entities);
        }
    }
}
