/*
 * Defines the engine kind of equipment item. The stored engine class picks which bonuses,
 * description text and icon an engine has, while rarity scales its credit value and most numeric
 * bonuses. EngineCache creates and shares instances. CanUpgrade checks upgrade requests here, and
 * EngineCache.GetUpgrade then builds the result. Write appends the class after the shared base
 * fields, in the order EngineCache reads them back.
 */
using System.Text;

namespace TheInfiniteBlack.Library.Items {
    public class EngineItem : EquipmentItem {
        private readonly EngineClass _class;

        public override ItemType Type {
            get { return ItemType.ENGINE; }
        }

        public override int EPCost {
            get {
                switch (_class) {
                    case EngineClass.GRAVITY:
                        return 0;
                    case EngineClass.SKIP:
                        return 0;
                    case EngineClass.FISSION:
                        return 0;
                    case EngineClass.IMPULSE:
                        return 0;
                    case EngineClass.FUSION:
                        return 0;
                    case EngineClass.NEUTRON:
                        return 0;
                    case EngineClass.STEALTH:
                        return 0;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// COMMON is a flat 2700; other rarities grow with the cube of the numeric rarity, so
        /// rarity 3 gives 27*5400 = 145800.
        /// </summary>
        public override int MaxCreditValue {
            get {
                if (Rarity == ItemRarity.COMMON) {
                    return 2700;
                }

                int rarity = (int) Rarity;
                return rarity*rarity*rarity*5400;
            }
        }

        public override string IconTag {
            get { return _class.IconTag(); }
        }

        /// <summary>
        /// Each branch yields 0, so AppendProsAndCons prints no movement line for any engine.
        /// </summary>
        public override int MoveSpeedMSAdjust {
            get {
                switch (_class) {
                    case EngineClass.GRAVITY:
                        return 0;
                    case EngineClass.SKIP:
                        return 0;
                    case EngineClass.FISSION:
                        return 0;
                    case EngineClass.IMPULSE:
                        return 0;
                    case EngineClass.FUSION:
                        return 0;
                    case EngineClass.NEUTRON:
                        return 0;
                    case EngineClass.STEALTH:
                        return 0;
                    default:
                        return 0;
                }
            }
        }

        public override int EPBonus {
            get {
                if (_class == EngineClass.GRAVITY) {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gravity, skip and stealth engines gain evasion equal to the numeric rarity, e.g. 3 at
        /// rarity 3; hit chance below is 1.5 times that, 4.5.
        /// </summary>
        public override float EvasionChance {
            get {
                switch (_class) {
                    case EngineClass.GRAVITY:
                    case EngineClass.SKIP:
                    case EngineClass.STEALTH:
                        return (int) Rarity;
                    default:
                        return 0;
                }
            }
        }

        public override float HitChance {
            get {
                switch (_class) {
                    case EngineClass.GRAVITY:
                    case EngineClass.SKIP:
                    case EngineClass.STEALTH:
                        return (int) Rarity*1.5f;
                    default:
                        return 0;
                }
            }
        }

        public override int ResourceCapacity {
            get { return (_class == EngineClass.FISSION) ? (int) Rarity : 0; }
        }

        public EngineClass Class {
            get { return _class; }
        }

        /// <summary>
        /// Only the class is stored here; rarity, durability and the flags live in the base.
        /// </summary>
        internal protected EngineItem(EngineClass engineClass, ItemRarity rarity, sbyte durability,
            bool noDrop,
            bool bindOnEquip)
            : base(rarity, durability, noDrop, bindOnEquip) {
            _class = engineClass;
        }

        /// <summary>
        /// Base fields go first and the class byte last; EngineCache.Get(IByteBuffer) reads the
        /// class after the flags, so this order must not change.
        /// </summary>
        public override void Write(IByteBuffer output) {
            base.Write(output);
            output.Write((sbyte) _class);
        }

        public override void AppendName(StringBuilder sb) {
            sb.Append(_class.Name());
        }

        public override EquipmentItem GetUpgrade(EngineeringType type) {
            return EngineCache.GetUpgrade(type, this);
        }

        /// <summary>
        /// Engines at COMMON or lower allow no engineering at all, not even deconstruction. Repair
        /// needs durability strictly between 1 and 100, rarity raising stops at ULTIMATE, unbinding
        /// needs the no-drop flag, and any other type is refused.
        /// </summary>
        public override bool CanUpgrade(EngineeringType type) {
            if (Rarity <= ItemRarity.COMMON) {
                return false;
            }
            switch (type) {
                case EngineeringType.DECONSTRUCT:
                    return true;

                case EngineeringType.REPAIR:
                    return Durability > 1 && Durability < 100;

                case EngineeringType.RARITY:
                    return Rarity < ItemRarity.ULTIMATE;

                case EngineeringType.UNBIND:
                    return NoDrop;
            }
            return false;
        }

        public override void AppendSubTitle(StringBuilder sb) {
            sb.Append(Rarity.Name());
            sb.Append(" Engine");
        }

        /// <summary>
        /// At rarity 3, gravity gives a 16% instant jump chance, skip a 21% durability loss chance,
        /// and neutron one dark matter per 6 jumps. Fission, impulse, fusion and any other class
        /// append nothing, so Description is empty for them.
        /// </summary>
        public override void AppendDescription(StringBuilder sb) {
            switch (_class) {
                case EngineClass.GRAVITY:
                    sb.Append(10 + ((int) Rarity)*2);
                    sb.Append("% Chance of Instant Jump");
                    break;

                case EngineClass.SKIP:
                    sb.Append("Very Fast Movement\n");
                    sb.Append(27 - (int) Rarity*2);
                    sb.Append("% Chance of Durability Loss");
                    break;

                case EngineClass.NEUTRON:
                    sb.Append("Very Fast Movement\n");
                    sb.Append("Burns 1 DarkMatter Every " + (3 + (int) Rarity) + " Jumps");
                    break;

                case EngineClass.STEALTH:
                    sb.Append("Silent Movement\nInvisible to Scanning");
                    break;
            }
        }
    }
}
