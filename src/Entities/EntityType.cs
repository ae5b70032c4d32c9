namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// Sent as a single signed byte ahead of every entity update, so values must stay within
	/// -128..127.
	/// </summary>
	public enum EntityType : int
	{
		SHIP = 0,
		NPC = 1,
		PLANET = 2,
		GARRISON = 3,
		DEFENSE_PLATFORM = 4,
		INTRADICTOR = 5,
		STARPORT = 6,
		MINES = 7,
		REPAIR_DRONE = 8,
		ASTEROID = 9,
		CAPTURE_POINT = 10,
		CARGO_ITEM = 11,
		CARGO_MONEY = 12,
		CARGO_RESOURCE = 13,
	}
}
