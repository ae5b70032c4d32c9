using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Repairs another ship or structure with metals. Fields: int target id.
    /// </summary>
    public static class RequestRepairTarget
    {
        public static INetworkData Create(PlayerCombatEntity target)
        {
            INetworkData req = new RequestBuffer((sbyte)-34, 4);
            req.Write(target.ID);
            return req;
        }
    }
}
