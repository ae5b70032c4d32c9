/*
 * Represents one armor item as a fixed set of values: class and base EP, plus the rarity,
 * durability and binding flags kept by the base type. Every combat and economy stat is derived
 * from these through per-class switch tables. Most formulas combine _baseEp with the integer value
 * of Rarity, and any class not listed in a switch contributes zero. Write puts the class byte and
 * then EP after the base fields, which is the order ArmorCache.Get(IByteBuffer) reads them in.
 * Upgrade queries are handed back to ArmorCache.
 */
using System;
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    public class ArmorItem : EquipmentItem
    {
        private readonly ArmorClass _class;
        private readonly sbyte _baseEp;

        #region property
        public override ItemType Type { get { return ItemType.ARMOR; } }
        /// <summary>
        /// Gambit classes use larger constants. A common gambit at EP 4 is 2200 + 200 = 2400. A
        /// gambit with rarity value 2 at EP 4 is 8 × 4400 + 4 × 100 × 2 = 36000, against 8 × 2400 +
        /// 800 = 20000 for other classes.
        /// </summary>
        public override Int32 MaxCreditValue
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.AEGIS_GAMBIT:
                    case ArmorClass.AJAX_GAMBIT:
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.KISMET_GAMBIT:
                        if(Rarity == ItemRarity.COMMON) return 2200 + _baseEp * 50;
                        else return (int)Rarity * (int)Rarity * (int)Rarity * 4400 + _baseEp * 100 * (int)Rarity;
                    default:
                        if(Rarity == ItemRarity.COMMON) return 1200 + _baseEp * 50;
                        else return (int)Rarity * (int)Rarity * (int)Rarity * 2400 + _baseEp * 100 * (int)Rarity;
                }
            }
        }
        /// <summary>
        /// Each rarity step above value 1 lowers the cost by one, with a floor of zero. EP 5 at
        /// rarity value 3 costs 3, and EP 1 at rarity value 4 gives −2, clamped to 0.
        /// </summary>
        public override int EPCost { get  { int ep = _baseEp - (int)Rarity + 1; return ep > 0 ? ep : 0; } }
        public override String IconTag { get { return _class.IconTag(_baseEp); } }

        /// <summary>
        /// Only the four gambit classes add one EP; every other class adds none.
        /// </summary>
        public override int EPBonus
		{
			get
			{
				switch(this.Class)
				{
				case ArmorClass.AEGIS_GAMBIT:
				case ArmorClass.AJAX_GAMBIT:
				case ArmorClass.CITADEL_GAMBIT:
				case ArmorClass.KISMET_GAMBIT:
					return 1;
				default:
					return 0;
				}
			}
		}
		/// <summary>
		/// Three classes get −250 per EP and three get +250 per EP, so EP 4 gives −1000 or +1000.
		/// All others give 0.
		/// </summary>
		public override Int32 MoveSpeedMSAdjust
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.EXOPRENE_SHIELD:
                    case ArmorClass.TITANIUM_HULL:
                    case ArmorClass.DIAMOND_ARMOR:
                        return -250 * _baseEp;
                    case ArmorClass.CARBIDE_HULL:
                    case ArmorClass.HOLOCRINE_SHIELD:
                    case ArmorClass.OSMIUM_ARMOR:
                        return 250 * _baseEp;
                    default: return 0;
                }
            }
        }
        /// <summary>
        /// Only the three shield classes listed get this modifier, and it depends only on rarity.
        /// Rarity value 3 gives 0.21.
        /// </summary>
        public override float MetalRepairMod
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.EXOPRENE_SHIELD:
                    case ArmorClass.CYTOPLAST_SHIELD:
                    case ArmorClass.HOLOCRINE_SHIELD:
                        return (int)Rarity * 0.07f;
                    default: return 0f;
                }
            }
        }
        
        /// <summary>
        /// This uses float division by 270. EP 10 at rarity value 3 gives 13 / 270, about 0.048.
        /// </summary>
        public override float OutgoingDamageMod
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.AEGIS_GAMBIT:
                        return (_baseEp + (float)Rarity) / 270f;
                    default: return 0f;
                }
            }
        }
        /// <summary>
        /// d and n are integers, so the tiny float comparison simply tests for a positive value.
        /// Citadel and Kismet at EP 5 with rarity value 3 give 7 × 0.01 = 0.07, and Ajax and Aegis
        /// give half of that, 0.035. The hull classes get a negative modifier only above rarity
        /// value 3; rarity 5 gives −0.04.
        /// </summary>
        public override float IncomingDamageMod
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.KISMET_GAMBIT:
                        var d = _baseEp * 2 - (int)Rarity;
                        if(d > 0.00000001f) return d * 0.01f;
                        return 0;
                    case ArmorClass.AJAX_GAMBIT:
                    case ArmorClass.AEGIS_GAMBIT:
                        var n = _baseEp * 2 - (int)Rarity;
                        if(n > 0.00000001f) return n * 0.005f;
                        return 0;
                    case ArmorClass.TITANIUM_HULL:
                    case ArmorClass.COMPOSITE_HULL:
                    case ArmorClass.CARBIDE_HULL:
                        if((int)Rarity > 3) return ((int)Rarity - 3) * -0.02f;
                        return 0f;
                    default: return 0f;
                }
            }
        }

        /// <summary>
        /// Hull bonus is linear in EP with a fixed multiplier per class. For example, Carbide Hull
        /// at EP 10 gives 4050 and Kismet Gambit at EP 10 gives 500.
        /// </summary>
        public override Int32 MaxHullBonus
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.TITANIUM_HULL:
						return 215 * _baseEp;
                    case ArmorClass.COMPOSITE_HULL:
                        return 310 * _baseEp;
                    case ArmorClass.CARBIDE_HULL:
                        return 405 * _baseEp;
                    case ArmorClass.EXOPRENE_SHIELD:
						return 210 * _baseEp;
					case ArmorClass.CYTOPLAST_SHIELD:
					case ArmorClass.AJAX_GAMBIT:
					case ArmorClass.CITADEL_GAMBIT:
						return 305 * _baseEp;
					case ArmorClass.HOLOCRINE_SHIELD:
                        return 400 * _baseEp;
                    case ArmorClass.DIAMOND_ARMOR:
						return 220 * _baseEp;
                    case ArmorClass.THORIUM_ARMOR:
                        return 315 * _baseEp;
                    case ArmorClass.OSMIUM_ARMOR:
						return 410 * _baseEp;
					case ArmorClass.AEGIS_GAMBIT:
						return 275 * _baseEp;
					case ArmorClass.KISMET_GAMBIT:
						return 50 * _baseEp;
					default: return 0;
                }
            }
        }

        public override float CriticalDamageMod
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.KISMET_GAMBIT:
                        return (_baseEp + (int)Rarity) * 0.03f;
                    default: return 0f;
                }
            }
        }
        /// <summary>
        /// This returns the raw sum of EP and rarity, not a fraction like the *Mod properties. EP 6
        /// at rarity value 2 gives 8.
        /// </summary>
        public override float CriticalChance
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.CITADEL_GAMBIT:
                        return _baseEp + (int)Rarity;
                    default: return 0f;
                }
            }
        }
        /// <summary>
        /// The first group uses float division, so EP 5 gives 2.5. The opposing group loses the
        /// full EP, so EP 5 gives −5.
        /// </summary>
        public override float EvasionChance
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.EXOPRENE_SHIELD:
                    case ArmorClass.TITANIUM_HULL:
                    case ArmorClass.DIAMOND_ARMOR: return _baseEp / 2f;
                    case ArmorClass.CARBIDE_HULL:
                    case ArmorClass.HOLOCRINE_SHIELD:
                    case ArmorClass.OSMIUM_ARMOR: return -_baseEp;
                    default: return 0f;
                }
            }
        }
        public override float SplashChance
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.AEGIS_GAMBIT: return _baseEp + (int)Rarity;
                    default: return 0f;
                }
            }
        }
        public override float GrappleChance
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.AJAX_GAMBIT: return (_baseEp + (int)Rarity) / 2f;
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
                    // The sum is divided by 2.5, so EP 7 at rarity value 3 gives 10 / 2.5 = 4.
                    case ArmorClass.AJAX_GAMBIT: return (_baseEp + (int)Rarity) / 2.5f;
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
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.KISMET_GAMBIT: return (_baseEp + (int)Rarity) / 2f;
                    default: return 0f;
                }
            }
        }
        /// <summary>
        /// This and the other resist properties below halve EP plus rarity with float division. EP
        /// 4 at rarity value 3 gives 3.5.
        /// </summary>
        public override float StunResist
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.DIAMOND_ARMOR:
                    case ArmorClass.THORIUM_ARMOR:
                    case ArmorClass.OSMIUM_ARMOR: return (_baseEp + (int)Rarity) / 2f;
                    default: return 0f;
                }
            }
        }
        public override float GrappleResist
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.TITANIUM_HULL:
                    case ArmorClass.COMPOSITE_HULL:
                    case ArmorClass.CARBIDE_HULL: return (_baseEp + (int)Rarity) / 2f;
                    default: return 0f;
                }
            }
        }
        public override float CriticalResist
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.EXOPRENE_SHIELD:
                    case ArmorClass.CYTOPLAST_SHIELD:
                    case ArmorClass.HOLOCRINE_SHIELD: return (_baseEp + (int)Rarity) / 2f;
                    default: return 0f;
                }
            }
        }
        public override float SplashResist
        {
            get
            {
                switch(_class)
                {
                    case ArmorClass.DIAMOND_ARMOR:
                    case ArmorClass.THORIUM_ARMOR:
                    case ArmorClass.OSMIUM_ARMOR: return (_baseEp + (int)Rarity) / 2f;
                    default: return 0f;
                }
            }
        }

        public ArmorClass Class { get { return _class; } }
        public sbyte BaseEP { get { return _baseEp; } }
        #endregion
        
        /// <summary>
        /// Construction is limited to this assembly and derived types. ArmorCache.Get is the path
        /// that reuses instances.
        /// </summary>
        protected internal ArmorItem(ArmorClass armorClass, sbyte baseEp, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = armorClass;
            _baseEp = baseEp;
        }
        /// <summary>
        /// The base fields go first, then the class byte, then EP. Changing this order would break
        /// ArmorCache.Get(IByteBuffer).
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
            // EP is used directly as an index into Util.NUMERALS, so it must lie within that
            // table.
            sb.Append(Util.NUMERALS[_baseEp]);
        }
        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return ArmorCache.GetUpgrade(type, this);
        }
        /// <summary>
        /// Rarity of COMMON or below blocks every operation, including DECONSTRUCT. REPAIR needs
        /// durability strictly between 1 and 100.
        /// </summary>
        public override bool CanUpgrade(EngineeringType type)
        {
            if(Rarity <= ItemRarity.COMMON) return false;
            switch(type)
            {
                case EngineeringType.DECONSTRUCT: return true;
                case EngineeringType.REPAIR: return Durability > 1 && Durability < 100;
                case EngineeringType.RANK_UP: return _baseEp < 30;
                // Rank-down is judged on EPCost, not on BaseEP. EP 5 at rarity value 3 has cost 3,
                // so it is allowed. EP 3 at rarity value 3 has cost 1, so it is blocked.
                case EngineeringType.RANK_DOWN: return EPCost > 1;
                case EngineeringType.RARITY: return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND: return NoDrop;
                default: return false;
            }
        }
        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Armor");
        }
        public override void AppendDescription(StringBuilder sb)
        {
        }
    }
}
