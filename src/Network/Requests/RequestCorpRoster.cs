using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Asks for the members of a corporation holding one rank. Fields: short corporation id, sbyte
    /// rank.
    /// </summary>
    public static class RequestCorpRoster
    {
        public static INetworkData Create(short corpId, CorpRankType rank)
        {
            INetworkData req = new RequestBuffer((sbyte)-10, 3);
            req.Write(corpId);
            req.Write((sbyte)rank);
            return req;
        }
    }
}
