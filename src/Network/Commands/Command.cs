using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// A message from the server, read from the wire when it arrives and run later on the game
    /// thread by GameState.OnUpdate.
    /// </summary>
    public abstract class Command
    {
        public abstract void Execute(GameState state);

        /// <summary>
        /// Reads the command id byte and the command's fields; an unknown id gives null.
        /// </summary>
        public static Command Create(IByteBuffer input)
        {
            switch (input.Get())
            {
                case 1: return new UpdatePlayerLoad(input);
                case 2: return new UpdatePlayer(input);
                case 3: return new UpdatePlayerStatus(input);
                case 4: return new UpdatePlayerLocation(input);
                case 5: return new UpdatePlayerStats(input);
                case 6: return new UpdatePlayerCredits(input);
                case 7: return new UpdatePlayerBank(input);
                case 8: return new UpdatePlayerBuyables(input);
                case 9: return new UpdatePlayerCooldowns(input);
                case 10: return new UpdatePlayerShips(input);
                case 11: return new UpdateSector(input);
                case 12: return new UpdateEntityInventory(input);
                case 13: return new Handshake(input);
                case 14: return new LoginFailed(input);
                case 15: return new Alive();
                case 16: return new SectorEntered(input);
                case 17: return new EntityArrive(input);
                case 18: return new EntityExit(input);
                case 19: return new EntityUpdate(input);
                case 20: return new EntityCombat(input);
                case 21: return new Chat(input);
                case 22: return new CorporationUpdate(input);
                case 23: return new AllianceUpdate(input);
                case 24: return new AuctionUpdate(input);
                default: return null;
            }
        }
    }
}
