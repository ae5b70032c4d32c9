namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The member names are upper case, and so is their printed form.
    /// </summary>
    public enum SectorClass
    {
        PROTECTED,
        NEUTRAL,
        CONTESTED
    }
}
