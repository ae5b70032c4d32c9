using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Moves an item from the bank to the ship inventory. Fields: the item as EquipmentItem.Write
    /// writes it.
    /// </summary>
    public static class RequestItemRemoveFromBank
    {
        public static INetworkData Create(EquipmentItem item)
        {
            INetworkData req = new RequestBuffer((sbyte)-23, 32);
            item.Write(req);
            return req;
        }
    }
}
