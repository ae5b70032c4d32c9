/*
 * Ranks item rarity on an int scale from COMMON at 1 to ULTIMATE at 7, with NULL at -128 outside
 * it.
 */
namespace TheInfiniteBlack.Library.Items
{
    public enum ItemRarity : int
    {
        NULL = -128,
        COMMON = 1,
        UNCOMMON = 2,
        RARE = 3,
        ULTRA_RARE = 4,
        LEGENDARY = 5,
        PRECURSOR = 6,
        ULTIMATE = 7,
    }
}
