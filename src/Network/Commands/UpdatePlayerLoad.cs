/*
 * Handles the login payload. It reads the player's own player id and ship id, makes sure a Ship
 * entity with that id exists, and passes both to state.OnLogin.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerLoad : Command
    {
        private readonly int _myPlayerId;
        private readonly int _myShipId;        

        protected internal UpdatePlayerLoad(IByteBuffer input)
        {
            _myPlayerId = input.GetInt();
            _myShipId = input.GetInt();
        }
        public override void Execute(GameState state)
        {
            var player = state.Players.Get(_myPlayerId);
            var myShip = state.Entities.Get<Ship>(_myShipId);
            // The ship may not be known yet when this command arrives. Creating and registering it
            // here means OnLogin never receives a null ship.
            if (myShip == null)
            {
                myShip = new Ship(state, _myShipId);
                state.Entities.Add(myShip);
            }
            state.OnLogin(player, myShip);
        }
    }
}
