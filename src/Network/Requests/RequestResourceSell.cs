using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Sells one resource to the local starport. Fields: sbyte resource type, sbyte amount.
    /// </summary>
    public static class RequestResourceSell
    {
        public static INetworkData Create(ResourceType resource, sbyte amount)
        {
            INetworkData req = new RequestBuffer((sbyte)-36, 2);
            req.Write((sbyte)resource);
            req.Write(amount);
            return req;
        }
    }
}
