/*
 * Holds seventeen on/off technology flags and moves them between three forms: named properties,
 * lookup by TechnologyType through the indexer, and a fixed-order run of booleans on an
 * IByteBuffer. The reading constructor and Write walk the flags in the same order, so data written
 * by one instance reads back into the same flags in another. Any change to that order or count
 * must therefore be made in both places. PointsUsed derives its count from the flags instead of
 * storing it, so it matches the current values. Clear and Set change every flag in place, so
 * existing references to the object keep seeing the new state.
 */
namespace TheInfiniteBlack.Library
{
    public class Technology
    {
        /// <summary>
        /// Maps each listed TechnologyType to the property of the same name, so code can work with
        /// type values instead of naming properties. A value with no case reads as false, and
        /// writing it does nothing. A TechnologyType member that must be stored has to appear in
        /// both switches.
        /// </summary>
        public bool this[TechnologyType type]
        {
            get
            {
                switch (type)
                {
                    case TechnologyType.AdvancedDefense:
                        return AdvancedDefense;
                    case TechnologyType.Scanners:
                        return Scanners;
                    case TechnologyType.DefenseTactics:
                        return DefenseTactics;
                    case TechnologyType.Marauder:
                        return Marauder;
                    case TechnologyType.Defender:
                        return Defender;
                    case TechnologyType.Scavenger:
                        return Scavenger;
                    case TechnologyType.Analysis:
                        return Analysis;
                    case TechnologyType.Critical:
                        return Critical;
                    case TechnologyType.Splash:
                        return Splash;
                    case TechnologyType.Evasion:
                        return Evasion;
                    case TechnologyType.ToHit:
                        return ToHit;
                    case TechnologyType.AdvancedWeapons:
                        return AdvancedWeapons;
                    case TechnologyType.AdvancedHulls:
                        return AdvancedHulls;
                    case TechnologyType.AdvancedStorage:
                        return AdvancedStorage;
                    case TechnologyType.AdvancedEngines:
                        return AdvancedEngines;
                    case TechnologyType.AdvancedDrones:
                        return AdvancedDrones;
                    case TechnologyType.Nanorobotics:
                        return Nanorobotics;
                }
                // Reached for any type value the switch above does not list.
                return false;
            }
            set
            {
                // Each case returns right after its assignment. A value with no case falls out of
                // the switch and leaves every flag unchanged.
                switch (type)
                {
                    case TechnologyType.AdvancedDefense:
                        AdvancedDefense = value;
                        return;
                    case TechnologyType.Scanners:
                        Scanners = value;
                        return;
                    case TechnologyType.DefenseTactics:
                        DefenseTactics = value;
                        return;
                    case TechnologyType.Marauder:
                        Marauder = value;
                        return;
                    case TechnologyType.Defender:
                        Defender = value;
                        return;
                    case TechnologyType.Scavenger:
                        Scavenger = value;
                        return;
                    case TechnologyType.Analysis:
                        Analysis = value;
                        return;
                    case TechnologyType.Critical:
                        Critical = value;
                        return;
                    case TechnologyType.Splash:
                        Splash = value;
                        return;
                    case TechnologyType.Evasion:
                        Evasion = value;
                        return;
                    case TechnologyType.ToHit:
                        ToHit = value;
                        return;
                    case TechnologyType.AdvancedWeapons:
                        AdvancedWeapons = value;
                        return;
                    case TechnologyType.AdvancedHulls:
                        AdvancedHulls = value;
                        return;
                    case TechnologyType.AdvancedStorage:
                        AdvancedStorage = value;
                        return;
                    case TechnologyType.AdvancedEngines:
                        AdvancedEngines = value;
                        return;
                    case TechnologyType.AdvancedDrones:
                        AdvancedDrones = value;
                        return;
                    case TechnologyType.Nanorobotics:
                        Nanorobotics = value;
                        return;
                }
            }
        }

        /// <summary>
        /// Counted again on every read, one point per true flag. The result ranges from 0, after
        /// Clear or the parameterless constructor, to 17 with every flag set. For example, with
        /// only Scanners and Splash set it returns 2.
        /// </summary>
        public int PointsUsed
        {
            get
            {
                var used = 0;

                if (AdvancedDefense)
                    used++;
                if (Scanners)
                    used++;
                if (DefenseTactics)
                    used++;
                if (Marauder)
                    used++;
                if (Defender)
                    used++;
                if (Scavenger)
                    used++;
                if (Analysis)
                    used++;
                if (Critical)
                    used++;
                if (Splash)
                    used++;
                if (Evasion)
                    used++;
                if (ToHit)
                    used++;
                if (AdvancedWeapons)
                    used++;
                if (AdvancedHulls)
                    used++;
                if (AdvancedStorage)
                    used++;
                if (AdvancedEngines)
                    used++;
                if (AdvancedDrones)
                    used++;
                if (Nanorobotics)
                    used++;

                return used;
            }
        }

        /// <summary>
        /// Auto-properties start as false, so an instance created without a buffer has every flag
        /// off until something sets it.
        /// </summary>
        public bool AdvancedDefense { get; set; }
        public bool Scanners { get; set; }
        public bool DefenseTactics { get; set; }
        public bool Marauder { get; set; }
        public bool Defender { get; set; }
        public bool Scavenger { get; set; }
        public bool Analysis { get; set; }
        public bool Critical { get; set; }
        public bool Splash { get; set; }
        public bool Evasion { get; set; }
        public bool ToHit { get; set; }
        public bool AdvancedWeapons { get; set; }
        public bool AdvancedHulls { get; set; }
        public bool AdvancedStorage { get; set; }
        public bool AdvancedEngines { get; set; }
        public bool AdvancedDrones { get; set; }
        public bool Nanorobotics { get; set; }

        /// <summary>
        /// Reads exactly 17 booleans from the buffer in declaration order. That order must match
        /// Write, or each flag would take the value meant for another. A null input throws at the
        /// first GetBool call, before any flag is assigned.
        /// </summary>
        public Technology(IByteBuffer input)
        {
            AdvancedDefense = input.GetBool();
            Scanners = input.GetBool();
            DefenseTactics = input.GetBool();
            Marauder = input.GetBool();
            Defender = input.GetBool();
            Scavenger = input.GetBool();
            Analysis = input.GetBool();
            Critical = input.GetBool();
            Splash = input.GetBool();
            Evasion = input.GetBool();
            ToHit = input.GetBool();
            AdvancedWeapons = input.GetBool();
            AdvancedHulls = input.GetBool();
            AdvancedStorage = input.GetBool();
            AdvancedEngines = input.GetBool();
            AdvancedDrones = input.GetBool();
            Nanorobotics = input.GetBool();
        }

        /// <summary>
        /// Gives an instance with all flags false, the same state that Clear leaves behind.
        /// </summary>
        public Technology()
        {
        }

        /// <summary>
        /// Writes the 17 booleans in the order the reading constructor consumes them. Passing the
        /// written data to new Technology(buffer) therefore reproduces these flags exactly.
        /// </summary>
        public void Write(IByteBuffer output)
        {
            output.Write(AdvancedDefense);
            output.Write(Scanners);
            output.Write(DefenseTactics);
            output.Write(Marauder);
            output.Write(Defender);
            output.Write(Scavenger);
            output.Write(Analysis);
            output.Write(Critical);
            output.Write(Splash);
            output.Write(Evasion);
            output.Write(ToHit);
            output.Write(AdvancedWeapons);
            output.Write(AdvancedHulls);
            output.Write(AdvancedStorage);
            output.Write(AdvancedEngines);
            output.Write(AdvancedDrones);
            output.Write(Nanorobotics);
        }

        /// <summary>
        /// Turns every flag off in place; PointsUsed reads 0 afterwards.
        /// </summary>
        public void Clear()
        {
            AdvancedDefense = false;
            Scanners = false;
            DefenseTactics = false;
            Marauder = false;
            Defender = false;
            Scavenger = false;
            Analysis = false;
            Critical = false;
            Splash = false;
            Evasion = false;
            ToHit = false;
            AdvancedWeapons = false;
            AdvancedHulls = false;
            AdvancedStorage = false;
            AdvancedEngines = false;
            AdvancedDrones = false;
            Nanorobotics = false;
        }

        /// <summary>
        /// Copies each flag from tech into this instance one by one, so the two objects stay
        /// separate and later changes to one do not show in the other. Passing this same instance
        /// leaves it unchanged. A null tech throws NullReferenceException on the first read, before
        /// any flag is assigned.
        /// </summary>
        public void Set(Technology tech)
        {
            AdvancedDefense = tech.AdvancedDefense;
            Scanners = tech.Scanners;
            DefenseTactics = tech.DefenseTactics;
            Marauder = tech.Marauder;
            Defender = tech.Defender;
            Scavenger = tech.Scavenger;
            Analysis = tech.Analysis;
            Critical = tech.Critical;
            Splash = tech.Splash;
            Evasion = tech.Evasion;
            ToHit = tech.ToHit;
            AdvancedWeapons = tech.AdvancedWeapons;
            AdvancedHulls = tech.AdvancedHulls;
            AdvancedStorage = tech.AdvancedStorage;
            AdvancedEngines = tech.AdvancedEngines;
            AdvancedDrones = tech.AdvancedDrones;
            Nanorobotics = tech.Nanorobotics;
        }
    }
}
