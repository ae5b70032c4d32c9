/*
 * Models a harvester equipment item whose numbers all come from two inputs: its harvester class
 * and its rarity. The classes form four families (LCD, HX, WP, DCD) of twelve numbered variants
 * each. Family-wide properties (EP cost, credit value, harvest capacity) switch on the family and,
 * for some, the rarity band. The per-variant bonus properties give a nonzero value only for a few
 * chosen variants, scaled by the rarity's integer value. Serialization, display text and upgrade
 * checks build on the base EquipmentItem state plus the stored class.
 */
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    public class HarvesterItem : EquipmentItem
    {
        /// <summary>
        /// The only state this type adds; fixed at construction, read by every property switch
        /// below, and written as a single signed byte after the base fields.
        /// </summary>
        private readonly HarvesterClass _class;

        /// <summary>
        /// Fixed type tag; it does not depend on class or rarity.
        /// </summary>
        public override ItemType Type { get { return ItemType.HARVESTER; } }

        /// <summary>
        /// Cost is set by family, highest for DCD and lowest for LCD, and drops one step per rarity
        /// band. For example, a WP item costs 4 at COMMON or UNCOMMON, 3 at RARE or ULTRA_RARE, 2
        /// at LEGENDARY or PRECURSOR and 1 at ULTIMATE. Any rarity not listed falls back to the
        /// top, unreduced cost.
        /// </summary>
        public override int EPCost { get { switch (_class) { case HarvesterClass.LCD_V1: case HarvesterClass.LCD_V2: case HarvesterClass.LCD_V3: case HarvesterClass.LCD_V4: case HarvesterClass.LCD_V5: case HarvesterClass.LCD_V6: case HarvesterClass.LCD_V7: case HarvesterClass.LCD_V8: case HarvesterClass.LCD_V9: case HarvesterClass.LCD_V10: case HarvesterClass.LCD_V11: case HarvesterClass.LCD_V12:
                                switch (Rarity) { case ItemRarity.COMMON: case ItemRarity.UNCOMMON:
                                        return 2; case ItemRarity.RARE: case ItemRarity.ULTRA_RARE:
                                        return 1; case ItemRarity.LEGENDARY: case ItemRarity.PRECURSOR: case ItemRarity.ULTIMATE:
                                        return 0; default:
                                        return 2; }
                            // HX starts one higher than LCD, and its PRECURSOR band costs 1
                            // instead of joining ULTIMATE at 0.
                            case HarvesterClass.HX_V1: case HarvesterClass.HX_V2: case HarvesterClass.HX_V3: case HarvesterClass.HX_V4: case HarvesterClass.HX_V5: case HarvesterClass.HX_V6: case HarvesterClass.HX_V7: case HarvesterClass.HX_V8: case HarvesterClass.HX_V9: case HarvesterClass.HX_V10: case HarvesterClass.HX_V11: case HarvesterClass.HX_V12:
                                switch (Rarity) { case ItemRarity.COMMON: case ItemRarity.UNCOMMON:
                                        return 3; case ItemRarity.RARE: case ItemRarity.ULTRA_RARE:
                                        return 2; case ItemRarity.LEGENDARY: case ItemRarity.PRECURSOR:
                                        return 1; case ItemRarity.ULTIMATE:
                                        return 0; default:
                                        return 3; }
                            // WP never reaches 0: its ULTIMATE cost is still 1.
                            case HarvesterClass.WP_V1: case HarvesterClass.WP_V2: case HarvesterClass.WP_V3: case HarvesterClass.WP_V4: case HarvesterClass.WP_V5: case HarvesterClass.WP_V6: case HarvesterClass.WP_V7: case HarvesterClass.WP_V8: case HarvesterClass.WP_V9: case HarvesterClass.WP_V10: case HarvesterClass.WP_V11: case HarvesterClass.WP_V12:
                                switch (Rarity) { case ItemRarity.COMMON: case ItemRarity.UNCOMMON:
                                        return 4; case ItemRarity.RARE: case ItemRarity.ULTRA_RARE:
                                        return 3; case ItemRarity.LEGENDARY: case ItemRarity.PRECURSOR:
                                        return 2; case ItemRarity.ULTIMATE:
                                        return 1; default:
                                        return 4; }
                            // DCD is the most expensive family; even at ULTIMATE it costs 2.
                            case HarvesterClass.DCD_V1: case HarvesterClass.DCD_V2: case HarvesterClass.DCD_V3: case HarvesterClass.DCD_V4: case HarvesterClass.DCD_V5: case HarvesterClass.DCD_V6: case HarvesterClass.DCD_V7: case HarvesterClass.DCD_V8: case HarvesterClass.DCD_V9: case HarvesterClass.DCD_V10: case HarvesterClass.DCD_V11: case HarvesterClass.DCD_V12:
                                switch (Rarity) { case ItemRarity.COMMON: case ItemRarity.UNCOMMON:
                                        return 5; case ItemRarity.RARE: case ItemRarity.ULTRA_RARE:
                                        return 4; case ItemRarity.LEGENDARY: case ItemRarity.PRECURSOR:
                                        return 3; case ItemRarity.ULTIMATE:
                                        return 2; default:
                                        return 5; }
                            // A class outside the four families costs nothing to equip.
                            default:
                                return 0; } } }

        public override int MaxCreditValue
        {
            get
            {
                // The rarity's integer value is cubed, so price grows steeply with rarity. For
                // example, an LCD item whose rarity value is 3 is worth 3*3*3*3600 = 97200.
                var ri = (int)Rarity;
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        // COMMON ignores the cube and uses a flat price equal to half the family
                        // multiplier; the other three families below follow the same pattern with
                        // 3800, 4000 and 4400.
                        return Rarity != ItemRarity.COMMON ? ri * ri * ri * 3600 : 1800;
                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        return Rarity != ItemRarity.COMMON ? ri * ri * ri * 3800 : 1900;
                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        return Rarity != ItemRarity.COMMON ? ri * ri * ri * 4000 : 2000;
                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        return Rarity != ItemRarity.COMMON ? ri * ri * ri * 4400 : 2200;
                    // An unrecognised class gets int.MinValue rather than a price.
                    default:
                        return int.MinValue;
                }
            }
        }

        /// <summary>
        /// The icon depends only on the class; rarity has no effect on it.
        /// </summary>
        public override string IconTag { get { return _class.IconTag(); } }

        /// <summary>
        /// Every rarity step takes 5000 ms off an 85000 ms base, so a rarity value of 4 gives 65000
        /// ms. The result is always a multiple of 1000, which the description relies on when it
        /// shows whole seconds.
        /// </summary>
        public int HarvestSpeedMS { get { return 85000 - ((int)Rarity * 5000); } }

        /// <summary>
        /// Capacity depends only on the family: 2 for LCD up to 5 for DCD, and 1 for any other
        /// class. Rarity has no effect.
        /// </summary>
        public int HarvestCapacity
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        return 2;
                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        return 3;
                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        return 4;
                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        return 5;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Only the V3 variant of each family adds resource capacity. The +0.5 followed by the int
        /// cast rounds halves upward for non-negative rarity values. For a rarity value of 3, HX
        /// gives 4.5 + 0.5 = 5 and DCD gives 7.5 + 0.5 = 8.
        /// </summary>
        public override int ResourceCapacity
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                        return (int)Rarity;
                    case HarvesterClass.HX_V3:
                        return (int)((int)Rarity * 1.5f + 0.5f);
                    case HarvesterClass.WP_V3:
                        return (int)Rarity * 2;
                    case HarvesterClass.DCD_V3:
                        return (int)((int)Rarity * 2.5f + 0.5f);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Returns a negative millisecond adjustment, so a larger rarity means a bigger cut. V5
        /// variants get the larger per-step cut and V9 variants the smaller one; for example,
        /// DCD_V5 at rarity value 4 gives -1200.
        /// </summary>
        public override int MoveSpeedMSAdjust
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V5:
                        return (int)Rarity * -150;
                    case HarvesterClass.HX_V5:
                        return (int)Rarity * -200;
                    case HarvesterClass.WP_V5:
                        return (int)Rarity * -250;
                    case HarvesterClass.DCD_V5:
                        return (int)Rarity * -300;
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity * -50;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity * -75;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity * -115;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity * -145;
                    default:
                        return 0;
                }
            }
        }
        
        /// <summary>
        /// Returns a fractional modifier that grows linearly with rarity. V6 variants scale faster
        /// than V3 variants; for example, DCD_V6 at rarity value 5 gives 0.143.
        /// </summary>
        public override float MetalRepairMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                        return (int)Rarity * 0.004f;
                    case HarvesterClass.HX_V3:
                        return (int)Rarity * 0.006f;
                    case HarvesterClass.WP_V3:
                        return (int)Rarity * 0.01f;
                    case HarvesterClass.DCD_V3:
                        return (int)Rarity * 0.013f;
                    case HarvesterClass.LCD_V6:
                        return (int)Rarity * 0.01f;
                    case HarvesterClass.HX_V6:
                        return (int)Rarity * 0.015f;
                    case HarvesterClass.WP_V6:
                        return (int)Rarity * 0.02f;
                    case HarvesterClass.DCD_V6:
                        return (int)Rarity * 0.0286f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The f suffix forces float division, so small rarity values still give a fraction instead
        /// of truncating to zero. For example, LCD_V10 at rarity value 4 gives 0.02. A smaller
        /// divisor in a later family means a larger modifier.
        /// </summary>
        public override float OutgoingDamageMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V10:
                        return (int)Rarity / 200f;
                    case HarvesterClass.HX_V10:
                        return (int)Rarity / 130f;
                    case HarvesterClass.WP_V10:
                        return (int)Rarity / 93f;
                    case HarvesterClass.DCD_V10:
                        return (int)Rarity / 76f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Only V1 variants add XP. The family sets a base from 0.01 (LCD) to 0.04 (DCD), and each
        /// rarity step adds 0.01 on top.
        /// </summary>
        public override float XpMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                        return 0.01f + ((int)Rarity * 0.01f);
                    case HarvesterClass.HX_V1:
                        return 0.02f + ((int)Rarity * 0.01f);
                    case HarvesterClass.WP_V1:
                        return 0.03f + ((int)Rarity * 0.01f);
                    case HarvesterClass.DCD_V1:
                        return 0.04f + ((int)Rarity * 0.01f);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V4 variants add a flat hull bonus per rarity step, from 75 for LCD up to 143 for DCD.
        /// </summary>
        public override int MaxHullBonus
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V4:
                        return (int)Rarity * 75;
                    case HarvesterClass.HX_V4:
                        return (int)Rarity * 85;
                    case HarvesterClass.WP_V4:
                        return (int)Rarity * 100;
                    case HarvesterClass.DCD_V4:
                        return (int)Rarity * 143;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V7 variants add a fractional critical-damage modifier per rarity step.
        /// </summary>
        public override float CriticalDamageMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V7:
                        return (int)Rarity * 0.015f;
                    case HarvesterClass.HX_V7:
                        return (int)Rarity * 0.02f;
                    case HarvesterClass.WP_V7:
                        return (int)Rarity * 0.025f;
                    case HarvesterClass.DCD_V7:
                        return (int)Rarity * 0.035f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The chance properties return values on the scale of whole rarity steps, for example 2.5
        /// per step for DCD_V2. This differs from the small fractional Mod properties above, so the
        /// two kinds must not be mixed when a formula is changed.
        /// </summary>
        public override float CriticalChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V2:
                        return (int)Rarity;
                    case HarvesterClass.HX_V2:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V2:
                        return (int)Rarity * 2f;
                    case HarvesterClass.DCD_V2:
                        return (int)Rarity * 2.5f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V1 and V9 both add evasion, but V9 does so at a lower rate. Among the V9 variants, only
        /// DCD_V9 equals the rarity value outright; the others divide it.
        /// </summary>
        public override float EvasionChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                        return (int)Rarity;
                    case HarvesterClass.HX_V1:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V1:
                        return (int)Rarity * 2f;
                    case HarvesterClass.DCD_V1:
                        return (int)Rarity * 2.5f;
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity / 2f;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity / 1.6f;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity / 1.2f;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V9 variants feed several stats at once: move speed, evasion, splash chance and, for some
        /// families, a resist. Changing one V9 formula leaves the others untouched.
        /// </summary>
        public override float SplashChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity * 2f;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity * 2.5f;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity * 3f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V12 variants add grapple chance; DCD_V12 uses 2.75 per step instead of continuing the
        /// half-step progression of the other families.
        /// </summary>
        public override float GrappleChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V12:
                        return (int)Rarity;
                    case HarvesterClass.HX_V12:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V12:
                        return (int)Rarity * 2f;
                    case HarvesterClass.DCD_V12:
                        return (int)Rarity * 2.75f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Three families divide the rarity by a factor above 1, so they give less than one point
        /// per step. DCD multiplies instead and is the only one above one point per step.
        /// </summary>
        public override float StunChance
        {
            get
            {
                switch (_class)
                { 
                    case HarvesterClass.LCD_V11:
                        return (int)Rarity / 1.3f;
                    case HarvesterClass.HX_V11:
                        return (int)Rarity / 1.2f;
                    case HarvesterClass.WP_V11:
                        return (int)Rarity / 1.1f;
                    case HarvesterClass.DCD_V11:
                        return (int)Rarity * 1.2f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V8 variants add hit chance per rarity step.
        /// </summary>
        public override float HitChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V8:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.HX_V8:
                        return (int)Rarity * 2f;
                    case HarvesterClass.WP_V8:
                        return (int)Rarity * 2.6f;
                    case HarvesterClass.DCD_V8:
                        return (int) Rarity*3.3f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Resists use a family base (5 for LCD, 6 for HX, 8 for WP, 11 for DCD) plus one point per
        /// rarity step. A few variants use 1.5 points per step instead; for example, HX_V4 at
        /// rarity value 4 gives 6 + 6 = 12. Each family grants this resist only on the variants
        /// listed.
        /// </summary>
        public override float StunResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V11:
                        return 5 + (int)Rarity;
                    case HarvesterClass.HX_V4:
                        return 6 + ((int)Rarity*1.5f);
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V12:
                        return 6 + (int)Rarity;
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V9:
                        return 8 + (int) Rarity;
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V10:
                        return 11 + (int) Rarity;
                    case HarvesterClass.DCD_V2:
                        return 11 + ((int)Rarity*1.5f);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Same base-plus-rarity scheme as StunResist, but on a different set of variants; LCD_V4
        /// alone uses 1.5 points per step.
        /// </summary>
        public override float GrappleResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V4:
                        return 5 + ((int)Rarity * 1.5f);
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V12:
                        return 5 + (int)Rarity;
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V9:
                        return 6 + (int)Rarity;
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V10:
                        return 8 + (int)Rarity;
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V11:
                        return 11 + (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The per-family bases match the other resists; DCD_V4 alone adds two points per step.
        /// </summary>
        public override float CriticalResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V9:
                        return 5 + (int)Rarity;
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V10:
                        return 6 + (int)Rarity;
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V11:
                        return 8 + (int)Rarity;
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V12:
                        return 11 + (int)Rarity;
                    case HarvesterClass.DCD_V4:
                        return 11 + ((int)Rarity * 2);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// WP_V4 and DCD_V5 add two points per rarity step; the other listed variants add one.
        /// </summary>
        public override float SplashResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V10:
                        return 5 + (int)Rarity;
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V11:
                        return 6 + (int)Rarity;
                    case HarvesterClass.WP_V4:
                        return 8 + ((int)Rarity * 2);
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V12:
                        return 8 + (int)Rarity;
                    case HarvesterClass.DCD_V5:
                        return 11 + ((int)Rarity * 2);
                    case HarvesterClass.DCD_V9:
                        return 11 + (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        public HarvesterClass Class { get { return _class; } }

        /// <summary>
        /// The base constructor stores rarity, durability and the two binding flags; this
        /// constructor adds only the class. Being protected internal, it lets code outside this
        /// assembly create items only through subclasses.
        /// </summary>
        protected internal HarvesterItem(HarvesterClass harvesterClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
            :base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = harvesterClass;
        }

        /// <summary>
        /// The base fields are written first and the class byte last, so any reader must consume
        /// them in the same order. The sbyte cast requires the class values to fit in a signed
        /// byte.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
        }

        /// <summary>
        /// The name comes from the class alone; rarity is shown in the subtitle instead.
        /// </summary>
        public override void AppendName(StringBuilder sb) { sb.Append(_class.Name()); }

        /// <summary>
        /// Finding the upgraded item is handed to HarvesterCache, given the engineering type and
        /// this item.
        /// </summary>
        public override EquipmentItem GetUpgrade(EngineeringType type) { return HarvesterCache.GetUpgrade(type, this); }
        /// <summary>
        /// Decides which engineering actions apply; GetUpgrade performs them.
        /// </summary>
        public override bool CanUpgrade(EngineeringType type)
        {
            // COMMON items, and anything ranked below UNCOMMON, cannot take any engineering
            // action.
            if (Rarity < ItemRarity.UNCOMMON) return false;
            switch (type)
            {
                case EngineeringType.REPAIR:
                    // Repair is allowed only for durability from 2 to 99; items at 100, and items
                    // at 1 or below, are refused.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.RARITY:
                    // A rarity upgrade stops once the item reaches ULTIMATE, the highest rank this
                    // check allows.
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    // Unbinding makes sense only for an item currently flagged NoDrop.
                    return NoDrop;
            }
            // Any engineering type not listed above is refused.
            return false;
        }

        /// <summary>
        /// Produces text such as the rarity name followed by " Harvester".
        /// </summary>
        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Harvester");
        }
        /// <summary>
        /// Shows the family capacity and the speed in seconds. The integer division by 1000 is
        /// exact, because HarvestSpeedMS is always a multiple of 1000; for example, 65000 ms prints
        /// as 65s.
        /// </summary>
        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(HarvestCapacity);
            sb.Append(" Harvest Capacity\n");
            sb.Append(HarvestSpeedMS/1000);
            sb.Append("s Harvest Speed");
        }
    }
}
