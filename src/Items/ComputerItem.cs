/*
 * A computer equipment item whose stats all come from two stored values: its computer class and
 * the rarity kept by the base item. Each stat getter switches on the class and runs the integer
 * value of Rarity through a linear formula. Classes that a stat does not list give zero for that
 * stat. The order of ComputerClass members matters: comparisons against WARRIOR_MK_4, A1_WARRIOR
 * and A2_WARRIOR split classes into four tiers, and both the price cap and the subtitle use that
 * split. Write adds the class and the required ship after the base fields. Upgrades are looked up
 * in ComputerCache and gated by CanUpgrade.
 */
using System.Text;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
    public class ComputerItem : EquipmentItem
    {
        /// <summary>
        /// Selects which branch of every stat switch applies. It is set once in the constructor and
        /// never changes, so each stat is a pure function of this class and Rarity.
        /// </summary>
        private readonly ComputerClass _class;
        /// <summary>
        /// Ship class this computer is restricted to. WorksInShip, the CLASS_UP/CLASS_DOWN checks,
        /// serialization and the description text all read it.
        /// </summary>
        private readonly ShipClass _requiredShip;

        public override ItemType Type
        {
            get { return ItemType.COMPUTER; }
        }

        public override int EPCost
        {
            get { return 0; }
        }

        public override int MaxCreditValue
        {
            get
            {
                // The chained comparisons depend on ComputerClass being ordered as base MK
                // classes, then A1, A2 and A3 classes. For example, any A1 class is above
                // WARRIOR_MK_4 but not above A1_WARRIOR, so its base cap is 4800.
                int max = (_class <= ComputerClass.WARRIOR_MK_4) ? 3600 :
                    (_class <= ComputerClass.A1_WARRIOR) ? 4800 :
                    (_class <= ComputerClass.A2_WARRIOR) ? 6000 : 7200;
                // A common item skips the cubic scaling and gets half the tier base, so a common
                // base-tier computer caps at 1800.
                if (Rarity == ItemRarity.COMMON)
                {
                    return max / 2;
                }
                int multi = (int)Rarity;
                // The cap grows with the cube of the rarity's integer value. For example, an A1
                // computer with (int)Rarity of 3 caps at 4800 * 3 * 3 * 3 = 129600.
                return max * multi * multi * multi;
            }
        }

        public override string IconTag
        {
            get { return _class.IconTag(); }
        }

        // Sage
        // Toil
        // Havok
        // Cabal
        // Agent
        // Drone
        // Warrior

        // XpMod
        public override float XpMod
        {
            get
            {
                // Sage classes get a positive bonus. The other listed classes get a penalty that
                // shrinks as rarity rises.
                switch (_class)
                {
                    case ComputerClass.SAGE_MK_1:
                    case ComputerClass.SAGE_MK_2:
                    case ComputerClass.SAGE_MK_3:
                    case ComputerClass.SAGE_MK_4:
                        // Base sage bonus plus one hundredth per rarity step; with (int)Rarity of
                        // 4 this gives 0.06 + 0.04 = 0.10.
                        return 0.06f + ((int)Rarity * 0.01f);

                    case ComputerClass.TOIL_MK_1:
                    case ComputerClass.HAVOK_MK_1:
                    case ComputerClass.CABAL_MK_1:
                    case ComputerClass.CABAL_MK_3:
                    case ComputerClass.AGENT_MK_1:
                    case ComputerClass.DRONE_MK_1:
                    case ComputerClass.WARRIOR_MK_1:
                        // The penalty is negative below a rarity value of 7, exactly zero at 7
                        // (0.07 - 0.07), and a small bonus above it.
                        return ((int)Rarity * 0.01f) - 0.07f;

                    case ComputerClass.A1_SAGE:
                        return 0.06f + ((int)Rarity * 0.015f);

                    case ComputerClass.A2_SAGE:
                        return 0.065f + ((int)Rarity * 0.02f);

                    case ComputerClass.A3_SAGE:
                        return 0.07f + ((int)Rarity * 0.025f);

                    case ComputerClass.A1_HAVOK:
                    case ComputerClass.A1_CABAL:
                    case ComputerClass.A1_WARRIOR:
                    case ComputerClass.A2_HAVOK:
                    case ComputerClass.A2_CABAL:
                    case ComputerClass.A2_WARRIOR:
                    case ComputerClass.A3_HAVOK:
                    case ComputerClass.A3_CABAL:
                    case ComputerClass.A3_WARRIOR:
                        // Crosses zero at a rarity value of 7 as well, since 7 * 0.05 - 0.35 = 0,
                        // but it moves five times as fast as the base-tier penalty: at 5 it is
                        // -0.10.
                        return ((int)Rarity * 0.05f) - 0.35f;

                    default:
                        return 0;
                }
            }
        }

        // EPBonus
        public override int EPBonus
        {
            get
            {
                // EPBonus is the one stat here that only steps between two whole values. The
                // base-tier Toil classes switch at a rarity value of 5, and every tech-tier class
                // switches at 7.
                switch (_class)
                {
                    case ComputerClass.TOIL_MK_1:
                    case ComputerClass.TOIL_MK_2:
                    case ComputerClass.TOIL_MK_3:
                    case ComputerClass.TOIL_MK_4:
                        // Rarity values 0 to 4 give one point; 5 and above give two.
                        return ((int)Rarity < 5) ? 1 : 2;

                    case ComputerClass.A1_TOIL:
                        return ((int)Rarity < 7) ? 2 : 3;

                    case ComputerClass.A1_SAGE:
                    case ComputerClass.A1_HAVOK:
                    case ComputerClass.A1_CABAL:
                    case ComputerClass.A1_AGENT:
                    case ComputerClass.A1_DRONE:
                    case ComputerClass.A1_WARRIOR:
                        // The A1 non-Toil classes sit one point below A1 Toil at every rarity, and
                        // the A2 and A3 groups keep the same one-point gap.
                        return ((int)Rarity < 7) ? 1 : 2;

                    case ComputerClass.A2_TOIL:
                        return ((int)Rarity < 7) ? 3 : 4;

                    case ComputerClass.A2_SAGE:
                    case ComputerClass.A2_HAVOK:
                    case ComputerClass.A2_CABAL:
                    case ComputerClass.A2_AGENT:
                    case ComputerClass.A2_DRONE:
                    case ComputerClass.A2_WARRIOR:
                        return ((int)Rarity < 7) ? 2 : 3;

                    case ComputerClass.A3_TOIL:
                        return ((int)Rarity < 7) ? 4 : 5;

                    case ComputerClass.A3_SAGE:
                    case ComputerClass.A3_HAVOK:
                    case ComputerClass.A3_CABAL:
                    case ComputerClass.A3_AGENT:
                    case ComputerClass.A3_DRONE:
                    case ComputerClass.A3_WARRIOR:
                        return ((int)Rarity < 7) ? 3 : 4;

                    default:
                        return 0;
                }
            }
        }

        // HitChance
        public override float HitChance
        {
            get
            {
                // Havok classes add hit chance. Several MK_4 classes lose hit chance until the
                // rarity value reaches 10.
                switch (_class)
                {
                    case ComputerClass.HAVOK_MK_1:
                    case ComputerClass.HAVOK_MK_2:
                    case ComputerClass.HAVOK_MK_3:
                    case ComputerClass.HAVOK_MK_4:
                        // With (int)Rarity of 4 this gives 8.0 + 6.0 = 14.0.
                        return 8.0f + ((int)Rarity * 1.5f);

                    case ComputerClass.SAGE_MK_4:
                    case ComputerClass.TOIL_MK_4:
                    case ComputerClass.CABAL_MK_4:
                    case ComputerClass.AGENT_MK_4:
                    case ComputerClass.DRONE_MK_4:
                        // This is integer subtraction widened to float, so a rarity value of 6
                        // gives -4.0 and 10 gives exactly zero.
                        return (int)Rarity - 10;

                    case ComputerClass.A1_HAVOK:
                        // Each higher tech tier raises both the base and the per-rarity step:
                        // 8/1.75, then 10/2.0, then 12/2.25.
                        return 8.0f + ((int)Rarity * 1.75f);

                    case ComputerClass.A2_HAVOK:
                        return 10.0f + ((int)Rarity * 2.0f);

                    case ComputerClass.A3_HAVOK:
                        return 12.0f + ((int)Rarity * 2.25f);

                    default:
                        return 0;
                }
            }
        }

        //CriticalChance
        public override float CriticalChance
        {
            get
            {
                // Cabal classes gain critical chance. Agent and Drone MK_4 and the tech-tier Toil
                // and Agent classes carry a penalty that rises toward zero.
                switch (_class)
                {
                    case ComputerClass.CABAL_MK_1:
                    case ComputerClass.CABAL_MK_2:
                    case ComputerClass.CABAL_MK_3:
                    case ComputerClass.CABAL_MK_4:
                        return 6.0f + (int)Rarity;

                    case ComputerClass.AGENT_MK_4:
                    case ComputerClass.DRONE_MK_4:
                        // Zero at a rarity value of 7 (3.5 - 3.5). At 5 it is -1.0.
                        return ((int)Rarity * 0.5f) - 3.5f;

                    case ComputerClass.A1_CABAL:
                        return 6.0f + ((int)Rarity * 2.0f);

                    case ComputerClass.A2_CABAL:
                        return 6.0f + ((int)Rarity * 2.5f);

                    case ComputerClass.A3_CABAL:
                        return 6.0f + ((int)Rarity * 3.0f);

                    case ComputerClass.A1_TOIL:
                    case ComputerClass.A1_AGENT:
                    case ComputerClass.A2_TOIL:
                    case ComputerClass.A2_AGENT:
                    case ComputerClass.A3_TOIL:
                    case ComputerClass.A3_AGENT:
                        // Zero at a rarity value of 7 (21 - 21) and moves 3 points per step, so a
                        // rarity value of 5 gives -6.0 and 9 gives +6.0.
                        return ((int)Rarity * 3.0f) - 21.0f;

                    default:
                        return 0;
                }
            }
        }

        //EvasionChance
        public override float EvasionChance
        {
            get
            {
                // Agent classes are the main evasion source. Several other classes take penalties
                // that reach zero at a rarity value of 10 or 7.
                switch (_class)
                {
                    case ComputerClass.SAGE_MK_3:
                    case ComputerClass.TOIL_MK_3:
                    case ComputerClass.HAVOK_MK_3:
                    case ComputerClass.CABAL_MK_3:
                    case ComputerClass.DRONE_MK_3:
                    case ComputerClass.WARRIOR_MK_3:
                        // Integer result widened to float; zero only once the rarity value reaches
                        // 10.
                        return (int)Rarity - 10;

                    case ComputerClass.TOIL_MK_1:
                    case ComputerClass.CABAL_MK_4:
                    case ComputerClass.WARRIOR_MK_4:
                        // Zero at a rarity value of 7; with 4 it is -3.
                        return (int)Rarity - 7;

                    case ComputerClass.AGENT_MK_3:
                        // AGENT_MK_3 has a larger per-rarity step (1.5) than the other base-tier
                        // Agents (1.0). With a rarity value of 4 it gives 12.0, against 10.0 for
                        // them.
                        return 6.0f + ((int)Rarity * 1.5f);

                    case ComputerClass.AGENT_MK_1:
                    case ComputerClass.AGENT_MK_2:
                    case ComputerClass.AGENT_MK_4:
                        return 6.0f + (int)Rarity;

                    case ComputerClass.A1_AGENT:
                        return 6.0f + ((int)Rarity * 1.25f);

                    case ComputerClass.A2_AGENT:
                        return 8.0f + ((int)Rarity * 2.0f);

                    case ComputerClass.A3_AGENT:
                        return 10.0f + ((int)Rarity * 3.0f);

                    case ComputerClass.A1_SAGE:
                    case ComputerClass.A1_DRONE:
                    case ComputerClass.A2_SAGE:
                    case ComputerClass.A2_DRONE:
                    case ComputerClass.A3_SAGE:
                    case ComputerClass.A3_DRONE:
                        // The same 3-per-step curve as the tech-tier critical-chance penalty. It
                        // is zero at a rarity value of 7 and -6.0 at 5.
                        return ((int)Rarity * 3.0f) - 21.0f;

                    default:
                        return 0;
                }
            }
        }

        //SplashChance
        public override float SplashChance
        {
            get
            {
                // Drone classes provide splash chance, rising in base and step at each tech tier.
                // Three base-tier classes lose splash chance until the rarity value reaches 7.
                switch (_class)
                {
                    case ComputerClass.SAGE_MK_1:
                    case ComputerClass.HAVOK_MK_4:
                    case ComputerClass.CABAL_MK_1:
                        return (int)Rarity - 7;

                    case ComputerClass.DRONE_MK_1:
                    case ComputerClass.DRONE_MK_2:
                    case ComputerClass.DRONE_MK_3:
                    case ComputerClass.DRONE_MK_4:
                        // All four base Drone marks share one curve; with a rarity value of 3 this
                        // is 4.0 + 6.0 = 10.0.
                        return 4.0f + ((int)Rarity * 2.0f);

                    case ComputerClass.A1_DRONE:
                        return 6.0f + ((int)Rarity * 2.5f);

                    case ComputerClass.A2_DRONE:
                        return 8.0f + ((int)Rarity * 3.0f);

                    case ComputerClass.A3_DRONE:
                        return 10.0f + ((int)Rarity * 3.5f);

                    default:
                        return 0;
                }
            }
        }

        //MetalRepairMod
        public override float MetalRepairMod
        {
            get
            {
                // Most listed classes take a repair penalty that rises with rarity. Only the
                // tech-tier Drones get a bonus at every rarity.
                switch (_class)
                {
                    case ComputerClass.SAGE_MK_1:
                    case ComputerClass.HAVOK_MK_4:
                    case ComputerClass.WARRIOR_MK_4:
                        // Stays negative until a rarity value of 10 (0.10 - 0.10). With 7 it is
                        // -0.03.
                        return (((int)Rarity * 0.01f) - 0.1f);

                    case ComputerClass.SAGE_MK_4:
                    case ComputerClass.TOIL_MK_4:
                    case ComputerClass.HAVOK_MK_1:
                    case ComputerClass.CABAL_MK_2:
                    case ComputerClass.DRONE_MK_3:
                    case ComputerClass.WARRIOR_MK_2:
                        // Zero at a rarity value of 7; the same shape as the base-tier XpMod
                        // penalty.
                        return (((int)Rarity * 0.01f) - 0.07f);

                    case ComputerClass.A1_SAGE:
                    case ComputerClass.A1_HAVOK:
                    case ComputerClass.A2_SAGE:
                    case ComputerClass.A2_HAVOK:
                    case ComputerClass.A3_SAGE:
                    case ComputerClass.A3_HAVOK:
                        // Three hundredths per step, zero at 7; with 5 it is -0.06.
                        return (((int)Rarity * 0.03f) - 0.21f);

                    case ComputerClass.A1_DRONE:
                        return 0.01f + ((int)Rarity * 0.01f);

                    case ComputerClass.A2_DRONE:
                        // With a rarity value of 5 this gives 0.02 + 0.07 = 0.09.
                        return 0.02f + ((int)Rarity * 0.014f);

                    case ComputerClass.A3_DRONE:
                        return 0.02f + ((int)Rarity * 0.026f);

                    default:
                        return 0;
                }
            }
        }

        //OutgoingDamageMod
        public override float OutgoingDamageMod
        {
            get
            {
                // Only Warrior classes change outgoing damage, and every formula here is positive
                // for any non-negative rarity value.
                switch (_class)
                {
                    case ComputerClass.WARRIOR_MK_1:
                    case ComputerClass.WARRIOR_MK_2:
                    case ComputerClass.WARRIOR_MK_3:
                    case ComputerClass.WARRIOR_MK_4:
                        // With a rarity value of 4 this gives 0.02 + 0.04 = 0.06.
                        return 0.02f + ((int)Rarity * 0.01f);

                    case ComputerClass.A1_WARRIOR:
                        return (int)Rarity * 0.016f;

                    case ComputerClass.A2_WARRIOR:
                        return (int)Rarity * 0.019f;

                    case ComputerClass.A3_WARRIOR:
                        return (int)Rarity * 0.024f;

                    default:
                        return 0;
                }
            }
        }

        //IncomingDamageMod
        public override float IncomingDamageMod
        {
            get
            {
                // Depending on the class, incoming damage can go up or down. Tech-tier Toil values
                // fall below zero as rarity rises, and the other formulas cross zero at a rarity
                // value of 7.
                switch (_class)
                {
                    case ComputerClass.SAGE_MK_2:
                    case ComputerClass.TOIL_MK_2:
                    case ComputerClass.HAVOK_MK_2:
                    case ComputerClass.DRONE_MK_1:
                    case ComputerClass.WARRIOR_MK_1:
                        // Negative below a rarity value of 7, zero at 7, positive above it.
                        return ((int)Rarity * 0.01f) - 0.07f;

                    case ComputerClass.A1_TOIL:
                        // Scales downward from zero: a rarity value of 6 gives -0.03 for A1, and
                        // the step grows to -0.006 and -0.007 for A2 and A3.
                        return (int)Rarity * -0.005f;

                    case ComputerClass.A2_TOIL:
                        return (int)Rarity * -0.006f;

                    case ComputerClass.A3_TOIL:
                        return (int)Rarity * -0.007f;

                    case ComputerClass.A1_WARRIOR:
                    case ComputerClass.A2_WARRIOR:
                    case ComputerClass.A3_WARRIOR:
                        // This runs the other way from the base-tier formula above: positive below
                        // a rarity value of 7, zero at 7, negative above it. With 5 it gives 0.14
                        // - 0.10 = 0.04.
                        return 0.14f - ((int)Rarity * 0.02f);

                    default:
                        return 0;
                }
            }
        }

        //ResourceCapacity
        public override int ResourceCapacity
        {
            get
            {
                // Integer capacity change. The base-tier and Cabal/Agent penalties reach zero at a
                // rarity value of 7, while tech-tier Drones always gain.
                switch (_class)
                {
                    case ComputerClass.TOIL_MK_3:
                    case ComputerClass.HAVOK_MK_3:
                    case ComputerClass.AGENT_MK_1:
                    case ComputerClass.AGENT_MK_3:
                    case ComputerClass.DRONE_MK_2:
                    case ComputerClass.WARRIOR_MK_3:
                        return -7 + (int)Rarity;

                    case ComputerClass.A1_DRONE:
                    case ComputerClass.A2_DRONE:
                    case ComputerClass.A3_DRONE:
                        return (int)Rarity * 2;

                    case ComputerClass.A1_CABAL:
                    case ComputerClass.A1_AGENT:
                    case ComputerClass.A2_CABAL:
                    case ComputerClass.A2_AGENT:
                    case ComputerClass.A3_CABAL:
                    case ComputerClass.A3_AGENT:
                        // Four slots per rarity step, so a rarity value of 5 gives -8 and 7 gives
                        // 0.
                        return -28 + (4 * (int)Rarity);

                    default:
                        return 0;
                }
            }
        }

        //MoveSpeedMSAdjust
        public override int MoveSpeedMSAdjust
        {
            get
            {
                // Value in milliseconds. The first group and the tech-tier Toils add time that
                // shrinks to zero at a rarity value of 7. Havok and tech-tier Sage values start at
                // zero and grow more negative with rarity.
                switch (_class)
                {
                    case ComputerClass.SAGE_MK_2:
                    case ComputerClass.SAGE_MK_3:
                    case ComputerClass.TOIL_MK_2:
                    case ComputerClass.CABAL_MK_2:
                    case ComputerClass.AGENT_MK_2:
                    case ComputerClass.AGENT_MK_3:
                    case ComputerClass.DRONE_MK_2:
                    case ComputerClass.WARRIOR_MK_2:
                        // With a rarity value of 4 this gives 2100 - 1200 = 900; at 7 it is 0.
                        return 2100 - (300 * (int)Rarity);

                    case ComputerClass.HAVOK_MK_1:
                    case ComputerClass.HAVOK_MK_2:
                    case ComputerClass.HAVOK_MK_3:
                    case ComputerClass.HAVOK_MK_4:
                        return -100 * (int)Rarity;

                    case ComputerClass.A1_TOIL:
                        // All three tech-tier Toils share this formula; with a rarity value of 5
                        // it gives 400.
                        return 1400 - (200 * (int)Rarity);

                    case ComputerClass.A1_SAGE:
                        return -50 * (int)Rarity;

                    case ComputerClass.A1_HAVOK:
                        // The Havok step grows by 25 per tier (-100, -125, -150, -175). With a
                        // rarity value of 4, A1 gives -500.
                        return -125 * (int)Rarity;

                    case ComputerClass.A2_SAGE:
                        return -75 * (int)Rarity;

                    case ComputerClass.A2_TOIL:
                        return 1400 - (200 * (int)Rarity);

                    case ComputerClass.A2_HAVOK:
                        return -150 * (int)Rarity;

                    case ComputerClass.A3_SAGE:
                        return -100 * (int)Rarity;

                    case ComputerClass.A3_TOIL:
                        return 1400 - (200 * (int)Rarity);

                    case ComputerClass.A3_HAVOK:
                        return -175 * (int)Rarity;

                    default:
                        return 0;
                }
            }
        }

        //StunResist
        public override float StunResist
        {
            get
            {
                // Only tech-tier Toil and Agent classes resist stun. The value is rarity times a
                // factor that rises with tier, and A3 Agent is ahead of A3 Toil.
                switch (_class)
                {
                    case ComputerClass.A1_TOIL:
                    case ComputerClass.A1_AGENT:
                        // Integer multiply widened to float; a rarity value of 6 gives 6.0.
                        return (int)Rarity * 1;

                    case ComputerClass.A2_TOIL:
                    case ComputerClass.A2_AGENT:
                        return (int)Rarity * 1.5f;

                    case ComputerClass.A3_TOIL:
                        return (int)Rarity * 2;

                    case ComputerClass.A3_AGENT:
                        return (int)Rarity * 2.5f;

                    default:
                        return 0;
                }
            }
        }

        //GrappleResist
        public override float GrappleResist
        {
            get
            {
                // Same pattern as StunResist, with Drone taking Agent's place: A3 Drone uses 2.5
                // against A3 Toil's 2.
                switch (_class)
                {
                    case ComputerClass.A1_TOIL:
                    case ComputerClass.A1_DRONE:
                        return (int)Rarity * 1;

                    case ComputerClass.A2_TOIL:
                    case ComputerClass.A2_DRONE:
                        return (int)Rarity * 1.5f;

                    case ComputerClass.A3_TOIL:
                        return (int)Rarity * 2;

                    case ComputerClass.A3_DRONE:
                        return (int)Rarity * 2.5f;

                    default:
                        return 0;
                }
            }
        }

        //CriticalResist
        public override float CriticalResist
        {
            get
            {
                // Same pattern with Warrior as the partner class; A2 Toil and A2 Warrior share the
                // 1.5 factor.
                switch (_class)
                {
                    case ComputerClass.A1_TOIL:
                    case ComputerClass.A1_WARRIOR:
                        return (int)Rarity * 1;

                    case ComputerClass.A2_TOIL:
                    case ComputerClass.A2_WARRIOR:
                        return (int)Rarity * 1.5f;

                    case ComputerClass.A3_TOIL:
                        return (int)Rarity * 2;

                    case ComputerClass.A3_WARRIOR:
                        return (int)Rarity * 2.5f;

                    default:
                        return 0;
                }
            }
        }

        //SplashResist
        public override float SplashResist
        {
            get
            {
                // Only tech-tier Toil classes resist splash; for example, a rarity value of 4
                // gives 4, 6 or 8 for A1, A2 and A3.
                switch (_class)
                {
                    case ComputerClass.A1_TOIL:
                        return (int)Rarity * 1;

                    case ComputerClass.A2_TOIL:
                        return (int)Rarity * 1.5f;

                    case ComputerClass.A3_TOIL:
                        return (int)Rarity * 2;

                    default:
                        return 0;
                }
            }
        }

        public ComputerClass Class
        {
            get { return _class; }
        }

        public ShipClass RequiredShip
        {
            get { return _requiredShip; }
        }

        /// <summary>
        /// Only this assembly or derived types can create instances. Durability, no-drop and
        /// bind-on-equip go to the base item, and the two values kept here drive every stat above.
        /// </summary>
        protected internal ComputerItem(ComputerClass computerClass, ShipClass requiredShipClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
            : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = computerClass;
            _requiredShip = requiredShipClass;
        }

        public bool WorksInShip(ShipClass shipClass)
        {
            // Whether the equipment may be used is decided by the required ship class's
            // CanUseEquipment against the candidate ship, not by a plain equality check.
            return _requiredShip.CanUseEquipment(shipClass);
        }

        /// <summary>
        /// The write order is base fields, then class, then required ship. Anything reading this
        /// data must use the same order, and each enum value has to fit in a signed byte.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
            output.Write((sbyte)_requiredShip);
        }

        public override void AppendName(StringBuilder sb)
        {
            // Only the class name is written; rarity and tier go into the subtitle.
            sb.Append(_class.Name());
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            // The upgraded item comes from ComputerCache using the engineering type and this item.
            // Callers can use CanUpgrade first to see whether the operation is allowed.
            return ComputerCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Common rarity, or anything ordered below it, blocks every engineering operation,
            // including deconstruction.
            if (Rarity <= ItemRarity.COMMON)
            {
                return false;
            }

            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;

                case EngineeringType.REPAIR:
                    // Repair is allowed only when durability is strictly between 1 and 100, so
                    // values of 1 and 100 are both refused.
                    return (Durability > 1 && Durability < 100);

                case EngineeringType.RANK_UP:
                    // RANK_UP and RANK_DOWN break out of the switch and reach the final false, so
                    // computers never allow them.
                    break;

                case EngineeringType.RANK_DOWN:
                    break;

                case EngineeringType.CLASS_UP:
                    // These depend on ShipClass ordering: raising the class stops at All, and
                    // lowering stops at TempTECH.
                    return _requiredShip < ShipClass.All;

                case EngineeringType.CLASS_DOWN:
                    return _requiredShip > ShipClass.TempTECH;

                case EngineeringType.RARITY:
                    // Rarity can be raised until it reaches ULTIMATE.
                    return Rarity < ItemRarity.ULTIMATE;

                case EngineeringType.UNBIND:
                    // Unbinding is allowed only for items flagged no-drop.
                    return NoDrop;
            }
            // Reached by the two rank operations and by any engineering type not listed above.
            return false;
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());

            // These tier cutoffs match MaxCreditValue, so the label a player sees and the price
            // tier always agree. For example, any A2 class gets " Tech II Computer".
            if (_class <= ComputerClass.WARRIOR_MK_4)
            {
                sb.Append(" Computer");
            }
            else if (_class <= ComputerClass.A1_WARRIOR)
            {
                sb.Append(" Tech I Computer");
            }
            else if (_class <= ComputerClass.A2_WARRIOR)
            {
                sb.Append(" Tech II Computer");
            }
            else
            {
                sb.Append(" Tech III Computer");
            }
        }

        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(_requiredShip.Name());
            sb.Append("-Class Ships");
            // A second line is added only when the required ship class has a Wyrd equivalent other
            // than None. Otherwise the description is the single "-Class Ships" line.
            ShipClass wyrdEquiv = _requiredShip.GetWyrdEquiv();
            if (wyrdEquiv != ShipClass.None)
            {
                sb.Append("\n");
                sb.Append(wyrdEquiv.Name());
                sb.Append(" Ships");
            }
        }
    }
}
