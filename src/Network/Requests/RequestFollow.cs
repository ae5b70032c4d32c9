using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Starts following an entity, or stops following. Fields: int target id, -1 for none.
    /// </summary>
    public static class RequestFollow
    {
        public static INetworkData Create(CombatEntity target)
        {
            INetworkData req = new RequestBuffer((sbyte)-14, 4);
            // A null target stops following; -1 is never a real entity id.
            req.Write(target == null ? -1 : target.ID);
            return req;
        }
    }
}
