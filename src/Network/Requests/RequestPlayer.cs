namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Asks for a player's record (name, hardcore flag, ship skin). Fields: int player id.
    /// </summary>
    public static class RequestPlayer
    {
        public static INetworkData Create(int playerId)
        {
            INetworkData req = new RequestBuffer((sbyte)-30, 4);
            req.Write(playerId);
            return req;
        }
    }
}
