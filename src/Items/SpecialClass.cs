/*
 * Lists special classes numbered TECHNICIAN 0 through ADVANCED_PROPULSION 16, with NULL at -128
 * outside that range.
 */
namespace TheInfiniteBlack.Library.Items
{
    public enum SpecialClass : int
    {
        NULL = -128,
        /// <summary>
        /// Unlike ItemRarity and ItemType, numbering starts at 0, so 0 is a real value here.
        /// </summary>
        TECHNICIAN = 0,
        PROSPECTOR = 1,
        TANK = 2,
        SCOUT = 3,
        TRACTOR = 4,
        NOVA = 5,
        BATTLE_RAM = 6,
        ALIEN_HUNTER = 7,
        BOUNTY_HUNTER = 8,
        DEFLECTOR = 9,
        WEIRD_ALIEN_ARTIFACT = 10,
        GRAPPLING_HOOK = 11,
        ADVANCED_CONSTRUCT = 12,
        ADVANCED_SHIELDS = 13,
        ADVANCED_ELECTRONICS = 14,
        ADVANCED_MUNITIONS = 15,
        ADVANCED_PROPULSION = 16,
    }
}
