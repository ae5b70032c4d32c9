using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Moves an item from the local garrison to the ship inventory. Fields: the item as
    /// EquipmentItem.Write writes it.
    /// </summary>
    public static class RequestItemRemoveFromGarrison
    {
        public static INetworkData Create(EquipmentItem item)
        {
            INetworkData req = new RequestBuffer((sbyte)-24, 32);
            item.Write(req);
            return req;
        }
    }
}
