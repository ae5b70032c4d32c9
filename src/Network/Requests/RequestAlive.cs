namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Keep-alive ping; the reply lets the client measure its ping. It carries no fields.
    /// </summary>
    public static class RequestAlive
    {
        public static INetworkData Create()
        {
            return new RequestBuffer((sbyte)-1, 0);
        }
    }
}
