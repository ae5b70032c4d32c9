namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Sent as a byte below 100. NULL marks a sector that has not been explored; NONE an explored
    /// sector with nothing going on.
    /// </summary>
    public enum SectorStatus
    {
        NULL = -128,
        NONE = 0,
        PRE_ENGAGE = 1,
        ENGAGED = 2,
        PRE_SIEGE = 3,
        SIEGE = 4,
        PRE_EXODUS = 5
    }
}
