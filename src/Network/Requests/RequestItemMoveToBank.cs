using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Moves an item from the ship inventory to the bank. Fields: the item as EquipmentItem.Write
    /// writes it.
    /// </summary>
    public static class RequestItemMoveToBank
    {
        public static INetworkData Create(EquipmentItem item)
        {
            INetworkData req = new RequestBuffer((sbyte)-21, 32);
            item.Write(req);
            return req;
        }
    }
}
