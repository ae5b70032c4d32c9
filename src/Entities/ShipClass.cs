namespace TheInfiniteBlack.Library.Entities
{
	public enum ShipClass : int
	{
		/// <summary>
		/// Returned by GetWyrdEquiv for classes with no Wyrd counterpart; lies outside the 0 to 18
		/// range that ShipBank indexes.
		/// </summary>
		None = -1,
		/// <summary>
		/// TempTECH to All is the contiguous range that computer and special items may require;
		/// item class-up and class-down step through it one value at a time.
		/// </summary>
		TempTECH = 0,
		Shuttle = 1,
		Corvette = 2,
		Frigate = 3,
		Destroyer = 4,
		Cruiser = 5,
		Interceptor = 6,
		Battleship = 7,
		Carrier = 8,
		Dreadnought = 9,
		Titan = 10,
		Flagship = 11,
		Executioner = 12,
		Devastator = 13,
		/// <summary>
		/// Only an item requirement meaning any ship; its ShipBank slot is never owned.
		/// </summary>
		All = 14,
		/// <summary>
		/// The Wyrd ships lie above All, so no item can require them; they use the items of the
		/// class that names them as its Wyrd equivalent.
		/// </summary>
		WyrdInvader = 15,
		WyrdAssassin = 16,
		WyrdReaper = 17,
		WyrdTerminus = 18,
	}
}
