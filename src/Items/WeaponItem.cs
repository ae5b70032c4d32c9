using System;
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Weapon equipment. Damage grows with base EP. The seven standard weapons (AUTO_CANNON to
    /// HELLCANNON) have nothing else; every advanced (BURST_CANNON to MATTER_INVERTER) and named
    /// weapon adds one secondary stat that grows with base EP and rarity.
    /// </summary>
    public class WeaponItem : EquipmentItem
    {
        private readonly WeaponClass _class;
        private readonly sbyte _baseEp;

        #region property
        public override ItemType Type { get { return ItemType.WEAPON; } }
        /// <summary>
        /// Same shape as armor: advanced weapons are worth about 1.4 times a standard one and named
        /// weapons double, e.g. a rare EP 5 standard weapon is 27 * 2800 + 1500 = 77100.
        /// </summary>
        public override Int32 MaxCreditValue
        {
            get
            {
                int rate = Tier == 2 ? 5600 : Tier == 1 ? 4000 : 2800;
                if(Rarity == ItemRarity.COMMON) return rate / 2 + _baseEp * 50;
                else return (int)Rarity * (int)Rarity * (int)Rarity * rate + _baseEp * 100 * (int)Rarity;
            }
        }
        /// <summary>
        /// Higher rarity lowers the EP cost, floored at zero, e.g. EP 5 at rarity 3 costs 3.
        /// </summary>
        public override int EPCost { get  { int ep = _baseEp - (int)Rarity + 1; return ep > 0 ? ep : 0; } }
        public override String IconTag { get { return _class.IconTag(); } }

        /// <summary>
        /// Damage of one hit: a per-class rate times base EP, e.g. a rail gun at EP 10 hits for
        /// 300. The standard weapons climb from 24 to 36 per EP in WeaponClass order.
        /// </summary>
        private int Damage
        {
            get
            {
                switch(Tier)
                {
                    case 0: return (24 + 2 * (int)_class) * _baseEp;
                    case 1: return 30 * _baseEp;
                    case 2: return 38 * _baseEp;
                    default: return 0;
                }
            }
        }

        /// <summary>
        /// 0 for the seven standard weapons (values 0 to 6), 1 for the advanced ones (10 to 27),
        /// 2 for the named ones (30 and up); NULL gives -1.
        /// </summary>
        private int Tier
        {
            get
            {
                int value = (int)_class;
                return value < 0 ? -1 : value < 10 ? 0 : value < 30 ? 1 : 2;
            }
        }

        public override float SplashChance
        {
            get
            {
                switch(_class)
                {
                    case WeaponClass.BURST_CANNON:
                    case WeaponClass.PROTON_LAUNCHER:
                        // E.g. EP 10 at rarity 4 gives 7.
                        return (_baseEp + (int)Rarity) / 2f;
                    case WeaponClass.RAPTURE:
                    case WeaponClass.GLORY:
                    case WeaponClass.OBLIVION:
                    case WeaponClass.HORROR:
                    case WeaponClass.RUIN:
                    case WeaponClass.CATACLYSM:
                    case WeaponClass.TORMENT:
                    case WeaponClass.SMOLDER:
                    case WeaponClass.DESTRUCTION:
                        // Named weapons get one and a half times the advanced rate, so 10.5 for the
                        // same EP and rarity.
                        return (_baseEp + (int)Rarity) * 0.75f;
                    default: return 0f;
                }
            }
        }
        public override float HitChance
        {
            get
            {
                switch(_class)
                {
                    case WeaponClass.FUSION_BEAM:
                    case WeaponClass.PHASER:
                        return (_baseEp + (int)Rarity) / 2f;
                    case WeaponClass.FRENZY:
                    case WeaponClass.SILENCE:
                    case WeaponClass.EXODUS:
                    case WeaponClass.DARKNESS:
                    case WeaponClass.AGONY:
                    case WeaponClass.PROPHECY:
                    case WeaponClass.RADIANCE:
                    case WeaponClass.ANIMUS:
                    case WeaponClass.PAIN:
                        return (_baseEp + (int)Rarity) * 0.75f;
                    default: return 0f;
                }
            }
        }
        public override float CriticalChance
        {
            get
            {
                switch(_class)
                {
                    case WeaponClass.GAUSS_CANNON:
                    case WeaponClass.MESON_BLASTER:
                    case WeaponClass.OMEGA_RIFLE:
                        return (_baseEp + (int)Rarity) / 2f;
                    case WeaponClass.SUCCUBUS:
                    case WeaponClass.BANSHEE:
                    case WeaponClass.BASILISK:
                    case WeaponClass.HARPY:
                    case WeaponClass.WYVERN:
                    case WeaponClass.VIPER:
                        return (_baseEp + (int)Rarity) * 0.75f;
                    default: return 0f;
                }
            }
        }
        public override float StunChance
        {
            get
            {
                switch(_class)
                {
                    case WeaponClass.ACCELERATOR:
                    case WeaponClass.RAIL_GUN:
                    case WeaponClass.DISRUPTOR:
                    case WeaponClass.GRAVITY_SMASHER:
                        return (_baseEp + (int)Rarity) / 2.5f;
                    case WeaponClass.PENATRATOR:
                    case WeaponClass.SERPENT:
                    case WeaponClass.HYDRA:
                    case WeaponClass.FIRECAT:
                        return (_baseEp + (int)Rarity) * 0.6f;
                    default: return 0f;
                }
            }
        }
        public override float CriticalDamageMod
        {
            get
            {
                switch(_class)
                {
                    case WeaponClass.ION_CANNON:
                    case WeaponClass.PLASMA_LANCE:
                    case WeaponClass.MATTER_INVERTER:
                        // E.g. EP 10 at rarity 5 gives 15 * 0.02 = 0.3.
                        return (_baseEp + (int)Rarity) * 0.02f;
                    case WeaponClass.OPHIDIAN:
                    case WeaponClass.BEHEMOTH:
                    case WeaponClass.GARGOYLE:
                    case WeaponClass.KRAKEN:
                    case WeaponClass.DRAGON:
                        return (_baseEp + (int)Rarity) * 0.03f;
                    default: return 0f;
                }
            }
        }
        /// <summary>
        /// MUTILATOR to ERADICATOR, the named weapons numbered 70 and up.
        /// </summary>
        public override float GrappleChance { get { return _class >= WeaponClass.MUTILATOR ? (_baseEp + (int)Rarity) * 0.75f : 0f; } }

        public WeaponClass Class { get { return _class; } }
        public sbyte BaseEP { get { return _baseEp; } }
        #endregion

        protected internal WeaponItem(WeaponClass weaponClass, sbyte baseEp, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = weaponClass;
            _baseEp = baseEp;
        }
        /// <summary>
        /// Class then base EP after the base fields, the order WeaponCache.Get reads them.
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
            return WeaponCache.GetUpgrade(type, this);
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
                // WeaponCache steps base EP by one; these bounds stop it at 30 and keep the EP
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
            sb.Append(" Weapon");
        }
        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(Damage);
            sb.Append(" Damage per Hit");
        }
    }
}
