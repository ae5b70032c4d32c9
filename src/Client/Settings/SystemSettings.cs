namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Settings that belong to the device rather than to one account.
    /// </summary>
    public class SystemSettings
    {
        /// <summary>True until the tutorial page has been shown once.</summary>
        public bool ShowTutorial { get; set; } = true;
        public bool RememberPassword { get; set; }
    }
}
