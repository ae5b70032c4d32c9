namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Spends BlackDollars developing an entity. Fields: int entity id, int BlackDollars.
    /// </summary>
    public static class RequestDevelopBlackDollars
    {
        public static INetworkData Create(int targetId, int blackDollars)
        {
            INetworkData req = new RequestBuffer((sbyte)-11, 8);
            req.Write(targetId);
            req.Write(blackDollars);
            return req;
        }
    }
}
