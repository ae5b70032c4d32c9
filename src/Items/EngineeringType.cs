namespace TheInfiniteBlack.Library.Items
{
    public enum EngineeringType : int
    {
        REPAIR = 0,
        RANK_UP = 1,
        RANK_DOWN = 2,
        CLASS_UP = 3,
        CLASS_DOWN = 4,
        RARITY = 5,
        UNBIND = 6,
        /// <summary>
        /// Priced in reward points rather than BlackDollars; see
        /// EquipmentItem.DeconstructRewardPointValue.
        /// </summary>
        DECONSTRUCT = 7,
    }
}
