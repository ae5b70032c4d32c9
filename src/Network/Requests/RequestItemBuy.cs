using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Buys an item from a starport. Fields: the item as EquipmentItem.Write writes it, int
    /// starport id, bool paid with BlackDollars (false for credits).
    /// </summary>
    public static class RequestItemBuy
    {
        public static INetworkData Create(EquipmentItem item, StarPort starport, bool blackDollars)
        {
            INetworkData req = new RequestBuffer((sbyte)-17, 32);
            item.Write(req);
            req.Write(starport.ID);
            req.Write(blackDollars);
            return req;
        }
    }
}
