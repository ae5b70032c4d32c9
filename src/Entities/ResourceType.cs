namespace TheInfiniteBlack.Library.Entities
{
	public enum ResourceType : int
	{
		/// <summary>
		/// Marks an empty drop; -128 like the other wire NULLs.
		/// </summary>
		NULL = -128,
		ORGANIC = 0,
		GAS = 1,
		METAL = 2,
		RADIOACTIVE = 3,
		DARKMATTER = 4,
	}
}
