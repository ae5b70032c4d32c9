namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Sets the corporation's ship color. Fields: sbyte color.
    /// </summary>
    public static class RequestSetCorpShipColor
    {
        public static INetworkData Create(sbyte color)
        {
            INetworkData req = new RequestBuffer((sbyte)-38, 1);
            req.Write(color);
            return req;
        }
    }
}
