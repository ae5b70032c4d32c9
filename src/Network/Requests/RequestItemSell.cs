using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Sells an item to a starport. Fields: the item as EquipmentItem.Write writes it, int starport
    /// id, -1 for none.
    /// </summary>
    public static class RequestItemSell
    {
        public static INetworkData Create(EquipmentItem item, StarPort starport)
        {
            INetworkData req = new RequestBuffer((sbyte)-25, 32);
            item.Write(req);
            // The caller does not check the starport; -1 lets the server refuse the sale.
            req.Write(starport == null ? -1 : starport.ID);
            return req;
        }
    }
}
