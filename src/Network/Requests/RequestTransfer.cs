using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Gives resources to another ship. Fields: sbyte organics, gas, metals, radioactives, dark
    /// matter, then int target ship id.
    /// </summary>
    public static class RequestTransfer
    {
        public static INetworkData Create(sbyte organics, sbyte gas, sbyte metals, sbyte radioactives, sbyte darkMatter, Ship target)
        {
            INetworkData req = new RequestBuffer((sbyte)-41, 9);
            req.Write(organics);
            req.Write(gas);
            req.Write(metals);
            req.Write(radioactives);
            req.Write(darkMatter);
            req.Write(target.ID);
            return req;
        }
    }
}
