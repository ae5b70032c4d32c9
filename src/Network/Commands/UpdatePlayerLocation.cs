/*
 * Reads a player's sector position, or the fact that it is hidden, and sets the player's Location
 * to the matching map sector or to null.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerLocation : Command
    {
        private readonly int _id;        
        private readonly sbyte _x;
        private readonly sbyte _y;
        private readonly bool _rift;
        private readonly bool _hidden;
        protected internal UpdatePlayerLocation(IByteBuffer input)
        {
            _id = input.GetInt();
            _x = input.Get();
            // A negative x is a marker meaning no y or rift bytes follow and the location is
            // hidden. In that case y is set to −128 and Execute never uses it.
            if(_x >= 0)
            {
                _y = input.Get();
                // Any non-zero byte counts as being in the rift.
                _rift = input.Get() != 0;
                _hidden = false;
            }
            else
            {
                _y = -128;
                _rift = false;
                _hidden = true;
            }
        }
        public override void Execute(GameState state)
        {
            state.Players.Get(_id).Location = _hidden ? null : state.Map.Get(_rift, _x, _y);
        }
    }
}
