using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Applies an engineering upgrade to an item. Fields: the item as EquipmentItem.Write writes
    /// it, sbyte engineering type.
    /// </summary>
    public static class RequestItemEngineer
    {
        public static INetworkData Create(EquipmentItem item, EngineeringType type)
        {
            INetworkData req = new RequestBuffer((sbyte)-18, 32);
            item.Write(req);
            req.Write((sbyte)type);
            return req;
        }
    }
}
