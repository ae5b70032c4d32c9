namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Jettisons resources. Fields: sbyte organics, gas, metals, radioactives, dark matter.
    /// </summary>
    public static class RequestJettison
    {
        public static INetworkData Create(sbyte organics, sbyte gas, sbyte metals, sbyte radioactives, sbyte darkMatter)
        {
            INetworkData req = new RequestBuffer((sbyte)-27, 5);
            req.Write(organics);
            req.Write(gas);
            req.Write(metals);
            req.Write(radioactives);
            req.Write(darkMatter);
            return req;
        }
    }
}
