using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Equips an item from the ship inventory. Fields: the item as EquipmentItem.Write writes it.
    /// </summary>
    public static class RequestItemEquip
    {
        public static INetworkData Create(EquipmentItem item)
        {
            INetworkData req = new RequestBuffer((sbyte)-19, 32);
            item.Write(req);
            return req;
        }
    }
}
