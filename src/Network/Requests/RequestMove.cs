using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Moves the ship one sector. Fields: sbyte direction.
    /// </summary>
    public static class RequestMove
    {
        public static INetworkData Create(Direction direction)
        {
            INetworkData req = new RequestBuffer((sbyte)-29, 1);
            req.Write((sbyte)direction);
            return req;
        }
    }
}
