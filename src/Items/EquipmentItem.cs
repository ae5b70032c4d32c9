/*
 * Holds the state common to all equipment (rarity, durability, and the no-drop and bind-on-equip
 * flags) and derives prices, auction and repair rules, engineering costs and display text from it.
 * Subclasses supply the item type, base credit value, stat bonuses and the name, subtitle and
 * description pieces. The base assembles these into long names and pros and cons lists through
 * StringBuilder helpers. Write serializes the shared fields, and Execute reverses it by reading
 * the type byte and handing the rest of the buffer to the matching per-type cache. All four fields
 * are readonly, so an item never changes after construction.
 */
using System;
using System.Text;

namespace TheInfiniteBlack.Library.Items {
    public abstract class EquipmentItem {
        /// <summary>
        /// Set once in the constructor and never changed; caches such as EngineCache hand the same
        /// instance to many callers, which depends on this.
        /// </summary>
        private readonly bool _bindOnEquip;
        private readonly sbyte _durability;
        private readonly bool _noDrop;
        private readonly ItemRarity _rarity;

        public abstract ItemType Type {
            get;
        }

        public abstract int EPCost {
            get;
        }

        /// <summary>
        /// The plain form has no markup but includes durability: the rarity name, a space, the
        /// bracketed item name, then a space and the durability with a percent sign. ToString
        /// returns the same text.
        /// </summary>
        public string LongName {
            get {
                StringBuilder builder = new StringBuilder(200);
                AppendLongName(builder, false, true);
                return builder.ToString();
            }
        }

        /// <summary>
        /// Weapons, armor and storage count only from UNCOMMON up; every other type counts at any
        /// rarity.
        /// </summary>
        public bool IsOfNote {
            get {
                return (Type != ItemType.WEAPON && Type != ItemType.ARMOR && Type != ItemType.STORAGE) ||
                       (Rarity >= ItemRarity.UNCOMMON);
            }
        }

        /// <summary>
        /// Float division after the integer credit value: 145800 gives 145800/2000 = 72.9, times
        /// 0.01 = 0.729.
        /// </summary>
        public float DeconstructRewardPointValue {
            get { return ActualCreditValue/2000f*0.01f; }
        }

        /// <summary>
        /// All three must hold: UNCOMMON or better, durability above 15, and not no-drop;
        /// durability 15 itself is refused.
        /// </summary>
        public bool CanAuction {
            get { return Rarity >= ItemRarity.UNCOMMON && _durability > 15 && !_noDrop; }
        }

        /// <summary>
        /// Three percent of the current value, multiplied before dividing so integer division loses
        /// less, then capped at 15000: 145800 gives 4374, and from 500000 up the result is 15000.
        /// </summary>
        public int AuctionPostCost {
            get {
                int postCost = ActualCreditValue*3/100;
                return (postCost > 15000) ? 15000 : postCost;
            }
        }

        /// <summary>
        /// Scales the subclass's full value by durability percent with truncation: 43200 at
        /// durability 50 gives 21600, and durability 0 gives 0. The other price properties build on
        /// this.
        /// </summary>
        public int ActualCreditValue {
            get { return MaxCreditValue*_durability/100; }
        }

        public int ActualBlackDollarValue {
            get { return GetBlackDollarValue(ActualCreditValue); }
        }

        /// <summary>
        /// A tenth of the current value, truncated, e.g. 21600 gives 2160.
        /// </summary>
        public int StarPortSellValue {
            get { return ActualCreditValue/10; }
        }

        /// <summary>
        /// Five levels per rarity step above 1: numeric rarity 3 needs level 10, and rarity 1 gives
        /// 0, which AppendProsAndCons does not print.
        /// </summary>
        public int RequiredLevel {
            get { return ((int) Rarity - 1)*5; }
        }

        public abstract int MaxCreditValue {
            get;
        }

        public abstract string IconTag {
            get;
        }

        /// <summary>
        /// The stat defaults below are 0; AppendProsAndCons prints nothing for a zero stat, so a
        /// subclass shows only the stats it overrides.
        /// </summary>
        public virtual int EPBonus {
            get { return 0; }
        }

        public virtual int ResourceCapacity {
            get { return 0; }
        }

        public virtual int MoveSpeedMSAdjust {
            get { return 0; }
        }

        public virtual float MetalRepairMod {
            get { return 0f; }
        }

        public virtual float OutgoingDamageMod {
            get { return 0f; }
        }

        public virtual float IncomingDamageMod {
            get { return 0f; }
        }

        public virtual float XpMod {
            get { return 0f; }
        }

        public virtual int MaxHullBonus {
            get { return 0; }
        }

        public virtual float CriticalDamageMod {
            get { return 0f; }
        }

        public virtual float CriticalChance {
            get { return 0f; }
        }

        public virtual float EvasionChance {
            get { return 0f; }
        }

        public virtual float SplashChance {
            get { return 0f; }
        }

        public virtual float GrappleChance {
            get { return 0f; }
        }

        public virtual float StunChance {
            get { return 0f; }
        }

        public virtual int StunDurationMSAdjust {
            get { return 0; }
        }

        public virtual float HitChance {
            get { return 0f; }
        }

        public virtual float StunResist {
            get { return 0f; }
        }

        public virtual float GrappleResist {
            get { return 0f; }
        }

        public virtual float CriticalResist {
            get { return 0f; }
        }

        public virtual float SplashResist {
            get { return 0f; }
        }

        /// <summary>
        /// Matches the repair test in EngineItem.CanUpgrade: durability strictly between 1 and 100
        /// and rarity above COMMON, so durability 1 or 100 cannot be repaired.
        /// </summary>
        public virtual bool CanBeRepaired {
            get { return _durability > 1 && _durability < 100 && Rarity > ItemRarity.COMMON; }
        }

        public string SubTitle {
            get {
                // SubTitle and Description both delegate to the subclass's append method on a
                // fresh builder; the capacity is only a starting size.
                StringBuilder builder = new StringBuilder(25);
                AppendSubTitle(builder);
                return builder.ToString();
            }
        }

        public string Description {
            get {
                StringBuilder builder = new StringBuilder(30);
                AppendDescription(builder);
                return builder.ToString();
            }
        }

        /// <summary>
        /// Each access builds both lists and keeps one, so reading Pros and then Cons runs
        /// AppendProsAndCons twice.
        /// </summary>
        public string Pros {
            get {
                StringBuilder pros = new StringBuilder(100);
                StringBuilder cons = new StringBuilder(100);
                AppendProsAndCons(pros, cons);
                return pros.ToString();
            }
        }

        public string Cons {
            get {
                StringBuilder pros = new StringBuilder(100);
                StringBuilder cons = new StringBuilder(100);
                AppendProsAndCons(pros, cons);
                return cons.ToString();
            }
        }

        public ItemIcon Icon {
            get { return ItemIconHelper.GetIcon(this); }
        }

        public ItemRarity Rarity {
            get { return _rarity; }
        }

        public sbyte Durability {
            get { return _durability; }
        }

        public bool NoDrop {
            get { return _noDrop; }
        }

        public bool BindOnEquip {
            get { return _bindOnEquip; }
        }

        /// <summary>
        /// Protected internal lets subclasses and code in this assembly construct items. Values are
        /// stored without checks, so durability is kept exactly as given.
        /// </summary>
        internal protected EquipmentItem(ItemRarity rarity, sbyte durability, bool noDrop,
            bool bindOnEquip) {
            _rarity = rarity;
            _durability = durability;
            _noDrop = noDrop;
            _bindOnEquip = bindOnEquip;
        }

        public abstract void AppendSubTitle(StringBuilder sb);

        public abstract void AppendDescription(StringBuilder sb);

        /// <summary>
        /// Layout: type, rarity, durability, the no-drop flag, then a bind byte (0x7f for true,
        /// -128 for false) only when no-drop is false. Subclasses call this first and append their
        /// own fields, and EngineCache.Get reads them back in this order.
        /// </summary>
        public virtual void Write(IByteBuffer output) {
            output.Write((sbyte) Type);
            output.Write((sbyte) _rarity);
            output.Write(_durability);
            output.Write(_noDrop);

            if (!_noDrop) {
                output.Write(_bindOnEquip ? (sbyte) 0x7f : (sbyte) -128);
            }
        }

        /// <summary>
        /// Reads every stat once into locals, then appends one line per nonzero stat. Favourable
        /// values go to pros, with an explicit + for positives; unfavourable ones go to cons and
        /// carry their own minus sign. A newline is added before a line only when the builder
        /// already has text, so neither list starts with a blank line. Builders passed in need not
        /// be empty, and new lines follow any existing text.
        /// </summary>
        public void AppendProsAndCons(StringBuilder pros, StringBuilder cons) {
            int ep = EPBonus;
            int resource = ResourceCapacity;
            int maxHull = MaxHullBonus;
            // Move speed and stun duration are integer milliseconds held as float, so they use the
            // same dead-band tests and seconds formatting as the other float stats.
            float moveSpeed = MoveSpeedMSAdjust;
            float metalRepair = MetalRepairMod;
            float critical = CriticalChance;
            float criticalDamage = CriticalDamageMod;
            float evasion = EvasionChance;
            float hit = HitChance;
            float splash = SplashChance;
            float outgoing = OutgoingDamageMod;
            float incoming = IncomingDamageMod;
            float xp = XpMod;
            int requiredLevel = RequiredLevel;
            float stun = StunChance;
            float stunDuration = StunDurationMSAdjust;
            float grapple = GrappleChance;
            float stunResist = StunResist;
            float grappleResist = GrappleResist;
            float critResist = CriticalResist;
            float splashResist = SplashResist;

            // Whole-number stats need no dead band: any value above 0 is a pro and any below is a
            // con, e.g. a gravity engine's EPBonus of 1 prints "+1 EquipPoints".
            if (ep > 0) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(ep);
                pros.Append(" EquipPoints");
            }
            else if (ep < 0) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(ep);
                cons.Append(" EquipPoints");
            }

            // A fission engine at rarity 3 prints "+3 Resource Capacity" here.
            if (resource > 0) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(resource);
                pros.Append(" Resource Capacity");
            }
            else if (resource < 0) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(resource);
                cons.Append(" Resource Capacity");
            }
            if (maxHull > 0) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(maxHull);
                pros.Append(" Hull Capacity");
            }
            else if (maxHull < 0) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(maxHull);
                cons.Append(" Hull Capacity");
            }

            // Movement cooldown is inverted, so a negative adjustment is a pro: -500 ms prints as
            // "-0.5s Movement Cooldown". The band of 0.0000001 either side of zero keeps zero and
            // float noise out of both lists.
            if (moveSpeed < -0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append((moveSpeed/1000f).ToString("#,0.##"));
                pros.Append("s Movement Cooldown");
            }
            else if (moveSpeed > 0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append("+");
                cons.Append((moveSpeed/1000f).ToString("#,0.##"));
                cons.Append("s Movement Cooldown");
            }

            // Fractional modifiers are shown as percentages: 0.15 prints as "+15% Metal Hull
            // Repair". The format "#,0.##" groups thousands and keeps at most two decimals, so
            // 1234.567 becomes 1,234.57, with separators from the current culture.
            if (metalRepair > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append((metalRepair*100f).ToString("#,0.##"));
                pros.Append("% Metal Hull Repair");
            }
            else if (metalRepair < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append((metalRepair*100f).ToString("#,0.##"));
                cons.Append("% Metal Hull Repair");
            }

            // Chances are printed as stored, not scaled: a critical chance of 2.5 prints as "+2.5
            // Critical Chance".
            if (critical > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(critical.ToString("#,0.##"));
                pros.Append(" Critical Chance");
            }
            else if (critical < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(critical.ToString("#,0.##"));
                cons.Append(" Critical Chance");
            }

            if (criticalDamage > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append((criticalDamage*100f).ToString("#,0.##"));
                pros.Append("% Critical Damage");
            }
            else if (criticalDamage < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append((criticalDamage*100f).ToString("#,0.##"));
                cons.Append("% Critical Damage");
            }

            // Evasion and hit chance print raw: a gravity engine at rarity 4 shows "+4 Evasion"
            // and "+6 Hit Chance".
            if (evasion > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(evasion.ToString("#,0.##"));
                pros.Append(" Evasion");
            }
            else if (evasion < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(evasion.ToString("#,0.##"));
                cons.Append(" Evasion");
            }

            if (hit > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(hit.ToString("#,0.##"));
                pros.Append(" Hit Chance");
            }
            else if (hit < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(hit.ToString("#,0.##"));
                cons.Append(" Hit Chance");
            }

            if (splash > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(splash.ToString("#,0.##"));
                pros.Append(" Splash Chance");
            }
            else if (splash < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(splash.ToString("#,0.##"));
                cons.Append(" Splash Chance");
            }

            // An outgoing damage modifier of 0.25 shows as "+25% Damage", and -0.25 goes to cons
            // as "-25% Damage".
            if (outgoing > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append((outgoing*100f).ToString("#,0.##"));
                pros.Append("% Damage");
            }
            else if (outgoing < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append((outgoing*100f).ToString("#,0.##"));
                cons.Append("% Damage");
            }

            // Incoming damage is inverted like movement: -0.1 is a pro shown as "-10% Damage
            // Reduction", while 0.1 is a con shown as "+10% Damage Vulnerability".
            if (incoming < -0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append((incoming*100f).ToString("#,0.##"));
                pros.Append("% Damage Reduction");
            }
            else if (incoming > 0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append("+");
                cons.Append((incoming*100f).ToString("#,0.##"));
                cons.Append("% Damage Vulnerability");
            }

            if (xp > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append((xp*100f).ToString("#,0.##"));
                pros.Append("% XP Gain");
            }
            else if (xp < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append((xp*100f).ToString("#,0.##"));
                cons.Append("% XP Gain");
            }

            if (stun > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(stun.ToString("#,0.##"));
                pros.Append(" Stun Chance");
            }
            else if (stun < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(stun.ToString("#,0.##"));
                cons.Append(" Stun Chance");
            }

            // Milliseconds become seconds: 1500 prints as "+1.5s Stun Duration".
            if (stunDuration > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append((stunDuration/1000f).ToString("#,0.##"));
                pros.Append("s Stun Duration");
            }
            else if (stunDuration < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append((stunDuration/1000f).ToString("#,0.##"));
                cons.Append("s Stun Duration");
            }

            if (grapple > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(grapple.ToString("#,0.##"));
                pros.Append(" Grapple Chance");
            }
            else if (grapple < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(grapple.ToString("#,0.##"));
                cons.Append(" Grapple Chance");
            }

            if (stunResist > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(stunResist.ToString("#,0.##"));
                pros.Append(" Stun Resist");
            }
            else if (stunResist < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(stunResist.ToString("#,0.##"));
                cons.Append(" Stun Resist");
            }

            if (grappleResist > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(grappleResist.ToString("#,0.##"));
                pros.Append(" Grapple Resist");
            }
            else if (grappleResist < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(grappleResist.ToString("#,0.##"));
                cons.Append(" Grapple Resist");
            }

            if (critResist > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(critResist.ToString("#,0.##"));
                pros.Append(" Critical Resist");
            }
            else if (critResist < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(critResist.ToString("#,0.##"));
                cons.Append(" Critical Resist");
            }

            if (splashResist > 0.0000001f) {
                if (pros.Length > 0) {
                    pros.AppendLine();
                }
                pros.Append("+");
                pros.Append(splashResist.ToString("#,0.##"));
                pros.Append(" Splash Resist");
            }
            else if (splashResist < -0.0000001f) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append(splashResist.ToString("#,0.##"));
                cons.Append(" Splash Resist");
            }

            // Required level is always a con and is printed only above 0.
            if (requiredLevel > 0) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append("Requires Level ");
                cons.Append(requiredLevel);
            }

            // With the base CanBeRepaired this fires only at durability 1 or below on a rarity
            // above COMMON; a subclass overriding CanBeRepaired changes when it appears.
            if (!CanBeRepaired && _durability < 100 && Rarity > ItemRarity.COMMON) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append("NO REPAIR");
            }
            // Durability 25 or lower adds a two-line warning, whatever the rarity.
            if (_durability <= 25) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append("CAN BE STOLEN");
                cons.AppendLine();
                cons.Append("(LOW DURABILITY)");
            }

            // The flag lines come after all stat and warning lines, so they end the cons list.
            if (_noDrop) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append("NO DROP");
            }

            // Both flag lines appear together only if both flags were set at construction; items
            // decoded through EngineCache.Get(IByteBuffer) never have both.
            if (_bindOnEquip) {
                if (cons.Length > 0) {
                    cons.AppendLine();
                }
                cons.Append("BIND ON EQUIP");
            }
        }

        /// <summary>
        /// Markup mode replaces the rarity name and space with the rarity's markup prefix, and
        /// closes it with "[-]" after the bracketed name. When requested, durability is appended as
        /// a space, the number and a percent sign in either mode.
        /// </summary>
        public void AppendLongName(StringBuilder sb, bool markup, bool showDurability) {
            if (!markup) {
                sb.Append(_rarity.Name());
                sb.Append(" ");
            }
            else {
                sb.Append(Rarity.GetMarkup());
            }

            sb.Append("[");
            AppendName(sb);
            sb.Append("]");

            if (markup) {
                sb.Append("[-]");
            }
            if (showDurability) {
                sb.Append(" ");
                sb.Append(_durability);
                sb.Append("%");
            }
        }

        public abstract void AppendName(StringBuilder sb);

        public abstract EquipmentItem GetUpgrade(EngineeringType type);

        public abstract bool CanUpgrade(EngineeringType type);

        /// <summary>
        /// Repair and unbind always cost the full amount. Every other type is halved with
        /// truncation for no-drop or bind-on-equip items, so 405 becomes 202, and Int32.MaxValue
        /// from GetCost halves to 1073741823.
        /// </summary>
        public int GetEngineeringCost(EngineeringType type) {
            int cost = GetCost(type);
            switch (type) {
                case EngineeringType.REPAIR:
                case EngineeringType.UNBIND:
                    return cost;
            }

            if (_noDrop || _bindOnEquip) {
                return cost/2;
            }
            return cost;
        }

        /// <summary>
        /// Derives a cost from rarity per item type. It returns Int32.MaxValue where an item type
        /// has no entry for that engineering type, and 0 for engineering types not listed, such as
        /// DECONSTRUCT.
        /// </summary>
        private int GetCost(EngineeringType type) {
            switch (type) {
                case EngineeringType.REPAIR:
                    // Linear in rarity: an engine at rarity 3 costs 3*24 = 72 to repair.
                    switch (Type) {
                        case ItemType.WEAPON:
                            return (int) _rarity*9;
                        case ItemType.ARMOR:
                            return (int) _rarity*8;
                        case ItemType.STORAGE:
                            return (int) _rarity*7;
                        case ItemType.COMPUTER:
                            return (int) _rarity*14;
                        case ItemType.HARVESTER:
                            return (int) _rarity*16;
                        case ItemType.ENGINE:
                            return (int) _rarity*24;
                        case ItemType.SPECIAL:
                            return (int) _rarity*20;
                        default:
                            return Int32.MaxValue;
                    }

                // Rank changes exist only for weapons, armor and storage; other types get
                // Int32.MaxValue.
                case EngineeringType.RANK_UP:
                case EngineeringType.RANK_DOWN:
                    switch (Type) {
                        case ItemType.WEAPON:
                            return (int) _rarity*22;
                        case ItemType.ARMOR:
                            return (int) _rarity*18;
                        case ItemType.STORAGE:
                            return (int) _rarity*14;
                        default:
                            return Int32.MaxValue;
                    }

                case EngineeringType.CLASS_UP:
                case EngineeringType.CLASS_DOWN:
                    switch (Type) {
                        case ItemType.COMPUTER:
                            // Class changes cast this to the subclass named by Type, so an item
                            // reporting COMPUTER or SPECIAL must be a ComputerItem or SpecialItem,
                            // or the cast throws InvalidCastException. The cost is 4 or 6 times
                            // the numeric required ship times rarity.
                            return 4*(int) ((ComputerItem) this).RequiredShip*(int) _rarity;
                        case ItemType.SPECIAL:
                            return 6*(int) ((SpecialItem) this).RequiredShip*(int) _rarity;
                        default:
                            return Int32.MaxValue;
                    }

                case EngineeringType.RARITY:
                    // This holds the fourth power of rarity; for an engine at rarity 3 it gives
                    // 81*10/2 = 405.
                    int rarityPow4 = (int) _rarity;
                    rarityPow4 = rarityPow4*rarityPow4*rarityPow4*rarityPow4;
                    // The fourth power makes each step steep: an engine costs 16*10/2 = 80 at
                    // rarity 2 but 405 at rarity 3.
                    switch (Type) {
                        case ItemType.WEAPON:
                            return rarityPow4*6/2;
                        case ItemType.ARMOR:
                            return rarityPow4*5/2;
                        case ItemType.STORAGE:
                            return rarityPow4*4/2;
                        case ItemType.COMPUTER:
                            return rarityPow4*6/2;
                        case ItemType.HARVESTER:
                            return rarityPow4*8/2;
                        case ItemType.ENGINE:
                            return rarityPow4*10/2;
                        case ItemType.SPECIAL:
                            return rarityPow4*10/2;
                        default:
                            return Int32.MaxValue;
                    }

                // Unbinding costs 100 per rarity step, e.g. 300 at rarity 3, and
                // GetEngineeringCost never halves it.
                case EngineeringType.UNBIND:
                    return (int) _rarity*100;
            }

            return 0;
        }

        public override string ToString() {
            return LongName;
        }

        /// <summary>
        /// Returns 1 up to 1000 credits. Above that it returns 1 plus the value in thousands,
        /// rounded with Math.Round's default to-even rule: 2500 gives 1 + 2 = 3, and 21600 gives 1
        /// + 22 = 23.
        /// </summary>
        public static int GetBlackDollarValue(float creditValue) {
            return (int) (creditValue <= 1000 ? 1 : 1 + Math.Round(creditValue/1000));
        }

        /// <summary>
        /// Reads the type byte that Write puts first and lets the matching cache read the remaining
        /// fields; an unknown type returns null without reading any further bytes.
        /// </summary>
        public static EquipmentItem Execute(IByteBuffer input) {
            switch ((ItemType) input.Get()) {
                case ItemType.WEAPON:
                    return WeaponCache.Get(input);

                case ItemType.ARMOR:
                    return ArmorCache.Get(input);

                case ItemType.STORAGE:
                    return StorageCache.Get(input);

                case ItemType.HARVESTER:
                    return HarvesterCache.Get(input);

                case ItemType.ENGINE:
                    return EngineCache.Get(input);

                case ItemType.COMPUTER:
                    return ComputerCache.Get(input);

                case ItemType.SPECIAL:
                    return SpecialCache.Get(input);
            }
            return null;
        }
    }
}
