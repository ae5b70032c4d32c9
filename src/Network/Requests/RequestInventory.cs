namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Asks for the item inventory of a ship, starport or garrison. Fields: int entity id.
    /// </summary>
    public static class RequestInventory
    {
        public static INetworkData Create(int entityId)
        {
            INetworkData req = new RequestBuffer((sbyte)-16, 4);
            req.Write(entityId);
            return req;
        }
    }
}
