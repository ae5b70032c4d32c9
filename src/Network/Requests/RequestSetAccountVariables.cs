namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Stores the account variables. Fields: sbyte ship skin, then seven sbyte values, the same
    /// seven bytes UpdatePlayer reads after the skin.
    /// </summary>
    public static class RequestSetAccountVariables
    {
        public static INetworkData Create(sbyte shipSkin, sbyte v1, sbyte v2, sbyte v3, sbyte v4, sbyte v5, sbyte v6, sbyte v7)
        {
            INetworkData req = new RequestBuffer((sbyte)-37, 8);
            req.Write(shipSkin);
            req.Write(v1);
            req.Write(v2);
            req.Write(v3);
            req.Write(v4);
            req.Write(v5);
            req.Write(v6);
            req.Write(v7);
            return req;
        }
    }
}
