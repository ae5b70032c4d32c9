namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// How much is known of a sector, from nothing to fully explored.
    /// </summary>
    public enum SectorVisibility
    {
        Unexplored,
        Encountered,
        Explored
    }
}
