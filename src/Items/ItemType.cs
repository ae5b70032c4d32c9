/*
 * Lists item categories numbered 1 to 7, with NULL at -128 outside that range.
 */
namespace TheInfiniteBlack.Library.Items
{
    public enum ItemType : int
    {
        NULL = -128,
        WEAPON = 1,
        ARMOR = 2,
        STORAGE = 3,
        HARVESTER = 4,
        ENGINE = 5,
        COMPUTER = 6,
        SPECIAL = 7,
    }
}
