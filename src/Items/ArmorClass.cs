namespace TheInfiniteBlack.Library.Items
{
    public enum ArmorClass : int
    {
        TITANIUM_HULL = 0,
        COMPOSITE_HULL = 1,
        CARBIDE_HULL = 2,
        EXOPRENE_SHIELD = 3,
        CYTOPLAST_SHIELD = 4,
        HOLOCRINE_SHIELD = 5,
        DIAMOND_ARMOR = 6,
        THORIUM_ARMOR = 7,
        OSMIUM_ARMOR = 8,
        /// <summary>
        /// The four gambit classes are priced about double the others; see
        /// ArmorItem.MaxCreditValue.
        /// </summary>
        AEGIS_GAMBIT = 9,
        AJAX_GAMBIT = 10,
        CITADEL_GAMBIT = 11,
        KISMET_GAMBIT = 12,
    }
}
