using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Loots a cargo drop. Fields: int cargo entity id.
    /// </summary>
    public static class RequestLoot
    {
        public static INetworkData Create(CargoEntity target)
        {
            INetworkData req = new RequestBuffer((sbyte)-28, 4);
            req.Write(target.ID);
            return req;
        }
    }
}
