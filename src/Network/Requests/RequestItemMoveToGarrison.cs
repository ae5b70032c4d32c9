using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Moves an item from the ship inventory to the local garrison. Fields: the item as
    /// EquipmentItem.Write writes it.
    /// </summary>
    public static class RequestItemMoveToGarrison
    {
        public static INetworkData Create(EquipmentItem item)
        {
            INetworkData req = new RequestBuffer((sbyte)-22, 32);
            item.Write(req);
            return req;
        }
    }
}
