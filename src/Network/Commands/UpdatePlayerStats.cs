/*
 * Reads one player's record: kills, deaths, garrison kills and defends, and PvP rating as 16-bit
 * values, with a 32-bit id before them and a 32-bit bounty after. It writes them onto that player.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerStats : Command
    {
        private readonly int _id;        
        private readonly short _kills;
        private readonly short _deaths;
        private readonly short _garrisonKills;
        private readonly short _garrisonDefends;
        private readonly short _pvpRating;
        private readonly int _bounty;

        protected internal UpdatePlayerStats(IByteBuffer input)
        {
            // The widths matter: five shorts sit between the two ints. Changing any width would
            // shift every later read.
            _id = input.GetInt();
            _kills = input.GetShort();
            _deaths = input.GetShort();
            _garrisonKills = input.GetShort();
            _garrisonDefends = input.GetShort();
            _pvpRating = input.GetShort();
            _bounty = input.GetInt();
        }
        public override void Execute(GameState state)
        {
            var player = state.Players.Get(_id);
            player.Kills = _kills;
            player.Deaths = _deaths;
            player.GarrisonKills = _garrisonKills;
            player.GarrisonDefends = _garrisonDefends;
            player.PvpRating = _pvpRating;
            player.Bounty = _bounty;
        }
    }
}
