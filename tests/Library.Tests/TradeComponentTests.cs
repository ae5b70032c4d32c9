/*
 * Checks TradeComponent.Equals: two offers are equal when they hold the same player object and the
 * same black dollars, credits and item, and they differ when any one of these changes.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Items;
using Xunit;
using static TheInfiniteBlack.Library.Tests.TestSupport;

namespace TheInfiniteBlack.Library.Tests
{
    public class TradeComponentTests
    {
        /// <summary>
        /// One shared player with id 7, so every Offer() has the identical player object.
        /// </summary>
        private static readonly ClientPlayer Trader = new ClientPlayer(null, 7);

        private static EquipmentItem Item(ItemRarity rarity)
        {
            // Always a FUSION engine at 90 durability, so two items differ only in rarity.
            return Make(ItemType.ENGINE, (int)EngineClass.FUSION, 0, rarity, 90);
        }

        private static TradeComponent Offer()
        {
            return new TradeComponent { Player = Trader, BlackDollars = 5, Credits = 1000, Item = Item(ItemRarity.RARE) };
        }

        [Fact]
        public void Equals_SameOfferFromTheSamePlayer()
        {
            Assert.True(Offer().Equals(Offer()));
            // Offers with only the player set and every other part at its default still compare
            // equal.
            Assert.True(new TradeComponent { Player = Trader }.Equals(new TradeComponent { Player = Trader }));
        }

        [Theory]
        [InlineData("player")]
        [InlineData("blackDollars")]
        [InlineData("credits")]
        [InlineData("item")]
        public void Equals_FalseWhenAnyPartDiffers(string part)
        {
            TradeComponent other = Offer();
            switch (part)
            {
                case "player": other.Player = new ClientPlayer(null, 7); break; // same id, other object
                case "blackDollars": other.BlackDollars = 6; break;
                case "credits": other.Credits = 999; break;
                case "item": other.Item = Item(ItemRarity.ULTRA_RARE); break;
            }

            // Both directions are checked, so the result must be the same whichever side calls
            // Equals. The player case shows that players compare as objects, not by id.
            Assert.False(Offer().Equals(other));
            Assert.False(other.Equals(Offer()));
        }
    }
}
