namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The eight directions of travel, clockwise from NW as in SectorLink; None when two sectors are
    /// not neighbours.
    /// </summary>
    public enum Direction
    {
        None = -1,
        NW = 0,
        N = 1,
        NE = 2,
        E = 3,
        SE = 4,
        S = 5,
        SW = 6,
        W = 7
    }
}
