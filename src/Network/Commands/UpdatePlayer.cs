/*
 * Reads a player's name, id, hardcore flag and ship skin, then writes them onto the matching
 * player in GameState.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayer : Command
    {
        private readonly string _name;        
        private readonly int _id;        
        private readonly bool _hardcore;
        private readonly sbyte _shipSkin;

        protected internal UpdatePlayer(IByteBuffer input)
        {
            _name = input.GetString();
            _id = input.GetInt();
            _hardcore = input.GetBool();
            _shipSkin = input.Get();
            // Seven more bytes follow and are read only to move past them. Without these reads,
            // the next command would start at the wrong position.
            input.Get(); input.Get();
            input.Get(); input.Get(); input.Get();
            input.Get(); input.Get();
        }
        public override void Execute(GameState state)
        {
            var player = state.Players.Get(_id);
            player.SetName(_name);
            player.Hardcore = _hardcore;
            player.ShipSkin = _shipSkin;
        }
    }
}
