using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Starts attacking an entity, or stops attacking. Fields: int target id, -1 for none.
    /// </summary>
    public static class RequestAttack
    {
        public static INetworkData Create(CombatEntity target)
        {
            INetworkData req = new RequestBuffer((sbyte)-2, 4);
            // A null target stops the attack; -1 is never a real entity id.
            req.Write(target == null ? -1 : target.ID);
            return req;
        }
    }
}
