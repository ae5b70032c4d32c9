namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Paid full repair with BlackDollars. It carries no fields.
    /// </summary>
    public static class RequestRepairBlackDollar
    {
        public static INetworkData Create()
        {
            return new RequestBuffer((sbyte)-32, 0);
        }
    }
}
