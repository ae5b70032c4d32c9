using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Jettisons an item from the ship inventory. Fields: the item as EquipmentItem.Write writes
    /// it.
    /// </summary>
    public static class RequestItemJettison
    {
        public static INetworkData Create(EquipmentItem item)
        {
            INetworkData req = new RequestBuffer((sbyte)-20, 32);
            item.Write(req);
            return req;
        }
    }
}
