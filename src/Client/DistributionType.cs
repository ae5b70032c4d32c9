namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The store or platform the client was distributed through; part of the version string sent at
    /// login.
    /// </summary>
    public enum DistributionType
    {
        Android,
        Apple,
        Amazon,
        Desktop
    }
}
