using System;
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Storage equipment. Resource capacity grows with base EP; holds also add one secondary stat
    /// chosen by their family letter: H hull, P movement, W damage, R metal repair.
    /// </summary>
    public class StorageItem : EquipmentItem
    {
        private readonly StorageClass _class;
        private readonly sbyte _baseEp;

        #region property
        public override ItemType Type { get { return ItemType.STORAGE; } }
        /// <summary>
        /// Holds are worth a quarter more than plain storage; common uses a flat formula, e.g. a
        /// common EP 5 hold is 1000 + 250 = 1250.
        /// </summary>
        public override Int32 MaxCreditValue
        {
            get
            {
                if(Family >= 0)
                {
                    if(Rarity == ItemRarity.COMMON) return 1000 + _baseEp * 50;
                    else return (int)Rarity * (int)Rarity * (int)Rarity * 2000 + _baseEp * 100 * (int)Rarity;
                }
                if(Rarity == ItemRarity.COMMON) return 800 + _baseEp * 50;
                else return (int)Rarity * (int)Rarity * (int)Rarity * 1600 + _baseEp * 100 * (int)Rarity;
            }
        }
        /// <summary>
        /// Higher rarity lowers the EP cost, floored at zero, e.g. EP 5 at rarity 3 costs 3.
        /// </summary>
        public override int EPCost { get  { int ep = _baseEp - (int)Rarity + 1; return ep > 0 ? ep : 0; } }
        public override String IconTag { get { return _class.IconTag(); } }

        /// <summary>
        /// Capacity is a per-class rate times base EP, e.g. a second generation hold at EP 10 gives
        /// 40; the crates hold the most but slow the ship down.
        /// </summary>
        public override int ResourceCapacity
        {
            get
            {
                switch(_class)
                {
                    case StorageClass.BasicStorage: return 4 * _baseEp;
                    case StorageClass.BigCrate: return 7 * _baseEp;
                    case StorageClass.ReallyBigCrate: return 9 * _baseEp;
                    default:
                        if(Family < 0) return 0;
                        return (Generation == 1 ? 5 : 4) * _baseEp;
                }
            }
        }
        public override Int32 MoveSpeedMSAdjust
        {
            get
            {
                switch(_class)
                {
                    case StorageClass.BigCrate: return 100 * _baseEp;
                    case StorageClass.ReallyBigCrate: return 200 * _baseEp;
                    default:
                        // P holds shorten the cooldown, e.g. P205 at rarity 3 gives -(5 + 3) * 20 =
                        // -160 ms.
                        if(Family == 1) return -(Level + (int)Rarity) * 10 * Generation;
                        return 0;
                }
            }
        }
        public override Int32 MaxHullBonus
        {
            get
            {
                if(Family == 0) return (Level + (int)Rarity) * 10 * Generation;
                return 0;
            }
        }
        public override float OutgoingDamageMod
        {
            get
            {
                if(Family == 2) return (Level + (int)Rarity) * 0.002f * Generation;
                return 0f;
            }
        }
        public override float MetalRepairMod
        {
            get
            {
                if(Family == 3) return (Level + (int)Rarity) * 0.004f * Generation;
                return 0f;
            }
        }

        /// <summary>
        /// Hold family from the StorageClass values: the lettered holds HoldH1A to HoldR2G (-126 to
        /// -103) come in blocks of six per family, the numbered holds HoldH102 to HoldR225 (-102 to
        /// 89) in blocks of 48. 0 is H, 1 P, 2 W, 3 R, and -1 any storage that is not a hold.
        /// </summary>
        private int Family
        {
            get
            {
                int value = (int)_class;
                if(value >= (int)StorageClass.HoldH1A && value <= (int)StorageClass.HoldR2G) return (value - (int)StorageClass.HoldH1A) / 6;
                if(value >= (int)StorageClass.HoldH102 && value <= (int)StorageClass.HoldR225) return (value - (int)StorageClass.HoldH102) / 48;
                return -1;
            }
        }
        /// <summary>
        /// The digit after the family letter, 1 or 2; lettered holds alternate H1A, H2A, H1B and so
        /// on, numbered holds come in blocks of 24. Second generation holds trade a fifth of the
        /// capacity for twice the secondary stat.
        /// </summary>
        private int Generation
        {
            get
            {
                int value = (int)_class;
                if(value >= (int)StorageClass.HoldH1A && value <= (int)StorageClass.HoldR2G) return (value - (int)StorageClass.HoldH1A) % 2 + 1;
                if(value >= (int)StorageClass.HoldH102 && value <= (int)StorageClass.HoldR225) return (value - (int)StorageClass.HoldH102) / 24 % 2 + 1;
                return 0;
            }
        }
        /// <summary>
        /// Model number: the lettered holds are all model 1, HoldH102 is 2 and HoldH125 is 25.
        /// </summary>
        private int Level
        {
            get
            {
                int value = (int)_class;
                if(value >= (int)StorageClass.HoldH1A && value <= (int)StorageClass.HoldR2G) return 1;
                if(value >= (int)StorageClass.HoldH102 && value <= (int)StorageClass.HoldR225) return (value - (int)StorageClass.HoldH102) % 24 + 2;
                return 0;
            }
        }

        public StorageClass Class { get { return _class; } }
        public sbyte BaseEP { get { return _baseEp; } }
        #endregion

        protected internal StorageItem(StorageClass storageClass, sbyte baseEp, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = storageClass;
            _baseEp = baseEp;
        }
        /// <summary>
        /// Class then base EP after the base fields, the order StorageCache.Get reads them.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
            output.Write(_baseEp);
        }
        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
            sb.Append(" ");
            // NUMERALS is indexed directly by base EP, as for armor.
            sb.Append(Util.NUMERALS[_baseEp]);
        }
        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return StorageCache.GetUpgrade(type, this);
        }
        /// <summary>
        /// Rarity 1 or below allows no engineering at all.
        /// </summary>
        public override bool CanUpgrade(EngineeringType type)
        {
            if(Rarity <= ItemRarity.COMMON) return false;
            switch(type)
            {
                case EngineeringType.DECONSTRUCT: return true;
                // Durability 1 or less cannot be repaired, and 100 is already full.
                case EngineeringType.REPAIR: return Durability > 1 && Durability < 100;
                // StorageCache steps base EP by one; these bounds stop it at 30 and keep the EP
                // cost at 1 or more.
                case EngineeringType.RANK_UP: return _baseEp < 30;
                case EngineeringType.RANK_DOWN: return EPCost > 1;
                case EngineeringType.RARITY: return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND: return NoDrop;
                default: return false;
            }
        }
        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Storage");
        }
        public override void AppendDescription(StringBuilder sb)
        {
        }
    }
}
