/*
 * Formats the client version from a distribution and an identity string.
 */
namespace TheInfiniteBlack.Library.Client
{
    public static class GameSettings
    {
        /// <summary>
        /// Gives "distribution-identity", e.g. "Android-1.0.3".
        /// </summary>
        public static string GetClientVersion(DistributionType distribution, string versionIdentity)
        {
            // The enum joins by its name, so Desktop with "example" gives "Desktop-example".
            return distribution + "-" + versionIdentity;
        }
    }
}
