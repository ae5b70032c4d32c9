using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Asks for every auction of one item type and rarity. Fields: sbyte item type, sbyte rarity.
    /// </summary>
    public static class RequestAuctionPage
    {
        public static INetworkData Create(ItemType type, ItemRarity rarity)
        {
            INetworkData req = new RequestBuffer((sbyte)-6, 2);
            req.Write((sbyte)type);
            req.Write((sbyte)rarity);
            return req;
        }
    }
}
