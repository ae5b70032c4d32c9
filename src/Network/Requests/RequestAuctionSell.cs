using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Posts an item for auction. Fields: the item as EquipmentItem.Write writes it, int minimum
    /// bid, int buyout (0 for no buyout).
    /// </summary>
    public static class RequestAuctionSell
    {
        public static INetworkData Create(EquipmentItem item, int bid, int buyout)
        {
            INetworkData req = new RequestBuffer((sbyte)-7, 32);
            item.Write(req);
            req.Write(bid);
            req.Write(buyout);
            return req;
        }
    }
}
