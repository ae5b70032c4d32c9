/*
 * Checks how EquipmentItem is written and read and what it derives: text, prices, icons and
 * engineering rules. Items are built with Make and turned into bytes with Fields, both from
 * TestSupport. Decode reads them back through EquipmentItem.Execute and requires the whole buffer
 * to be used up. Assert.Same against Make shows that items with equal fields, whether decoded or
 * upgraded, come back as one shared instance. The constructor fixes the culture so that decimals
 * such as "+5.2 Stun Chance" always print with a dot.
 */
using System.Globalization;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;
using Xunit;
using static TheInfiniteBlack.Library.Tests.TestSupport;
using AC = TheInfiniteBlack.Library.Items.ArmorClass;
using CC = TheInfiniteBlack.Library.Items.ComputerClass;
using E = TheInfiniteBlack.Library.Items.EngineeringType;
using EC = TheInfiniteBlack.Library.Items.EngineClass;
using HC = TheInfiniteBlack.Library.Items.HarvesterClass;
using Icon = TheInfiniteBlack.Library.Items.ItemIcon;
using IR = TheInfiniteBlack.Library.Items.ItemRarity;
using SC = TheInfiniteBlack.Library.Items.StorageClass;
using Ship = TheInfiniteBlack.Library.Entities.ShipClass;
using T = TheInfiniteBlack.Library.Items.ItemType;
using WC = TheInfiniteBlack.Library.Items.WeaponClass;
using XC = TheInfiniteBlack.Library.Items.SpecialClass;

namespace TheInfiniteBlack.Library.Tests
{
    public class ItemTests
    {
        public ItemTests()
        {
            // xUnit builds a new instance for each test, so every test runs with the invariant
            // culture, whatever the machine's settings.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        private static EquipmentItem Decode(sbyte[] fields)
        {
            var input = new ByteBuffer(fields);
            EquipmentItem item = EquipmentItem.Execute(input);
            // Position must equal the length: Execute reads exactly the bytes Write produced, no
            // fewer and no more, so items can follow one another in a stream.
            Assert.Equal(fields.Length, input.Position);
            return item;
        }

        [Theory]
        [InlineData(T.WEAPON, (int)WC.RAIL_GUN, 10, IR.RARE, 50, "Rare [Rail Gun X] 50%", "Rare Weapon",
            "300 Damage per Hit", 55500, Icon.item_01_05_3, "+5.2 Stun Chance", "Requires Level 10")]
        [InlineData(T.ARMOR, (int)AC.CARBIDE_HULL, 10, IR.RARE, 100, "Rare [Carbide Hull X] 100%", "Rare Armor",
            "", 67800, Icon.item_02_01_3, "+4050 Hull Capacity|+6.5 Grapple Resist", "+2.5s Movement Cooldown|-10 Evasion|Requires Level 10")]
        [InlineData(T.STORAGE, (int)SC.HoldP205, 10, IR.RARE, 100, "Rare [P205 Cargo Hold X] 100%", "Rare Storage",
            "", 57000, Icon.item_03_04_3, "+40 Resource Capacity|-0.16s Movement Cooldown", "Requires Level 10")]
        [InlineData(T.HARVESTER, (int)HC.WP_V3, 0, IR.RARE, 100, "Rare [WP V3] 100%", "Rare Harvester",
            "4 Harvest Capacity\n70s Harvest Speed", 108000, Icon.item_04_05_3,
            "+6 Resource Capacity|+3% Metal Hull Repair|+11 Critical Resist", "Requires Level 10")]
        [InlineData(T.ENGINE, (int)EC.GRAVITY, 0, IR.RARE, 100, "Rare [Gravity Drive] 100%", "Rare Engine",
            "16% Chance of Instant Jump", 145800, Icon.item_05_00_3, "+1 EquipPoints|+3 Evasion|+4.5 Hit Chance", "Requires Level 10")]
        [InlineData(T.COMPUTER, (int)CC.A2_HAVOK, (int)Ship.Cruiser, IR.RARE, 100, "Rare [Havok A2] 100%",
            "Rare Tech II Computer", "Cruiser-Class Ships\nWyrd Invader Ships", 162000, Icon.item_06_17_03,
            "+2 EquipPoints|-0.45s Movement Cooldown|+16 Hit Chance", "-12% Metal Hull Repair|-20% XP Gain|Requires Level 10")]
        [InlineData(T.SPECIAL, (int)XC.TRACTOR, (int)Ship.Frigate, IR.ULTRA_RARE, 100, "Ultra Rare [Tractor] 100%",
            "Ultra Rare Special", "Frigate-Class Ships", 371200, Icon.item_07_04_4, "+14 Stun Chance|+4s Stun Duration", "Requires Level 15")]
        public void EachItemType_DecodesAndDescribesItself(T type, int cls, int p, IR rarity, sbyte durability,
            string longName, string subTitle, string description, int creditValue, Icon icon, string pros, string cons)
        {
            // A round trip: the item is written, decoded, and every derived property is checked on
            // the decoded copy.
            EquipmentItem item = Decode(Fields(Make(type, cls, p, rarity, durability).Write));

            Assert.Equal(type, item.Type);
            Assert.Equal(longName, item.LongName);
            Assert.Equal(subTitle, item.SubTitle);
            Assert.Equal(description, item.Description);
            Assert.Equal(creditValue, item.ActualCreditValue);
            Assert.Equal(icon, item.Icon);
            // Pros and cons are given as one '|'-separated string per row, and Lines turns the
            // pieces into the expected list.
            Assert.Equal(Lines(pros.Split('|')), item.Pros);
            Assert.Equal(Lines(cons.Split('|')), item.Cons);
        }

        [Theory]
        [InlineData(false, false, 6, (sbyte)-128)]
        [InlineData(false, true, 6, (sbyte)0x7f)]
        [InlineData(true, false, 5, (sbyte)5)]
        [InlineData(true, true, 5, (sbyte)5)] // no bind byte for no-drop items, so the flag is lost
        public void Write_SendsBindFlagOnlyForDroppableItems(bool noDrop, bool bind, int length, sbyte fifthByte)
        {
            EquipmentItem engine = Make(T.ENGINE, (int)EC.NEUTRON, 0, IR.RARE, 80, noDrop, bind);

            // Expected: a droppable engine takes six bytes, with a fifth byte of -128 when unbound
            // and 0x7f when bound. A no-drop engine takes five bytes, with a fifth byte of 5 in
            // both cases.
            sbyte[] fields = Fields(engine.Write);
            EquipmentItem decoded = Decode(fields);

            Assert.Equal(length, fields.Length);
            Assert.Equal(fifthByte, fields[4]);
            Assert.Equal(noDrop, decoded.NoDrop);
            Assert.Equal(noDrop ? false : bind, decoded.BindOnEquip);
            // The decoded item is the very instance Make returns for the same fields, with bind
            // cleared when the item is no-drop.
            Assert.Same(Make(T.ENGINE, (int)EC.NEUTRON, 0, IR.RARE, 80, noDrop, !noDrop && bind), decoded);
        }

        [Fact]
        public void Execute_UnknownTypeReturnsNullAfterOneByte()
        {
            // The leading 9 is read as the type and refused; Execute stops after that byte and
            // leaves the other two unread.
            var input = new ByteBuffer(new sbyte[] { 9, 3, 100 });

            Assert.Null(EquipmentItem.Execute(input));
            Assert.Equal(1, input.Position);
        }

        // Worked examples from the comments: 145800 credits gives fee 4374 and 147 BlackDollars.
        [Theory]
        [InlineData(IR.RARE, 100, 145800, 4374, 147, 14580)]
        [InlineData(IR.COMMON, 50, 1350, 40, 2, 135)]
        [InlineData(IR.COMMON, 30, 810, 24, 1, 81)]
        [InlineData(IR.ULTIMATE, 100, 1852200, 15000, 1853, 185220)]
        public void Values_FollowDurabilityAndCaps(IR rarity, sbyte durability, int credits, int fee, int blackDollars, int starPort)
        {
            // Credits scale with durability: a common fusion engine is worth 27 per point, so 50
            // gives 1350 and 30 gives 810. StarPortSellValue is a tenth of the credits in every
            // row. The fee is 3% rounded down (1350 gives 40.5, so 40), except that the ultimate
            // row is held at 15000.
            EquipmentItem engine = Make(T.ENGINE, (int)EC.FUSION, 0, rarity, durability);

            Assert.Equal(credits, engine.ActualCreditValue);
            Assert.Equal(fee, engine.AuctionPostCost);
            Assert.Equal(blackDollars, engine.ActualBlackDollarValue);
            Assert.Equal(starPort, engine.StarPortSellValue);
            // Deconstruct points are credits divided by 200000, compared to five decimals; for
            // example, 145800 gives 0.729.
            Assert.Equal(credits / 200000f, engine.DeconstructRewardPointValue, 5);
        }

        [Theory]
        [InlineData(IR.UNCOMMON, 100, false, false, "Requires Level 5")]
        [InlineData(IR.UNCOMMON, 1, false, true, "Requires Level 5|NO REPAIR|CAN BE STOLEN|(LOW DURABILITY)|BIND ON EQUIP")]
        [InlineData(IR.UNCOMMON, 26, true, false, "Requires Level 5|NO DROP")]
        [InlineData(IR.COMMON, 1, false, false, "CAN BE STOLEN|(LOW DURABILITY)")]
        public void Cons_ListLevelRepairDurabilityAndBinding(IR rarity, sbyte durability, bool noDrop, bool bind, string cons)
        {
            EquipmentItem engine = Make(T.ENGINE, (int)EC.IMPULSE, 0, rarity, durability, noDrop, bind);

            // Cons come in a fixed order: level requirement, NO REPAIR, CAN BE STOLEN, (LOW
            // DURABILITY), then NO DROP or BIND ON EQUIP. Durability 1 brings the middle three,
            // while 26 brings none of them. The common rows have no level line.
            Assert.Equal(Lines(cons.Split('|')), engine.Cons);
        }

        [Fact]
        public void Cons_ArtifactCanNeverBeRepaired()
        {
            EquipmentItem artifact = Make(T.SPECIAL, (int)XC.WEIRD_ALIEN_ARTIFACT, (int)Ship.All, IR.RARE, 50);

            // The artifact lists NO REPAIR even at durability 50, where other items would not.
            Assert.Equal(Lines("Requires Level 10", "NO REPAIR"), artifact.Cons);
        }

        [Theory]
        [InlineData(T.WEAPON, (int)WC.AUTO_CANNON, 30, IR.RARE, 50, E.RANK_UP, false)]
        [InlineData(T.WEAPON, (int)WC.AUTO_CANNON, 3, IR.RARE, 50, E.RANK_DOWN, false)]
        [InlineData(T.WEAPON, (int)WC.AUTO_CANNON, 10, IR.COMMON, 50, E.DECONSTRUCT, false)]
        [InlineData(T.ARMOR, (int)AC.OSMIUM_ARMOR, 4, IR.RARE, 50, E.RANK_DOWN, true)]
        [InlineData(T.ARMOR, (int)AC.OSMIUM_ARMOR, 10, IR.ULTIMATE, 50, E.RARITY, false)]
        [InlineData(T.STORAGE, (int)SC.BigCrate, 10, IR.PRECURSOR, 100, E.REPAIR, false)]
        [InlineData(T.HARVESTER, (int)HC.LCD_V1, 0, IR.RARE, 50, E.RANK_UP, false)]
        [InlineData(T.HARVESTER, (int)HC.LCD_V1, 0, IR.RARE, 50, E.UNBIND, false)]
        [InlineData(T.ENGINE, (int)EC.SKIP, 0, IR.RARE, 50, E.CLASS_UP, false)]
        [InlineData(T.ENGINE, (int)EC.SKIP, 0, IR.RARE, 50, E.DECONSTRUCT, true)]
        [InlineData(T.COMPUTER, (int)CC.SAGE_MK_1, (int)Ship.All, IR.RARE, 50, E.CLASS_UP, false)]
        [InlineData(T.COMPUTER, (int)CC.SAGE_MK_1, (int)Ship.TempTECH, IR.RARE, 50, E.CLASS_DOWN, false)]
        [InlineData(T.SPECIAL, (int)XC.NOVA, (int)Ship.Devastator, IR.RARE, 50, E.CLASS_UP, true)]
        [InlineData(T.SPECIAL, (int)XC.WEIRD_ALIEN_ARTIFACT, (int)Ship.All, IR.RARE, 50, E.DECONSTRUCT, false)]
        public void CanUpgrade_FollowsTheLimitsOfEachType(T type, int cls, int p, IR rarity, sbyte durability,
            E engineering, bool expected)
        {
            EquipmentItem item = Make(type, cls, p, rarity, durability);

            // These rows pin the limits. A weapon at rank value 30 cannot rank up and one at 3
            // cannot rank down, but armor at 4 can still rank down. An ultimate item cannot gain
            // rarity, a precursor at 100 cannot be repaired, and the artifact cannot be
            // deconstructed.
            Assert.Equal(expected, item.CanUpgrade(engineering));
            // Whenever CanUpgrade refuses, GetUpgrade must return null, so callers can rely on
            // either one.
            if (!expected)
                Assert.Null(item.GetUpgrade(engineering));
        }

        [Theory]
        [InlineData(T.WEAPON, (int)WC.PHASER, 10, IR.RARE, 95, E.REPAIR, 10, IR.RARE, 100)]
        [InlineData(T.ARMOR, (int)AC.AJAX_GAMBIT, 10, IR.RARE, 60, E.RANK_DOWN, 9, IR.RARE, 60)]
        [InlineData(T.HARVESTER, (int)HC.DCD_V9, 0, IR.PRECURSOR, 60, E.RARITY, 0, IR.ULTIMATE, 60)]
        [InlineData(T.SPECIAL, (int)XC.SCOUT, (int)Ship.Devastator, IR.RARE, 60, E.CLASS_UP,
            (int)Ship.All, IR.RARE, 60)]
        public void GetUpgrade_ReturnsTheCachedResult(T type, int cls, int p, IR rarity, sbyte durability,
            E engineering, int newP, IR newRarity, sbyte newDurability)
        {
            // The sixth argument makes the item no-drop, which the upgrade must keep. Each row
            // changes one thing: a repair from 95 to 100, a rank from 10 to 9, precursor to
            // ultimate, and Devastator to All on a class-up.
            EquipmentItem item = Make(type, cls, p, rarity, durability, true);

            EquipmentItem upgrade = item.GetUpgrade(engineering);

            Assert.Same(Make(type, cls, newP, newRarity, newDurability, true), upgrade);
        }

        [Theory]
        [InlineData(T.ENGINE, IR.RARE, false, false, E.RARITY, 405)]
        [InlineData(T.ENGINE, IR.RARE, true, false, E.RARITY, 202)]
        [InlineData(T.ENGINE, IR.RARE, false, false, E.RANK_UP, int.MaxValue)]
        [InlineData(T.WEAPON, IR.RARE, false, true, E.REPAIR, 27)]
        [InlineData(T.WEAPON, IR.RARE, true, false, E.UNBIND, 300)]
        [InlineData(T.STORAGE, IR.RARE, false, false, E.DECONSTRUCT, 0)]
        [InlineData(T.COMPUTER, IR.RARE, false, false, E.CLASS_UP, 60)]
        [InlineData(T.SPECIAL, IR.ULTRA_RARE, false, false, E.CLASS_DOWN, 72)]
        public void GetEngineeringCost_ByTypeAndOperation(T type, IR rarity, bool noDrop, bool bind,
            E engineering, int cost)
        {
            // Computers and specials require a Cruiser (5) and a Frigate (3); others use class 0, EP 10.
            int p = type == T.COMPUTER ? (int)Ship.Cruiser : type == T.SPECIAL ? (int)Ship.Frigate : 10;
            // Every item uses class 0 and durability 50. In these rows a no-drop engine's rarity
            // cost is half the normal one rounded down (405 gives 202), and an engine rank-up
            // costs int.MaxValue.
            EquipmentItem item = Make(type, 0, p, rarity, 50, noDrop, bind);

            Assert.Equal(cost, item.GetEngineeringCost(engineering));
        }

        [Theory]
        [InlineData(T.ARMOR, (int)AC.THORIUM_ARMOR, 15, IR.LEGENDARY, Icon.item_02_06_5)]
        [InlineData(T.STORAGE, (int)SC.HoldW2B, 5, IR.UNCOMMON, Icon.item_03_06_2)]
        public void Icon_CombinesTagAndRarity(T type, int cls, int p, IR rarity, Icon icon)
        {
            // In both rows the icon ends in a digit that follows the rarity: legendary gives _5
            // and uncommon gives _2.
            Assert.Equal(icon, Make(type, cls, p, rarity).Icon);
        }
    }
}
