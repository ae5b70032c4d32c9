namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// The value is also a scale factor: planet hull is (38 + class) * 480 and deployment costs
	/// 50000 + 50000 * class credits, so the order runs from least to most developed.
	/// </summary>
	public enum PlanetClass : int
	{
		OUTPOST = 0,
		COLONY = 1,
		SETTLEMENT = 2,
		CITY = 3,
		METROPOLIS = 4,
		CAPITAL = 5,
	}
}
