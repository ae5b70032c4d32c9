/*
 * Groups one side of a trade, a player, two amounts and an item, and compares two such sides with
 * Equals.
 */
#region

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Items;

#endregion

namespace TheInfiniteBlack.Library
{
    public class TradeComponent
    {
        public ClientPlayer Player { get; set; }
        public int BlackDollars { get; set; }
        public int Credits { get; set; }
        public EquipmentItem Item { get; set; }

        /// <summary>
        /// Amounts compare by value, and Player and Item compare by reference; a null other throws.
        /// </summary>
        public bool Equals(TradeComponent other)
        {
            return ReferenceEquals(Player, other.Player) &&
                   BlackDollars == other.BlackDollars &&
                   Credits == other.Credits &&
                   ReferenceEquals(Item, other.Item);
        }
    }
}
