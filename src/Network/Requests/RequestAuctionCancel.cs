using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Cancels one of the player's own auctions. Fields: int auction id.
    /// </summary>
    public static class RequestAuctionCancel
    {
        public static INetworkData Create(ClientAuction auction)
        {
            INetworkData req = new RequestBuffer((sbyte)-5, 4);
            req.Write(auction.ID);
            return req;
        }
    }
}
