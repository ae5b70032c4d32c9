using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Buys one resource from the local starport. Fields: sbyte resource type, sbyte amount.
    /// </summary>
    public static class RequestResourceBuy
    {
        public static INetworkData Create(ResourceType resource, sbyte amount)
        {
            INetworkData req = new RequestBuffer((sbyte)-35, 2);
            req.Write((sbyte)resource);
            req.Write(amount);
            return req;
        }
    }
}
