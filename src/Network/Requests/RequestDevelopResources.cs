using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Develops an entity with all of one resource held aboard. Fields: int entity id, sbyte
    /// resource type.
    /// </summary>
    public static class RequestDevelopResources
    {
        public static INetworkData Create(int targetId, ResourceType resource)
        {
            INetworkData req = new RequestBuffer((sbyte)-12, 5);
            req.Write(targetId);
            req.Write((sbyte)resource);
            return req;
        }
    }
}
