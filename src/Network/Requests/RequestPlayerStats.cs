namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Asks for a player's statistics. Fields: int player id.
    /// </summary>
    public static class RequestPlayerStats
    {
        public static INetworkData Create(int playerId)
        {
            INetworkData req = new RequestBuffer((sbyte)-31, 4);
            req.Write(playerId);
            return req;
        }
    }
}
