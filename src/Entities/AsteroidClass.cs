namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// One class per resource and size. Sector updates add 100 to the byte when a starport is
	/// present, so real classes must stay below 100.
	/// </summary>
	public enum AsteroidClass : int
	{
		/// <summary>
		/// The "no asteroid" byte of a sector update.
		/// </summary>
		NULL = -128,
		ORGANIC_SMALL = 0,
		ORGANIC_MEDIUM = 1,
		ORGANIC_LARGE = 2,
		GAS_SMALL = 3,
		GAS_MEDIUM = 4,
		GAS_LARGE = 5,
		METAL_SMALL = 6,
		METAL_MEDIUM = 7,
		METAL_LARGE = 8,
		RADIOACTIVE_SMALL = 9,
		RADIOACTIVE_MEDIUM = 10,
		RADIOACTIVE_LARGE = 11,
		DARKMATTER_SMALL = 12,
		DARKMATTER_MEDIUM = 13,
		DARKMATTER_LARGE = 14,
	}
}
