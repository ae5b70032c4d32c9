using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// Corporation news: name, alliance, garrison rank, ship colour, garrison location (a negative
    /// x means no garrison) and technology.
    /// </summary>
    public class CorporationUpdate : Command
    {
        private readonly short _id;
        private readonly string _name;
        private readonly short _allianceId;
        private readonly sbyte _garrisonRank;
        private readonly sbyte _shipColor;
        private readonly sbyte _x;
        private readonly sbyte _y;
        private readonly bool _rift;
        private readonly Technology _tech;

        protected internal CorporationUpdate(IByteBuffer input)
        {
            _id = input.GetShort();
            _name = input.GetString();
            _allianceId = input.GetShort();
            _garrisonRank = input.Get();
            _shipColor = input.Get();
            _x = input.Get();
            if (_x >= 0)
            {
                _y = input.Get();
                _rift = input.GetBool();
            }
            _tech = new Technology(input);
        }
        public override void Execute(GameState state)
        {
            var corp = state.Corporations.Get(_id);
            corp.SetName(_name);
            // The alliance goes first, so the garrison's sector takes the current one.
            corp.Alliance = state.Alliances.Get(_allianceId);
            corp.GarrisonRank = _garrisonRank;
            corp.ShipColor = (byte)_shipColor;
            corp.SetLocation(_x >= 0 ? state.Map.Get(_rift, _x, _y) : null);
            corp.Tech.Set(_tech);
        }
    }
}
