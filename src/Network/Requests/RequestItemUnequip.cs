using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Unequips an item into the ship inventory. Fields: the item as EquipmentItem.Write writes it.
    /// </summary>
    public static class RequestItemUnequip
    {
        public static INetworkData Create(EquipmentItem item)
        {
            INetworkData req = new RequestBuffer((sbyte)-26, 32);
            item.Write(req);
            return req;
        }
    }
}
