namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Sets the corporation's technology. Fields: the seventeen flags as Technology.Write writes
    /// them.
    /// </summary>
    public static class RequestSetTechnology
    {
        public static INetworkData Create(Technology tech)
        {
            INetworkData req = new RequestBuffer((sbyte)-39, 17);
            tech.Write(req);
            return req;
        }
    }
}
