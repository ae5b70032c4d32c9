namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Corporation ranks, lowest first. The values 0 to 5 are sent as a byte and index rosters.
    /// </summary>
    public enum CorpRankType
    {
        Recruit = 0,
        Member = 1,
        Officer = 2,
        Captain = 3,
        Commander = 4,
        Leader = 5
    }
}
