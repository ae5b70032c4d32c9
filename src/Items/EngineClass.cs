namespace TheInfiniteBlack.Library.Items
{
    public enum EngineClass : int
    {
        /// <summary>
        /// Each value is also the class part of the engine icon, item_05_00 to item_05_06.
        /// </summary>
        GRAVITY = 0,
        SKIP = 1,
        FISSION = 2,
        IMPULSE = 3,
        FUSION = 4,
        NEUTRON = 5,
        STEALTH = 6,
    }
}
