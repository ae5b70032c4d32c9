using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Buys a ship class. Fields: sbyte ship class, bool paid with BlackDollars (false for
    /// credits).
    /// </summary>
    public static class RequestBuyShip
    {
        public static INetworkData Create(ShipClass ship, bool blackDollars)
        {
            INetworkData req = new RequestBuffer((sbyte)-8, 2);
            req.Write((sbyte)ship);
            req.Write(blackDollars);
            return req;
        }
    }
}
