namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Repairs at the local starport for credits. It carries no fields.
    /// </summary>
    public static class RequestRepairStarPort
    {
        public static INetworkData Create()
        {
            return new RequestBuffer((sbyte)-33, 0);
        }
    }
}
