namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// The three immobile bases (Hive, Stronghold, SeedWorld) and the classes that NPCs fly.
	/// </summary>
	public enum NpcClass : int
	{
		Hive = 4,
		Raider = 5,
		Stronghold = 9,
		Scout = 10,
		SeedWorld = 14,
	}
}
