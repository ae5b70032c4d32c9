using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Bids on an auction. Fields: int auction id, int bid amount (the auction's NextBid).
    /// </summary>
    public static class RequestAuctionBid
    {
        public static INetworkData Create(ClientAuction auction)
        {
            INetworkData req = new RequestBuffer((sbyte)-3, 8);
            req.Write(auction.ID);
            req.Write(auction.NextBid);
            return req;
        }
    }
}
