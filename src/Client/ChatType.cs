namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Chat channels. PRIVATE, ALERT and EVENT only arrive at the client; the others can be sent.
    /// </summary>
    public enum ChatType
    {
        SECTOR,
        CORP,
        ALLIANCE,
        UNIVERSE,
        PRIVATE,
        ALERT,
        EVENT
    }
}
