/*
 * Describes a special equipment item: a special class and a required ship class, on top of the
 * rarity, durability and binding kept by EquipmentItem. Nearly every stat property switches on the
 * class, scales a per-class formula by the numeric rarity value, and returns 0 for classes it does
 * not list. Serialization appends the class and ship after the base fields, and upgrades are
 * delegated to SpecialCache, so their results are shared cached instances. The weird alien
 * artifact is handled apart throughout: it fits any ship, cannot be repaired or upgraded, and has
 * its own description.
 */
using System.Text;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
	/*
	 * Special Items
	 */
	public class SpecialItem : EquipmentItem
	{
		private readonly SpecialClass _class;
		private readonly ShipClass _requiredShip;

		/// <summary>
		/// In the shown code these are built only by SpecialCache.Get, which keeps one instance per
		/// argument combination. The fields are readonly, so a shared instance cannot be changed
		/// through this class.
		/// </summary>
		protected internal SpecialItem(SpecialClass specialClass, ShipClass requiredShipClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
			: base(rarity, durability, noDrop, bindOnEquip)
		{
			_class = specialClass;
			_requiredShip = requiredShipClass;
		}

		public override void Write(IByteBuffer output)
		{
			// The two bytes after the base fields must stay in this order, because
			// SpecialCache.Get(IByteBuffer) reads the class before the ship class.
			base.Write(output);
			output.Write((sbyte) _class);
			output.Write((sbyte) _requiredShip);
		}

		public override ItemType Type
		{
			get { return ItemType.SPECIAL; }
		}

		public SpecialClass Class
		{
			get { return _class; }
		}

		public ShipClass RequiredShip
		{
			get { return _requiredShip; }
		}

		public override int MaxCreditValue
		{
			get
			{
				// Common items have a flat value. Any other rarity value is cubed and scaled: a
				// value of 2 gives 2*2*2*5800 = 46400, and a value of 3 gives 156600.
				if (Rarity == ItemRarity.COMMON)
				{
					return 2900;
				}
				var rarityVal = (int) Rarity;
				return (rarityVal*rarityVal*rarityVal)*5800;
			}
		}

		public override int EPCost
		{
			get { return 0; }
		}

		public override string IconTag
		{
			get { return _class.IconTag(); }
		}

		public override float MetalRepairMod
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.TECHNICIAN:
						// Only technicians get a metal repair modifier. Each rarity step above
						// value 1 adds 0.1.
						return 0.8f + ((float) Rarity - 1)*0.1f; // 0.8 -> 1.4
				}
				return 0;
			}
		}

		public override float OutgoingDamageMod
		{
			get
			{
				switch (_class)
				{
					// Technician and tank share a damage penalty that shrinks as rarity rises:
					// value 1 gives -0.8, and value 3 gives -0.8 + 2*0.05 = -0.7.
					case SpecialClass.TECHNICIAN:
					case SpecialClass.TANK:
						return -.8f + ((float) Rarity - 1)*0.05f; // -0.8 -> -0.5
					case SpecialClass.NOVA:
						return ((int) Rarity)*0.02f; // +2% -> 14%
					case SpecialClass.ADVANCED_MUNITIONS:
						return ((int) Rarity)*0.017f; // +1.7% -> 12%
				}
				return 0;
			}
		}

		public override float IncomingDamageMod
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.TANK:
						return -.5f - ((float) Rarity - 1)*0.02f; // -0.5 -> -0.62
					case SpecialClass.ADVANCED_SHIELDS:
						return ((int) Rarity)*-0.015f; // -1.5% -> -10.5%
				}
				return 0;
			}
		}

		public override int MoveSpeedMSAdjust
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.SCOUT:
						return ((int) Rarity)*-250; // -250 -> -1750
					case SpecialClass.ADVANCED_PROPULSION:
						return ((int) Rarity)*-143; // -143 -> -1001
				}
				return 0;
			}
		}

		public override int EPBonus
		{
			get
			{
				// The tiered bonuses rely on the ItemRarity declaration order, since each tier is
				// a range test with > and <=. For the battle ram, a rarity above ULTRA_RARE up to
				// LEGENDARY gives 1, up to PRECURSOR gives 2, and anything above that gives 3.
				switch (_class)
				{
					case SpecialClass.TANK:
						if (Rarity == ItemRarity.ULTIMATE)
							return 1;
						return 0;
					case SpecialClass.SCOUT:
					case SpecialClass.TRACTOR:
					case SpecialClass.NOVA:
						return 0;
					case SpecialClass.BATTLE_RAM:
						if (Rarity > ItemRarity.ULTRA_RARE && Rarity <= ItemRarity.LEGENDARY)
							return 1;
						if (Rarity > ItemRarity.LEGENDARY && Rarity <= ItemRarity.PRECURSOR)
							return 2;
						if (Rarity > ItemRarity.PRECURSOR)
							return 3;
						return 0;
					case SpecialClass.ALIEN_HUNTER:
					case SpecialClass.BOUNTY_HUNTER:
					case SpecialClass.DEFLECTOR:
						if (Rarity > ItemRarity.LEGENDARY && Rarity <= ItemRarity.PRECURSOR)
							return 1;
						if (Rarity > ItemRarity.PRECURSOR)
							return 2;
						return 0;
					case SpecialClass.WEIRD_ALIEN_ARTIFACT:
					case SpecialClass.GRAPPLING_HOOK:
						return 0;
					case SpecialClass.ADVANCED_CONSTRUCT:
						// Advanced construct starts at 2, gains 1 above LEGENDARY and another
						// above PRECURSOR, reaching 4.
						if (Rarity > ItemRarity.LEGENDARY)
						{
							if (Rarity > ItemRarity.PRECURSOR)
								return 4;
							return 3;
						}
						return 2;
					case SpecialClass.ADVANCED_SHIELDS:
					case SpecialClass.ADVANCED_PROPULSION:
						// The floor here is RARE, one tier lower than the ULTRA_RARE floor used
						// for electronics and munitions below.
						if (Rarity > ItemRarity.RARE && Rarity <= ItemRarity.PRECURSOR)
							return 1;
						if (Rarity > ItemRarity.PRECURSOR)
							return 2;
						return 0;
					case SpecialClass.ADVANCED_ELECTRONICS:
					case SpecialClass.ADVANCED_MUNITIONS:
						if (Rarity > ItemRarity.ULTRA_RARE && Rarity <= ItemRarity.PRECURSOR)
							return 1;
						if (Rarity > ItemRarity.PRECURSOR)
							return 2;
						return 0;
				}
				return 0;
			}
		}

		public override int ResourceCapacity
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_CONSTRUCT:
						return (int) Rarity*3; // 3 -> 21
				}
				return 0;
			}
		}

		public override float CriticalChance
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_ELECTRONICS:
						return (int) Rarity*1.5f; // 1.5 -> 10.5
				}
				return 0;
			}
		}

		public override float EvasionChance
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_SHIELDS:
					case SpecialClass.ADVANCED_PROPULSION:
						return (int) Rarity; // 1 -> 7
					case SpecialClass.SCOUT:
						return (int) Rarity*2f; // 2 -> 14
				}
				return 0;
			}
		}

		public override float HitChance
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_ELECTRONICS:
						return (int) Rarity*1.5f; // 1.5 -> 10.5
				}
				return 0;
			}
		}

		public override int MaxHullBonus
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_CONSTRUCT:
						return 143*(int) Rarity; // 143 -> 1001
					case SpecialClass.ADVANCED_SHIELDS:
						return 50*(int) Rarity; // 50 -> 350
				}
				return 0;
			}
		}

		public override float SplashChance
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_MUNITIONS:
						return (int) Rarity*2.5f; // 2.5 -> 17.5
				}
				return 0;
			}
		}

		public override float StunChance
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.TRACTOR:
						// A rarity value of 2 gives 2 + 2*3 = 8.
						return 2 + (int) Rarity*3; // 5 -> 23
				}
				return 0;
			}
		}

		public override int StunDurationMSAdjust
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.TRACTOR:
						// Measured in milliseconds: a rarity value of 2 gives 1000 + 2*750 = 2500.
						return 1000 + (int) Rarity*750; // 1.75s -> 6.25s
				}
				return 0;
			}
		}

		public override float GrappleChance
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.GRAPPLING_HOOK:
						return (int) Rarity*7; // 7 -> 49
				}
				return 0;
			}
		}

		public override float XpMod
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_CONSTRUCT:
						return (int) Rarity*0.01f; // 1.0% -> 7%
				}
				return 0;
			}
		}

		public override float CriticalDamageMod
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_ELECTRONICS:
						return (int) Rarity*0.03f; // 3% -> 21%
					case SpecialClass.ADVANCED_MUNITIONS:
						return (int) Rarity*0.06f; // 6% -> 42%
				}
				return 0;
			}
		}

		public override float StunResist
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_SHIELDS:
						return (int) Rarity*2.5f; // 2.5 -> 17.5
					case SpecialClass.SCOUT:
						return (int) Rarity*2f; // 2 -> 14
					case SpecialClass.ADVANCED_PROPULSION:
						return (int) Rarity*7.2f; // 7.2 -> 50.4
				}
				return 0;
			}
		}

		public override float GrappleResist
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.TANK:
						// Tank grapple resist is a step rather than a scale: 0 up to LEGENDARY, 15
						// above it, 30 above PRECURSOR.
						if (Rarity > ItemRarity.LEGENDARY)
						{
							if (Rarity > ItemRarity.PRECURSOR)
								return 30;
							return 15;
						}
						return 0;
					case SpecialClass.DEFLECTOR:
						return (int) Rarity; // 1 -> 7
					case SpecialClass.GRAPPLING_HOOK:
						return (int) Rarity*2f; // 2 -> 14
					case SpecialClass.ADVANCED_SHIELDS:
						return (int) Rarity*2.5f; // 2.5 -> 17.5
					case SpecialClass.ADVANCED_PROPULSION:
						return (int) Rarity*7.2f; // 7.2 -> 50.4
				}
				return 0;
			}
		}

		public override float CriticalResist
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_SHIELDS:
						return (int) Rarity*2.5f; // 2.5 -> 17.5
					case SpecialClass.ADVANCED_ELECTRONICS:
						return (int) Rarity*3; // 3 -> 21
				}
				return 0;
			}
		}

		public override float SplashResist
		{
			get
			{
				switch (_class)
				{
					case SpecialClass.ADVANCED_SHIELDS:
						return (int) Rarity*2.5f; // 2.5 -> 17.5
				}
				return 0;
			}
		}

		public override bool CanBeRepaired
		{
			get
			{
				// Artifacts are never repairable; every other class follows the base rule.
				return base.CanBeRepaired && _class != SpecialClass.WEIRD_ALIEN_ARTIFACT;
			}
		}

		public bool WorksInShip(ShipClass shipClass)
		{
			// The artifact ignores the ship requirement. Every other class defers to
			// ShipClass.CanUseEquipment with its required class.
			return _class == SpecialClass.WEIRD_ALIEN_ARTIFACT || _requiredShip.CanUseEquipment(shipClass);
		}

		public override void AppendName(StringBuilder sb)
		{
			sb.Append(_class.Name());
		}

		public override EquipmentItem GetUpgrade(EngineeringType type)
		{
			// Returns a cached instance, or null when CanUpgrade refuses the type or SpecialCache
			// has no mapping for it, as with DECONSTRUCT and UNBIND.
			return SpecialCache.GetUpgrade(type, this);
		}

		public override bool CanUpgrade(EngineeringType type)
		{
			// Artifacts, and items at or below COMMON, reject every engineering type.
			if (_class == SpecialClass.WEIRD_ALIEN_ARTIFACT || Rarity <= ItemRarity.COMMON)
				return false;
			switch (type)
			{
				case EngineeringType.DECONSTRUCT:
					return true;
				case EngineeringType.REPAIR:
					// Repair needs durability above 1 and below 100. SpecialCache then adds 10 and
					// clamps the result at 100.
					return Durability > 1 && Durability < 100;
				case EngineeringType.RANK_UP:
				case EngineeringType.RANK_DOWN:
					return false;
				case EngineeringType.CLASS_UP:
					return _requiredShip < ShipClass.All;
				case EngineeringType.CLASS_DOWN:
					return _requiredShip > ShipClass.TempTECH;
				case EngineeringType.RARITY:
					return Rarity < ItemRarity.ULTIMATE;
				case EngineeringType.UNBIND:
					// Unbind is offered only for no-drop items.
					return NoDrop;
				default:
					return false;
			}
		}

		public override void AppendSubTitle(StringBuilder sb)
		{
			sb.Append(Rarity.Name());
			sb.Append(" Special");
		}

		public override void AppendDescription(StringBuilder sb)
		{
			// The artifact gets no ship line. Other classes name their required class and, when
			// GetWyrdEquiv returns something other than None, add a second line for that
			// equivalent.
			if (_class != SpecialClass.WEIRD_ALIEN_ARTIFACT)
			{
				sb.Append(_requiredShip.Name());
				sb.Append("-Class Ships");

				var wyrdEquiv = _requiredShip.GetWyrdEquiv();
				if (wyrdEquiv != ShipClass.None)
				{
					sb.Append("\n");
					sb.Append(wyrdEquiv.Name());
					sb.Append(" Ships");
				}
			}

			switch (_class)
			{
				case SpecialClass.TECHNICIAN:
					sb.Append("\nFree GRAPPLED ships on repair");
					break;
				case SpecialClass.PROSPECTOR:
					sb.Append("\n");
					// Every figure is computed from the rarity value. A value of 2 gives a 10%
					// asteroid chance, a 10% kill bonus chance and 2x harvesting experience.
					sb.Append((2 + ((int) Rarity)*4)); // 6 -> 30
					sb.Append("% chance to not deplete asteroids\n");
					sb.Append((5*(int) Rarity)); // 5 -> 35
					sb.Append("% chance of resource bonus from kills\n");
					sb.Append((int) Rarity); // 1 -> 7
					sb.Append("x experience bonus from harvesting");
					break;
				case SpecialClass.SCOUT:
					sb.Append("\nDetects moving ships nearby\nReveals stealth movement direction");
					break;
				case SpecialClass.NOVA:
					sb.Append("\nDamage killers for ");
					sb.Append((40 + ((int) Rarity)*5)); // 45 -> 75
					sb.Append("% of their max hull\nImmune to Nova Device damage");
					break;
				case SpecialClass.BATTLE_RAM:
					sb.Append("\n");
					sb.Append((5*(int) Rarity)); // 5 -> 35
					sb.Append("% chance to RAM hostiles when moving");
					break;
				case SpecialClass.ALIEN_HUNTER:
					// The wording picks a tier by rarity, with Minor as the fallback for any
					// rarity not listed. Each branch ends with '+', so the damage percentage
					// appended next reads as a bonus.
					switch (Rarity)
					{
						case ItemRarity.RARE:
							sb.Append("\nResource and loot drop bonus\n+");
							break;
						case ItemRarity.ULTRA_RARE:
							sb.Append("\nEnhanced resource and loot drop bonus\n+");
							break;
						case ItemRarity.LEGENDARY:
							sb.Append("\nMajor resource and loot drop bonus\n+");
							break;
						case ItemRarity.PRECURSOR:
							sb.Append("\nSuperior resource and loot drop bonus\n+");
							break;
						case ItemRarity.ULTIMATE:
							sb.Append("\nUltimate resource and loot drop bonus\n+");
							break;
						default:
							sb.Append("\nMinor Resource and loot drop bonus\n+");
							break;
					}
					sb.Append((2*(int) Rarity)); // 2 -> 14
					sb.Append("% damage versus aliens");
					break;
				case SpecialClass.BOUNTY_HUNTER:
					sb.Append("\n+");
					sb.Append((2*(int) Rarity)); // 2 -> 14
					sb.Append("% damage versus Players and Pirates\n+XP for killing players\nRepairs your items on player kill");
					break;
				case SpecialClass.DEFLECTOR:
					sb.Append("\nSTUN deflected back at attackers\n");
					sb.Append((3*(int) Rarity)); // 3 -> 21
					sb.Append("% damage deflected back at attackers");
					break;
				case SpecialClass.WEIRD_ALIEN_ARTIFACT:
					sb.Append("\nIt emits a deep hum...\n...Curious.");
					break;
			}
		}
	}
}
