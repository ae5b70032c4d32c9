namespace TheInfiniteBlack.Library.Entities
{
	public enum NpcFaction : int
	{
		/// <summary>
		/// Faction of an NpcClass value this client does not know.
		/// </summary>
		NULL = -128,
		HETEROCLITE = 0,
		PIRATE = 1,
		WYRD = 2,
		RIFT = 3,
	}
}
