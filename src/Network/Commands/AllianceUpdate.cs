/*
 * Reads one alliance's news from the wire and applies it to the client's record for that alliance
 * id, resolving the leader by corporation id and the planet's sector through the map.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// Alliance news: leading corporation, planet class and planet location (a negative x means
    /// no planet).
    /// </summary>
    public class AllianceUpdate : Command
    {
        private readonly short _id;
        private readonly short _leaderId;
        private readonly PlanetClass _planet;
        private readonly sbyte _x;
        private readonly sbyte _y;
        private readonly bool _rift;

        protected internal AllianceUpdate(IByteBuffer input)
        {
            _id = input.GetShort();
            _leaderId = input.GetShort();
            _planet = (PlanetClass)input.Get();
            _x = input.Get();
            // The y byte and rift flag are on the wire only when x is non-negative; otherwise
            // nothing more is read and both keep their defaults.
            if (_x >= 0)
            {
                _y = input.Get();
                _rift = input.GetBool();
            }
        }
        public override void Execute(GameState state)
        {
            var alliance = state.Alliances.Get(_id);
            alliance.Leader = state.Corporations.Get(_leaderId);
            alliance.Planet = _planet;
            alliance.SetLocation(_x >= 0 ? state.Map.Get(_rift, _x, _y) : null);
        }
    }
}
