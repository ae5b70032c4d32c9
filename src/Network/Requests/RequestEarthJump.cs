namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Paid jump to Earth, or to the corporation's garrison. Fields: bool corp jump.
    /// </summary>
    public static class RequestEarthJump
    {
        public static INetworkData Create(bool corpJump)
        {
            INetworkData req = new RequestBuffer((sbyte)-13, 1);
            req.Write(corpJump);
            return req;
        }
    }
}
