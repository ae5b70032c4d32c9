namespace TheInfiniteBlack.Library
{
    /// <summary>
    /// The 17 research options of a garrison, in the order Technology reads and writes them.
    /// </summary>
    public enum TechnologyType
    {
        AdvancedDefense,
        Scanners,
        DefenseTactics,
        Marauder,
        Defender,
        Scavenger,
        Analysis,
        Critical,
        Splash,
        Evasion,
        ToHit,
        AdvancedWeapons,
        AdvancedHulls,
        AdvancedStorage,
        AdvancedEngines,
        AdvancedDrones,
        Nanorobotics
    }
}
