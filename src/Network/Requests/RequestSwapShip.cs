using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Changes to another unlocked ship class. Fields: sbyte ship class.
    /// </summary>
    public static class RequestSwapShip
    {
        public static INetworkData Create(ShipClass ship)
        {
            INetworkData req = new RequestBuffer((sbyte)-40, 1);
            req.Write((sbyte)ship);
            return req;
        }
    }
}
