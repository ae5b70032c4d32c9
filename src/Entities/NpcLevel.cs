namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// Ordered by strength; HullBase adds the value to the class's hull points.
	/// </summary>
	public enum NpcLevel : int
	{
		NORMAL = 0,
		ELITE = 1,
		BOSS = 2,
		DREAD = 3,
	}
}
