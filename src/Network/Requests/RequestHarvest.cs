using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Harvests an asteroid. Fields: int asteroid id.
    /// </summary>
    public static class RequestHarvest
    {
        public static INetworkData Create(Asteroid target)
        {
            INetworkData req = new RequestBuffer((sbyte)-15, 4);
            req.Write(target.ID);
            return req;
        }
    }
}
