using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests
{
    /// <summary>
    /// Sends chat, including ':' commands. Fields: sbyte chat type, string text; a private message
    /// has type PRIVATE and the recipient's name as a string after the text.
    /// </summary>
    public static class RequestChat
    {
        public static INetworkData Create(string text, ChatType type)
        {
            INetworkData req = new RequestBuffer((sbyte)-9, 256);
            req.Write((sbyte)type);
            req.Write(text);
            return req;
        }

        public static INetworkData CreatePrivate(string text, string playerName)
        {
            INetworkData req = new RequestBuffer((sbyte)-9, 256);
            req.Write((sbyte)ChatType.PRIVATE);
            req.Write(text);
            req.Write(playerName);
            return req;
        }
    }
}
