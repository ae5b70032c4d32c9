namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// Died to Jumped take the entity out of reach, so they clear attack and follow targets on it;
	/// the rest leave targets set.
	/// </summary>
	public enum EntityExitType : int
	{
		Died = 0,
		Traveled = 1,
		Scrambled = 2,
		Web = 3,
		Subspace = 4,
		Jumped = 5,
		LoggedOut = 6,
		Looted = 8,
		Recalled = 10,
	}
}
