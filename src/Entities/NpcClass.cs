namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// Grouped by faction; the last class of each group is its immobile base, except for the Rift.
	/// </summary>
	public enum NpcClass : int
	{
		Swarmer = 0,
		Stinger = 1,
		Brood = 2,
		Behemoth = 3,
		Hive = 4,
		Raider = 5,
		Marauder = 6,
		Corsair = 7,
		Warlord = 8,
		Stronghold = 9,
		Scout = 10,
		Invader = 11,
		Assassin = 12,
		Reaper = 13,
		SeedWorld = 14,
		Wraith = 15,
		Phantom = 16,
		Leviathan = 17,
	}
}
