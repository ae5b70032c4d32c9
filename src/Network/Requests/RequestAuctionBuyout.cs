using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Buys an auction out at its buyout price. Fields: int auction id, bool paid with BlackDollars
    /// (false for credits).
    /// </summary>
    public static class RequestAuctionBuyout
    {
        public static INetworkData Create(ClientAuction auction, bool blackDollars)
        {
            INetworkData req = new RequestBuffer((sbyte)-4, 5);
            req.Write(auction.ID);
            req.Write(blackDollars);
            return req;
        }
    }
}
