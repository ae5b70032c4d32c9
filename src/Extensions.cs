/*
 * Static lookups that turn the game's enums into display names, colour tags, icon tags, prices and
 * yes/no rules for what a rank, entity type, planet or ship class allows. Most are single switches
 * whose default gives "ERR", false, 0, None or null, so an unhandled value degrades to a
 * placeholder instead of throwing. The price tables feed CanBuy and GetCost, and GetWyrdEquiv
 * feeds CanUseEquipment. The computer, harvester and storage icon tags are computed from the
 * enum's numeric value, so adding or reordering members in those enums shifts their icons.
 */
using System;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library {
    public static class Extensions {
        public static string Name(this CurrencyType type) {
            // Display name per currency; like every Name lookup in this class, an unhandled value
            // gives "ERR". BlackDollars is written as one word while the two point currencies are
            // spaced.
            switch (type) {
                case CurrencyType.Credits: return "Credits";
                case CurrencyType.BlackDollars: return "BlackDollars";
                case CurrencyType.RewardPoints: return "Reward Points";
                case CurrencyType.CombatPoints: return "Combat Points";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Only the channels a player can type into; PRIVATE goes through RequestChat.CreatePrivate
        /// and ALERT/EVENT are local only.
        /// </summary>
        public static bool CanClientSend(this ChatType type) {
            switch (type) {
                case ChatType.SECTOR:
                case ChatType.CORP:
                case ChatType.ALLIANCE:
                case ChatType.UNIVERSE:
                    return true;
                default: return false;
            }
        }

        public static string Name(this CorpRankType type) {
            // Display name per rank. The permission checks below compare ranks with >=, so each
            // permission passes for its threshold rank and for every rank valued above it.
            switch (type) {
                case CorpRankType.Recruit: return "Recruit";
                case CorpRankType.Member: return "Member";
                case CorpRankType.Officer: return "Officer";
                case CorpRankType.Captain: return "Captain";
                case CorpRankType.Commander: return "Commander";
                case CorpRankType.Leader: return "Leader";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Officers and above may invite.
        /// </summary>
        public static bool CanInvite(this CorpRankType type) {
            // Threshold Officer: Recruit and Member fail as long as they are valued below Officer.
            return type >= CorpRankType.Officer;
        }

        /// <summary>
        /// Captains and above may kick, and then only members ranked below them (checked by the
        /// caller).
        /// </summary>
        public static bool CanKick(this CorpRankType type) {
            // Same threshold as CanDemote; only this method carries the rule about the target's
            // rank, which is left to the caller.
            return type >= CorpRankType.Captain;
        }

        public static bool CanDemote(this CorpRankType type) {
            // Demoting shares the Captain threshold with kicking, while promoting needs Commander.
            return type >= CorpRankType.Captain;
        }

        public static bool CanPromote(this CorpRankType type) {
            // The strictest rank check here: Commander and any rank valued above it.
            return type >= CorpRankType.Commander;
        }

        /// <summary>
        /// Colour tag that starts a name; the caller closes it with "[-]". Neutral and unknown
        /// relations show yellow.
        /// </summary>
        public static string GetMarkup(this RelationType type) {
            // ClientPlayer.AppendName is one caller, pairing this tag with its own "[-]".
            switch (type) {
                case RelationType.SELF: return "[g]";
                case RelationType.FRIEND: return "[b]";
                case RelationType.ENEMY: return "[r]";
                default: return "[y]";
            }
        }

        /// <summary>
        /// The countdown statuses carry a timer (in ms) after the status byte.
        /// </summary>
        public static bool HasStatusTimer(this SectorStatus status) {
            // Any other status, however it is named, gives false.
            switch (status) {
                case SectorStatus.PRE_ENGAGE:
                case SectorStatus.PRE_SIEGE:
                case SectorStatus.PRE_EXODUS:
                    return true;
                default: return false;
            }
        }

        public static string Name(this TechnologyType type) {
            // Display name per technology; multi-word names are spaced, so ToHit gives "To Hit"
            // and AdvancedDrones gives "Advanced Drones".
            switch (type) {
                case TechnologyType.AdvancedDefense: return "Advanced Defense";
                case TechnologyType.Scanners: return "Scanners";
                case TechnologyType.DefenseTactics: return "Defense Tactics";
                case TechnologyType.Marauder: return "Marauder";
                case TechnologyType.Defender: return "Defender";
                case TechnologyType.Scavenger: return "Scavenger";
                case TechnologyType.Analysis: return "Analysis";
                case TechnologyType.Critical: return "Critical";
                case TechnologyType.Splash: return "Splash";
                case TechnologyType.Evasion: return "Evasion";
                case TechnologyType.ToHit: return "To Hit";
                case TechnologyType.AdvancedWeapons: return "Advanced Weapons";
                case TechnologyType.AdvancedHulls: return "Advanced Hulls";
                case TechnologyType.AdvancedStorage: return "Advanced Storage";
                case TechnologyType.AdvancedEngines: return "Advanced Engines";
                case TechnologyType.AdvancedDrones: return "Advanced Drones";
                case TechnologyType.Nanorobotics: return "Nanorobotics";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Maps a wire entity type to a new instance of its class; unknown types give null.
        /// </summary>
        public static Entity Create(EntityType type, IGameState state, int id) {
            // Only constructs the object; nothing here adds it to an EntityCollection, so a caller
            // that wants it found by ID has to Add it.
            switch (type) {
                case EntityType.SHIP: return new Ship(state, id);
                case EntityType.NPC: return new Npc(state, id);
                case EntityType.PLANET: return new Planet(state, id);
                case EntityType.GARRISON: return new Garrison(state, id);
                case EntityType.DEFENSE_PLATFORM: return new DefensePlatform(state, id);
                case EntityType.INTRADICTOR: return new Intradictor(state, id);
                case EntityType.STARPORT: return new StarPort(state, id);
                case EntityType.MINES: return new Mines(state, id);
                case EntityType.REPAIR_DRONE: return new RepairDrone(state, id);
                case EntityType.ASTEROID: return new Asteroid(state, id);
                case EntityType.CAPTURE_POINT: return new CapturePoint(state, id);
                case EntityType.CARGO_ITEM: return new CargoItem(state, id);
                case EntityType.CARGO_MONEY: return new CargoMoney(state, id);
                case EntityType.CARGO_RESOURCE: return new CargoResource(state, id);
                default: return null;
            }
        }

        public static string Name(this AsteroidClass type) {
            // Names ignore size: the three sizes of each material share one name, and Size
            // supplies the part left out, so METAL_LARGE reads as "Large" with "Metal Asteroid".
            switch (type) {
                case AsteroidClass.ORGANIC_SMALL:
                case AsteroidClass.ORGANIC_MEDIUM:
                case AsteroidClass.ORGANIC_LARGE: return "Organic Asteroid";
                case AsteroidClass.GAS_SMALL:
                case AsteroidClass.GAS_MEDIUM:
                case AsteroidClass.GAS_LARGE: return "Gas Asteroid";
                case AsteroidClass.METAL_SMALL:
                case AsteroidClass.METAL_MEDIUM:
                case AsteroidClass.METAL_LARGE: return "Metal Asteroid";
                case AsteroidClass.RADIOACTIVE_SMALL:
                case AsteroidClass.RADIOACTIVE_MEDIUM:
                case AsteroidClass.RADIOACTIVE_LARGE: return "Radioactive Asteroid";
                case AsteroidClass.DARKMATTER_SMALL:
                case AsteroidClass.DARKMATTER_MEDIUM:
                case AsteroidClass.DARKMATTER_LARGE: return "Dark Matter Asteroid";
                default: return "ERR";
            }
        }

        public static string Size(this AsteroidClass type) {
            // The size word for each class, grouped the same way as Name; any class outside these
            // fifteen gives "ERR".
            switch (type) {
                case AsteroidClass.ORGANIC_SMALL:
                case AsteroidClass.GAS_SMALL:
                case AsteroidClass.METAL_SMALL:
                case AsteroidClass.RADIOACTIVE_SMALL:
                case AsteroidClass.DARKMATTER_SMALL: return "Small";
                case AsteroidClass.ORGANIC_MEDIUM:
                case AsteroidClass.GAS_MEDIUM:
                case AsteroidClass.METAL_MEDIUM:
                case AsteroidClass.RADIOACTIVE_MEDIUM:
                case AsteroidClass.DARKMATTER_MEDIUM: return "Medium";
                case AsteroidClass.ORGANIC_LARGE:
                case AsteroidClass.GAS_LARGE:
                case AsteroidClass.METAL_LARGE:
                case AsteroidClass.RADIOACTIVE_LARGE:
                case AsteroidClass.DARKMATTER_LARGE: return "Large";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Combat entities that can take a weapon target. Mines are left out, matching Mines.OnClick,
        /// which does nothing.
        /// </summary>
        public static bool CanBeAttacked(this EntityType type) {
            // Asteroids, capture points, star ports, mines and cargo all fall through to false.
            switch (type) {
                case EntityType.SHIP:
                case EntityType.NPC:
                case EntityType.PLANET:
                case EntityType.GARRISON:
                case EntityType.DEFENSE_PLATFORM:
                case EntityType.INTRADICTOR:
                case EntityType.REPAIR_DRONE: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Only entities that move between sectors can be followed.
        /// </summary>
        public static bool CanBeFollowed(this EntityType type) {
            // Ships and NPCs only; fixed structures, asteroids and cargo give false.
            switch (type) {
                case EntityType.SHIP:
                case EntityType.NPC: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Player-owned entities with hull, except mines.
        /// </summary>
        public static bool CanBeRepaired(this EntityType type) {
            // Unlike CanBeAttacked, NPC is left out, so an NPC can be targeted but not repaired.
            switch (type) {
                case EntityType.SHIP:
                case EntityType.PLANET:
                case EntityType.GARRISON:
                case EntityType.DEFENSE_PLATFORM:
                case EntityType.INTRADICTOR:
                case EntityType.REPAIR_DRONE: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Planets and garrisons are the entities with development progress.
        /// </summary>
        public static bool CanBeDeveloped(this EntityType type) {
            // Every other entity type, NPC and ship included, gives false.
            switch (type) {
                case EntityType.PLANET:
                case EntityType.GARRISON: return true;
                default: return false;
            }
        }

        public static string Name(this NpcClass type) {
            // Display name per NPC class; only SeedWorld needs a space.
            switch (type) {
                case NpcClass.Hive: return "Hive";
                case NpcClass.Raider: return "Raider";
                case NpcClass.Stronghold: return "Stronghold";
                case NpcClass.Scout: return "Scout";
                case NpcClass.SeedWorld: return "Seed World";
                default: return "ERR";
            }
        }

        public static NpcFaction Faction(this NpcClass type) {
            // Each class maps to one faction and unhandled classes to NpcFaction.NULL; no class
            // maps to RIFT, which the faction Name lookup below still handles.
            switch (type) {
                case NpcClass.Hive: return NpcFaction.HETEROCLITE;
                case NpcClass.Raider:
                case NpcClass.Stronghold: return NpcFaction.PIRATE;
                case NpcClass.Scout:
                case NpcClass.SeedWorld: return NpcFaction.WYRD;
                default: return NpcFaction.NULL;
            }
        }

        /// <summary>
        /// Hull points of the class plus the level value, times 150; e.g. a Raider (9) as ELITE
        /// gives (9 + 1) * 150 = 1500, which Npc.MaxHull then doubles. Immobile classes get fixed
        /// hulls from Npc.MaxHull instead.
        /// </summary>
        public static int HullBase(this NpcClass type, NpcLevel level) {
            int points;
            switch (type) {
                case NpcClass.Raider: points = 9; break;
                case NpcClass.Scout: points = 10; break;
                // Hive, Stronghold, SeedWorld and any other class return 0 before the level is
                // added.
                default: return 0;
            }
            // The level value is added unscaled before multiplying, so each step up in NpcLevel
            // adds 150 hull; a Scout at level value 0 gives 10 * 150 = 1500.
            return (points + (int)level) * 150;
        }

        public static string Name(this NpcFaction type) {
            // Display name per faction, including RIFT, which Faction(NpcClass) never returns.
            switch (type) {
                case NpcFaction.HETEROCLITE: return "Heteroclite";
                case NpcFaction.PIRATE: return "Pirate";
                case NpcFaction.WYRD: return "Wyrd";
                case NpcFaction.RIFT: return "Rift";
                default: return "ERR";
            }
        }

        public static string Name(this NpcLevel type) {
            // Display name per NPC level.
            switch (type) {
                case NpcLevel.NORMAL: return "Normal";
                case NpcLevel.ELITE: return "Elite";
                case NpcLevel.BOSS: return "Boss";
                case NpcLevel.DREAD: return "Dread";
                default: return "ERR";
            }
        }

        public static string Name(this PlanetClass type) {
            // Display name per planet class; CanBuildShip compares these classes with >=.
            switch (type) {
                case PlanetClass.OUTPOST: return "Outpost";
                case PlanetClass.COLONY: return "Colony";
                case PlanetClass.SETTLEMENT: return "Settlement";
                case PlanetClass.CITY: return "City";
                case PlanetClass.METROPOLIS: return "Metropolis";
                case PlanetClass.CAPITAL: return "Capital";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Each class a planet can build needs a minimum planet class, two ship classes per step
        /// (three at CAPITAL). The prototype, All and the Wyrd ships are never built at planets.
        /// </summary>
        public static bool CanBuildShip(this PlanetClass type, ShipClass ship) {
            // Each case is a lower bound, so any planet class valued above it also qualifies. For
            // example, a class at least COLONY but below SETTLEMENT passes Destroyer and fails
            // Cruiser. TempTECH, All, None and the Wyrd classes reach the default and give false
            // at every planet.
            switch (ship) {
                case ShipClass.Shuttle:
                case ShipClass.Corvette: return type >= PlanetClass.OUTPOST;
                case ShipClass.Frigate:
                case ShipClass.Destroyer: return type >= PlanetClass.COLONY;
                case ShipClass.Cruiser:
                case ShipClass.Interceptor: return type >= PlanetClass.SETTLEMENT;
                case ShipClass.Battleship:
                case ShipClass.Carrier: return type >= PlanetClass.CITY;
                case ShipClass.Dreadnought:
                case ShipClass.Titan: return type >= PlanetClass.METROPOLIS;
                case ShipClass.Flagship:
                case ShipClass.Executioner:
                case ShipClass.Devastator: return type >= PlanetClass.CAPITAL;
                default: return false;
            }
        }

        public static string Name(this ResourceType type) {
            // Resource display names are plurals (Organics, Metals, Radioactives), apart from Gas
            // and Dark Matter.
            switch (type) {
                case ResourceType.ORGANIC: return "Organics";
                case ResourceType.GAS: return "Gas";
                case ResourceType.METAL: return "Metals";
                case ResourceType.RADIOACTIVE: return "Radioactives";
                case ResourceType.DARKMATTER: return "Dark Matter";
                default: return "ERR";
            }
        }

        public static string Name(this ShipClass type) {
            // TempTECH shows as "Prototype", and the Wyrd classes get a spaced "Wyrd" prefix; None
            // has no case and gives "ERR".
            switch (type) {
                case ShipClass.TempTECH: return "Prototype";
                case ShipClass.Shuttle: return "Shuttle";
                case ShipClass.Corvette: return "Corvette";
                case ShipClass.Frigate: return "Frigate";
                case ShipClass.Destroyer: return "Destroyer";
                case ShipClass.Cruiser: return "Cruiser";
                case ShipClass.Interceptor: return "Interceptor";
                case ShipClass.Battleship: return "Battleship";
                case ShipClass.Carrier: return "Carrier";
                case ShipClass.Dreadnought: return "Dreadnought";
                case ShipClass.Titan: return "Titan";
                case ShipClass.Flagship: return "Flagship";
                case ShipClass.Executioner: return "Executioner";
                case ShipClass.Devastator: return "Devastator";
                case ShipClass.All: return "All";
                case ShipClass.WyrdInvader: return "Wyrd Invader";
                case ShipClass.WyrdAssassin: return "Wyrd Assassin";
                case ShipClass.WyrdReaper: return "Wyrd Reaper";
                case ShipClass.WyrdTerminus: return "Wyrd Terminus";
                default: return "ERR";
            }
        }

        /// <summary>
        /// A class is for sale in a currency exactly when it has a price in it.
        /// </summary>
        public static bool CanBuy(this ShipClass type, CurrencyType currency) {
            // Each currency defers to its price table, so setting a price to 0 also takes the
            // class off sale in that currency. For example, Executioner has no credit price, so
            // CanBuy(Credits) is false, while BlackDollars, reward points and combat points all
            // give true.
            switch (currency) {
                case CurrencyType.Credits: return type.CreditCost() > 0;
                case CurrencyType.BlackDollars: return type.BlackDollarCost() > 0;
                // Reward prices are floats, so any positive value, however small, counts as for
                // sale.
                case CurrencyType.RewardPoints: return type.RewardPointCost() > 0f;
                case CurrencyType.CombatPoints: return type.CombatPointCost() > 0;
                default: return false;
            }
        }

        /// <summary>
        /// Planet-built classes need a friendly planet whatever the currency. Wyrd ships bought
        /// with BlackDollars come through their purchase packet anywhere; for points they too
        /// need a friendly planet.
        /// </summary>
        public static bool BuyRequiresPlanet(this ShipClass type, CurrencyType currency) {
            // Any class not listed here, such as TempTECH, All or None, gives false for every
            // currency.
            switch (type) {
                case ShipClass.Shuttle:
                case ShipClass.Corvette:
                case ShipClass.Frigate:
                case ShipClass.Destroyer:
                case ShipClass.Cruiser:
                case ShipClass.Interceptor:
                case ShipClass.Battleship:
                case ShipClass.Carrier:
                case ShipClass.Dreadnought:
                case ShipClass.Titan:
                case ShipClass.Flagship:
                case ShipClass.Executioner:
                case ShipClass.Devastator: return true;
                case ShipClass.WyrdInvader:
                case ShipClass.WyrdAssassin:
                case ShipClass.WyrdReaper:
                // For example, a WyrdReaper bought with BlackDollars gives false, while the same
                // ship bought with combat points gives true.
                case ShipClass.WyrdTerminus: return currency != CurrencyType.BlackDollars;
                default: return false;
            }
        }

        /// <summary>
        /// 0 means the class is not sold for credits.
        /// </summary>
        public static int CreditCost(this ShipClass type) {
            // Credit prices cover Shuttle to Flagship only; Executioner, Devastator and the Wyrd
            // ships fall to 0, so CanBuy rejects them for credits.
            switch (type) {
                case ShipClass.Shuttle: return 10000;
                case ShipClass.Corvette: return 25000;
                case ShipClass.Frigate: return 60000;
                case ShipClass.Destroyer: return 120000;
                case ShipClass.Cruiser: return 250000;
                case ShipClass.Interceptor: return 400000;
                case ShipClass.Battleship: return 650000;
                case ShipClass.Carrier: return 1000000;
                case ShipClass.Dreadnought: return 1500000;
                case ShipClass.Titan: return 2500000;
                case ShipClass.Flagship: return 4000000;
                default: return 0;
            }
        }

        /// <summary>
        /// About one BlackDollar per 1000 credits of the credit price; 0 means not sold for
        /// BlackDollars.
        /// </summary>
        public static int BlackDollarCost(this ShipClass type) {
            // WyrdTerminus has no BlackDollar price, and it also has none in credits or reward
            // points, so combat points are its only currency.
            switch (type) {
                case ShipClass.Shuttle: return 10;
                case ShipClass.Corvette: return 25;
                case ShipClass.Frigate: return 60;
                case ShipClass.Destroyer: return 120;
                case ShipClass.Cruiser: return 250;
                case ShipClass.Interceptor: return 400;
                case ShipClass.Battleship: return 650;
                case ShipClass.Carrier: return 1000;
                case ShipClass.Dreadnought: return 1500;
                case ShipClass.Titan: return 2500;
                case ShipClass.Flagship: return 4000;
                // Executioner and Devastator have BlackDollar prices though they have no credit
                // price.
                case ShipClass.Executioner: return 5000;
                case ShipClass.Devastator: return 6000;
                case ShipClass.WyrdInvader: return 2000;
                case ShipClass.WyrdAssassin: return 3000;
                case ShipClass.WyrdReaper: return 4500;
                default: return 0;
            }
        }

        /// <summary>
        /// 0 means not sold for reward points.
        /// </summary>
        public static float RewardPointCost(this ShipClass type) {
            // Float prices; GetCost rounds them up before they are compared as whole numbers.
            switch (type) {
                case ShipClass.Titan: return 100f;
                case ShipClass.Flagship: return 150f;
                case ShipClass.Executioner: return 250f;
                case ShipClass.Devastator: return 400f;
                default: return 0f;
            }
        }

        /// <summary>
        /// 0 means not sold for combat points.
        /// </summary>
        public static int CombatPointCost(this ShipClass type) {
            // Combat point prices cover the two top planet-built classes and all four Wyrd ships.
            switch (type) {
                case ShipClass.Executioner: return 2000;
                case ShipClass.Devastator: return 3000;
                case ShipClass.WyrdInvader: return 1000;
                case ShipClass.WyrdAssassin: return 1500;
                case ShipClass.WyrdReaper: return 2500;
                case ShipClass.WyrdTerminus: return 4000;
                default: return 0;
            }
        }

        /// <summary>
        /// Reward points are rounded up to a whole number; an unknown currency costs Int32.MaxValue
        /// so it is never affordable.
        /// </summary>
        public static int GetCost(this ShipClass type, CurrencyType currency) {
            switch (currency) {
                case CurrencyType.Credits: return type.CreditCost();
                case CurrencyType.BlackDollars: return type.BlackDollarCost();
                // Math.Ceiling runs before the int cast, so 150f stays 150 while a price of 99.2f
                // would become 100 instead of truncating to 99.
                case CurrencyType.RewardPoints: return (int)Math.Ceiling(type.RewardPointCost());
                // A class with no price in the chosen currency returns 0 here; CanBuy is what
                // treats 0 as not for sale.
                case CurrencyType.CombatPoints: return type.CombatPointCost();
                default: return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Called on an item's required class: All fits every ship, any other class fits itself
        /// and its Wyrd equivalent.
        /// </summary>
        public static bool CanUseEquipment(this ShipClass type, ShipClass actual) {
            // The match runs one way: an item for Cruiser fits a WyrdInvader, because
            // GetWyrdEquiv(Cruiser) is WyrdInvader. An item for WyrdInvader does not fit a
            // Cruiser, because GetWyrdEquiv(WyrdInvader) is None.
            if (type == ShipClass.All || type == actual)
                return true;
            ShipClass wyrdEquiv = type.GetWyrdEquiv();
            // The None check stops an item whose class has no Wyrd counterpart from matching a
            // ship whose actual class is None.
            return wyrdEquiv != ShipClass.None && wyrdEquiv == actual;
        }

        /// <summary>
        /// The Wyrd ship that uses this class's items, or None.
        /// </summary>
        public static ShipClass GetWyrdEquiv(this ShipClass type) {
            // Only these four classes have a Wyrd counterpart, each paired with a different Wyrd
            // ship.
            switch (type) {
                case ShipClass.Cruiser: return ShipClass.WyrdInvader;
                case ShipClass.Interceptor: return ShipClass.WyrdAssassin;
                case ShipClass.Dreadnought: return ShipClass.WyrdReaper;
                case ShipClass.Carrier: return ShipClass.WyrdTerminus;
                default: return ShipClass.None;
            }
        }

        /// <summary>
        /// Icon tags name an ItemIcon without its rarity part (see ItemIconHelper). Armor has a light
        /// and a heavy icon for each of hulls, shields, armors and gambits; base EP 15 and up is heavy.
        /// </summary>
        public static string IconTag(this ArmorClass type, sbyte baseEp) {
            // For example, a Carbide Hull with base EP 14 gives "item_02_01" and one with 15 gives
            // "item_02_02"; any gambit gives "item_02_07" or "item_02_08".
            int heavy = baseEp < 15 ? 0 : 1;
            switch (type) {
                case ArmorClass.TITANIUM_HULL:
                case ArmorClass.COMPOSITE_HULL:
                case ArmorClass.CARBIDE_HULL: return "item_02_0" + (1 + heavy);
                case ArmorClass.EXOPRENE_SHIELD:
                case ArmorClass.CYTOPLAST_SHIELD:
                case ArmorClass.HOLOCRINE_SHIELD: return "item_02_0" + (3 + heavy);
                case ArmorClass.DIAMOND_ARMOR:
                case ArmorClass.THORIUM_ARMOR:
                case ArmorClass.OSMIUM_ARMOR: return "item_02_0" + (5 + heavy);
                case ArmorClass.AEGIS_GAMBIT:
                case ArmorClass.AJAX_GAMBIT:
                case ArmorClass.CITADEL_GAMBIT:
                case ArmorClass.KISMET_GAMBIT: return "item_02_0" + (7 + heavy);
                default: return "ERR";
            }
        }

        public static string Name(this ArmorClass type) {
            // Display name per armor class, written as material plus kind.
            switch (type) {
                case ArmorClass.TITANIUM_HULL: return "Titanium Hull";
                case ArmorClass.COMPOSITE_HULL: return "Composite Hull";
                case ArmorClass.CARBIDE_HULL: return "Carbide Hull";
                case ArmorClass.EXOPRENE_SHIELD: return "Exoprene Shield";
                case ArmorClass.CYTOPLAST_SHIELD: return "Cytoplast Shield";
                case ArmorClass.HOLOCRINE_SHIELD: return "Holocrine Shield";
                case ArmorClass.DIAMOND_ARMOR: return "Diamond Armor";
                case ArmorClass.THORIUM_ARMOR: return "Thorium Armor";
                case ArmorClass.OSMIUM_ARMOR: return "Osmium Armor";
                case ArmorClass.AEGIS_GAMBIT: return "Aegis Gambit";
                case ArmorClass.AJAX_GAMBIT: return "Ajax Gambit";
                case ArmorClass.CITADEL_GAMBIT: return "Citadel Gambit";
                case ArmorClass.KISMET_GAMBIT: return "Kismet Gambit";
                default: return "ERR";
            }
        }

        /// <summary>
        /// One computer icon per family and tier: MK classes item_06_01 to item_06_07, then Tech I, II
        /// and III seven apart, up to item_06_28.
        /// </summary>
        public static string IconTag(this ComputerClass type) {
            // The four MK classes of a family are neighbours (SAGE_MK_1 = 0 to WARRIOR_MK_4 = 27);
            // each tech class (A1_SAGE = 28 to A3_WARRIOR = 48) has its own icon.
            int value = (int)type;
            // Anything below SAGE_MK_1 or above A3_WARRIOR, such as a number cast to the enum,
            // gives "ERR"; every value in between is treated as a known class.
            if (value < (int)ComputerClass.SAGE_MK_1 || value > (int)ComputerClass.A3_WARRIOR)
                return "ERR";
            // MK classes share one icon per block of four: WARRIOR_MK_4 = 27 gives 1 + 27 / 4 = 7.
            // Tech classes subtract 20 instead, so A1_SAGE = 28 gives 8 and A3_WARRIOR = 48 gives
            // 28.
            int icon = value < (int)ComputerClass.A1_SAGE ? 1 + value / 4 : value - 20;
            // The "00" format pads to two digits, so icon 7 becomes "item_06_07" and icon 28
            // becomes "item_06_28".
            return "item_06_" + icon.ToString("00");
        }

        public static string Name(this ComputerClass type) {
            // Tech classes put the family before the tier, so A1_SAGE reads "Sage A1", matching
            // the MK names' family-first order.
            switch (type) {
                case ComputerClass.SAGE_MK_1: return "Sage MK1";
                case ComputerClass.SAGE_MK_2: return "Sage MK2";
                case ComputerClass.SAGE_MK_3: return "Sage MK3";
                case ComputerClass.SAGE_MK_4: return "Sage MK4";
                case ComputerClass.TOIL_MK_1: return "Toil MK1";
                case ComputerClass.TOIL_MK_2: return "Toil MK2";
                case ComputerClass.TOIL_MK_3: return "Toil MK3";
                case ComputerClass.TOIL_MK_4: return "Toil MK4";
                case ComputerClass.HAVOK_MK_1: return "Havok MK1";
                case ComputerClass.HAVOK_MK_2: return "Havok MK2";
                case ComputerClass.HAVOK_MK_3: return "Havok MK3";
                case ComputerClass.HAVOK_MK_4: return "Havok MK4";
                case ComputerClass.CABAL_MK_1: return "Cabal MK1";
                case ComputerClass.CABAL_MK_2: return "Cabal MK2";
                case ComputerClass.CABAL_MK_3: return "Cabal MK3";
                case ComputerClass.CABAL_MK_4: return "Cabal MK4";
                case ComputerClass.AGENT_MK_1: return "Agent MK1";
                case ComputerClass.AGENT_MK_2: return "Agent MK2";
                case ComputerClass.AGENT_MK_3: return "Agent MK3";
                case ComputerClass.AGENT_MK_4: return "Agent MK4";
                case ComputerClass.DRONE_MK_1: return "Drone MK1";
                case ComputerClass.DRONE_MK_2: return "Drone MK2";
                case ComputerClass.DRONE_MK_3: return "Drone MK3";
                case ComputerClass.DRONE_MK_4: return "Drone MK4";
                case ComputerClass.WARRIOR_MK_1: return "Warrior MK1";
                case ComputerClass.WARRIOR_MK_2: return "Warrior MK2";
                case ComputerClass.WARRIOR_MK_3: return "Warrior MK3";
                case ComputerClass.WARRIOR_MK_4: return "Warrior MK4";
                case ComputerClass.A1_SAGE: return "Sage A1";
                case ComputerClass.A1_TOIL: return "Toil A1";
                case ComputerClass.A1_HAVOK: return "Havok A1";
                case ComputerClass.A1_CABAL: return "Cabal A1";
                case ComputerClass.A1_AGENT: return "Agent A1";
                case ComputerClass.A1_DRONE: return "Drone A1";
                case ComputerClass.A1_WARRIOR: return "Warrior A1";
                case ComputerClass.A2_SAGE: return "Sage A2";
                case ComputerClass.A2_TOIL: return "Toil A2";
                case ComputerClass.A2_HAVOK: return "Havok A2";
                case ComputerClass.A2_CABAL: return "Cabal A2";
                case ComputerClass.A2_AGENT: return "Agent A2";
                case ComputerClass.A2_DRONE: return "Drone A2";
                case ComputerClass.A2_WARRIOR: return "Warrior A2";
                case ComputerClass.A3_SAGE: return "Sage A3";
                case ComputerClass.A3_TOIL: return "Toil A3";
                case ComputerClass.A3_HAVOK: return "Havok A3";
                case ComputerClass.A3_CABAL: return "Cabal A3";
                case ComputerClass.A3_AGENT: return "Agent A3";
                case ComputerClass.A3_DRONE: return "Drone A3";
                case ComputerClass.A3_WARRIOR: return "Warrior A3";
                default: return "ERR";
            }
        }

        public static string IconTag(this EngineClass type) {
            switch (type) {
                // Engine icons are numbered from item_05_00, whereas the computer icons start at
                // 01.
                case EngineClass.GRAVITY: return "item_05_00";
                case EngineClass.SKIP: return "item_05_01";
                case EngineClass.FISSION: return "item_05_02";
                case EngineClass.IMPULSE: return "item_05_03";
                case EngineClass.FUSION: return "item_05_04";
                case EngineClass.NEUTRON: return "item_05_05";
                case EngineClass.STEALTH: return "item_05_06";
                default: return "ERR";
            }
        }

        public static string Name(this EngineClass type) {
            // Display name per engine class; each ends in "Drive" or "Engine".
            switch (type) {
                case EngineClass.GRAVITY: return "Gravity Drive";
                case EngineClass.SKIP: return "Skip Drive";
                case EngineClass.FISSION: return "Fission Engine";
                case EngineClass.IMPULSE: return "Impulse Engine";
                case EngineClass.FUSION: return "Fusion Engine";
                case EngineClass.NEUTRON: return "Neutron Drive";
                case EngineClass.STEALTH: return "Stealth Drive";
                default: return "ERR";
            }
        }

        public static string Name(this EngineeringType type) {
            // Labels for each engineering action; RARITY reads "Upgrade Rarity".
            switch (type) {
                case EngineeringType.REPAIR: return "Repair";
                case EngineeringType.RANK_UP: return "Rank Up";
                case EngineeringType.RANK_DOWN: return "Rank Down";
                case EngineeringType.CLASS_UP: return "Class Up";
                case EngineeringType.CLASS_DOWN: return "Class Down";
                case EngineeringType.RARITY: return "Upgrade Rarity";
                case EngineeringType.UNBIND: return "Unbind";
                case EngineeringType.DECONSTRUCT: return "Deconstruct";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Two harvester icons per family: versions 1 to 6 and versions 7 to 12.
        /// </summary>
        public static string IconTag(this HarvesterClass type) {
            // Families are twelve values apart, LCD_V1 = 0 to DCD_V12 = 47.
            int value = (int)type;
            // Integer division by six groups the versions: value 5 gives "item_04_01", value 6
            // gives "item_04_02", and DCD_V12 = 47 gives 1 + 7 = 8, so "item_04_08".
            return value >= (int)HarvesterClass.LCD_V1 && value <= (int)HarvesterClass.DCD_V12 ? "item_04_0" + (1 + value / 6) : "ERR";
        }

        /// <summary>
        /// The family and version, e.g. HX_V7 gives "HX V7".
        /// </summary>
        public static string Name(this HarvesterClass type) {
            int value = (int)type;
            // ToString on a defined member returns its identifier, so each underscore becomes a
            // space and the rest is kept as written.
            return value >= (int)HarvesterClass.LCD_V1 && value <= (int)HarvesterClass.DCD_V12 ? type.ToString().Replace('_', ' ') : "ERR";
        }

        /// <summary>
        /// Opening colour tag for an item name; AppendLongName closes it with "[-]".
        /// </summary>
        public static string GetMarkup(this ItemRarity type) {
            // Unknown rarities fall back to the COMMON tag instead of "ERR", so the name always
            // opens with a tag for "[-]" to close.
            switch (type) {
                case ItemRarity.COMMON: return "[w]";
                case ItemRarity.UNCOMMON: return "[g]";
                case ItemRarity.RARE: return "[b]";
                case ItemRarity.ULTRA_RARE: return "[p]";
                case ItemRarity.LEGENDARY: return "[y]";
                case ItemRarity.PRECURSOR: return "[o]";
                case ItemRarity.ULTIMATE: return "[r]";
                default: return "[w]";
            }
        }

        public static string Name(this ItemRarity type) {
            // Display name per rarity; ULTRA_RARE reads "Ultra Rare".
            switch (type) {
                case ItemRarity.COMMON: return "Common";
                case ItemRarity.UNCOMMON: return "Uncommon";
                case ItemRarity.RARE: return "Rare";
                case ItemRarity.ULTRA_RARE: return "Ultra Rare";
                case ItemRarity.LEGENDARY: return "Legendary";
                case ItemRarity.PRECURSOR: return "Precursor";
                case ItemRarity.ULTIMATE: return "Ultimate";
                default: return "ERR";
            }
        }

        public static string Name(this ItemType type) {
            // Display name per item type.
            switch (type) {
                case ItemType.WEAPON: return "Weapon";
                case ItemType.ARMOR: return "Armor";
                case ItemType.STORAGE: return "Storage";
                case ItemType.HARVESTER: return "Harvester";
                case ItemType.ENGINE: return "Engine";
                case ItemType.COMPUTER: return "Computer";
                case ItemType.SPECIAL: return "Special";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Each special class has its own icon, item_07_00 to item_07_16, numbered by class value.
        /// </summary>
        public static string IconTag(this SpecialClass type) {
            switch (type) {
                case SpecialClass.TECHNICIAN: return "item_07_00";
                case SpecialClass.PROSPECTOR: return "item_07_01";
                case SpecialClass.TANK: return "item_07_02";
                case SpecialClass.SCOUT: return "item_07_03";
                case SpecialClass.TRACTOR: return "item_07_04";
                case SpecialClass.NOVA: return "item_07_05";
                case SpecialClass.BATTLE_RAM: return "item_07_06";
                case SpecialClass.ALIEN_HUNTER: return "item_07_07";
                case SpecialClass.BOUNTY_HUNTER: return "item_07_08";
                case SpecialClass.DEFLECTOR: return "item_07_09";
                case SpecialClass.WEIRD_ALIEN_ARTIFACT: return "item_07_10";
                case SpecialClass.GRAPPLING_HOOK: return "item_07_11";
                case SpecialClass.ADVANCED_CONSTRUCT: return "item_07_12";
                case SpecialClass.ADVANCED_SHIELDS: return "item_07_13";
                case SpecialClass.ADVANCED_ELECTRONICS: return "item_07_14";
                case SpecialClass.ADVANCED_MUNITIONS: return "item_07_15";
                case SpecialClass.ADVANCED_PROPULSION: return "item_07_16";
                default: return "ERR";
            }
        }

        public static string Name(this SpecialClass type) {
            // Display name per special class; NOVA reads "Nova Device".
            switch (type) {
                case SpecialClass.TECHNICIAN: return "Technician";
                case SpecialClass.PROSPECTOR: return "Prospector";
                case SpecialClass.TANK: return "Tank";
                case SpecialClass.SCOUT: return "Scout";
                case SpecialClass.TRACTOR: return "Tractor";
                case SpecialClass.NOVA: return "Nova Device";
                case SpecialClass.BATTLE_RAM: return "Battle Ram";
                case SpecialClass.ALIEN_HUNTER: return "Alien Hunter";
                case SpecialClass.BOUNTY_HUNTER: return "Bounty Hunter";
                case SpecialClass.DEFLECTOR: return "Deflector";
                case SpecialClass.WEIRD_ALIEN_ARTIFACT: return "Weird Alien Artifact";
                case SpecialClass.GRAPPLING_HOOK: return "Grappling Hook";
                case SpecialClass.ADVANCED_CONSTRUCT: return "Advanced Construct";
                case SpecialClass.ADVANCED_SHIELDS: return "Advanced Shields";
                case SpecialClass.ADVANCED_ELECTRONICS: return "Advanced Electronics";
                case SpecialClass.ADVANCED_MUNITIONS: return "Advanced Munitions";
                case SpecialClass.ADVANCED_PROPULSION: return "Advanced Propulsion";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Twelve weapon icons: one for the standard weapons, one for each advanced and each named
        /// group that shares a secondary stat in WeaponItem.
        /// </summary>
        public static string IconTag(this WeaponClass type) {
            // For example, BANSHEE and VIPER share "item_01_09"; a weapon class without a case
            // here gives "ERR" even though Name may still know it.
            switch (type) {
                case WeaponClass.AUTO_CANNON:
                case WeaponClass.MASS_DRIVER:
                case WeaponClass.LEVIATHAN:
                case WeaponClass.PULVERIZER:
                case WeaponClass.RIPPER:
                case WeaponClass.SCREAMER:
                case WeaponClass.HELLCANNON: return "item_01_01";
                case WeaponClass.BURST_CANNON:
                case WeaponClass.PROTON_LAUNCHER: return "item_01_02";
                case WeaponClass.FUSION_BEAM:
                case WeaponClass.PHASER: return "item_01_03";
                case WeaponClass.GAUSS_CANNON:
                case WeaponClass.MESON_BLASTER:
                case WeaponClass.OMEGA_RIFLE: return "item_01_04";
                case WeaponClass.ACCELERATOR:
                case WeaponClass.RAIL_GUN:
                case WeaponClass.DISRUPTOR:
                case WeaponClass.GRAVITY_SMASHER: return "item_01_05";
                case WeaponClass.ION_CANNON:
                case WeaponClass.PLASMA_LANCE:
                case WeaponClass.MATTER_INVERTER: return "item_01_06";
                case WeaponClass.RAPTURE:
                case WeaponClass.GLORY:
                case WeaponClass.OBLIVION:
                case WeaponClass.HORROR:
                case WeaponClass.RUIN:
                case WeaponClass.CATACLYSM:
                case WeaponClass.TORMENT:
                case WeaponClass.SMOLDER:
                case WeaponClass.DESTRUCTION: return "item_01_07";
                case WeaponClass.FRENZY:
                case WeaponClass.SILENCE:
                case WeaponClass.EXODUS:
                case WeaponClass.DARKNESS:
                case WeaponClass.AGONY:
                case WeaponClass.PROPHECY:
                case WeaponClass.RADIANCE:
                case WeaponClass.ANIMUS:
                case WeaponClass.PAIN: return "item_01_08";
                case WeaponClass.SUCCUBUS:
                case WeaponClass.BANSHEE:
                case WeaponClass.BASILISK:
                case WeaponClass.HARPY:
                case WeaponClass.WYVERN:
                case WeaponClass.VIPER: return "item_01_09";
                case WeaponClass.PENATRATOR:
                case WeaponClass.SERPENT:
                case WeaponClass.HYDRA:
                case WeaponClass.FIRECAT: return "item_01_10";
                case WeaponClass.OPHIDIAN:
                case WeaponClass.BEHEMOTH:
                case WeaponClass.GARGOYLE:
                case WeaponClass.KRAKEN:
                case WeaponClass.DRAGON: return "item_01_11";
                case WeaponClass.MUTILATOR:
                case WeaponClass.STARSHATTER:
                case WeaponClass.STRIKER:
                case WeaponClass.EXTERMINATOR:
                case WeaponClass.VOIDBLASTER:
                case WeaponClass.RAVAGER:
                case WeaponClass.BRUTALIZER:
                case WeaponClass.VAPORIZER:
                case WeaponClass.DESOLATOR:
                case WeaponClass.ATOMIZER:
                case WeaponClass.CORRUPTOR:
                case WeaponClass.MINDSLAYER:
                case WeaponClass.RIFTBREAKER:
                case WeaponClass.SOULTAKER:
                case WeaponClass.NULLCANNON:
                case WeaponClass.DEMOLISHER:
                case WeaponClass.INCINERATOR:
                case WeaponClass.ERADICATOR: return "item_01_12";
                default: return "ERR";
            }
        }

        public static string Name(this WeaponClass type) {
            // Display name per weapon class, in title case.
            switch (type) {
                case WeaponClass.AUTO_CANNON: return "Auto Cannon";
                case WeaponClass.MASS_DRIVER: return "Mass Driver";
                case WeaponClass.LEVIATHAN: return "Leviathan";
                case WeaponClass.PULVERIZER: return "Pulverizer";
                case WeaponClass.RIPPER: return "Ripper";
                case WeaponClass.SCREAMER: return "Screamer";
                case WeaponClass.HELLCANNON: return "Hellcannon";
                case WeaponClass.OPHIDIAN: return "Ophidian";
                case WeaponClass.BEHEMOTH: return "Behemoth";
                case WeaponClass.GARGOYLE: return "Gargoyle";
                case WeaponClass.KRAKEN: return "Kraken";
                case WeaponClass.DRAGON: return "Dragon";
                case WeaponClass.BURST_CANNON: return "Burst Cannon";
                case WeaponClass.PROTON_LAUNCHER: return "Proton Launcher";
                case WeaponClass.FUSION_BEAM: return "Fusion Beam";
                case WeaponClass.PHASER: return "Phaser";
                case WeaponClass.GAUSS_CANNON: return "Gauss Cannon";
                case WeaponClass.MESON_BLASTER: return "Meson Blaster";
                case WeaponClass.OMEGA_RIFLE: return "Omega Rifle";
                case WeaponClass.ACCELERATOR: return "Accelerator";
                case WeaponClass.RAIL_GUN: return "Rail Gun";
                case WeaponClass.DISRUPTOR: return "Disruptor";
                case WeaponClass.GRAVITY_SMASHER: return "Gravity Smasher";
                case WeaponClass.ION_CANNON: return "Ion Cannon";
                case WeaponClass.PLASMA_LANCE: return "Plasma Lance";
                case WeaponClass.MATTER_INVERTER: return "Matter Inverter";
                case WeaponClass.RAPTURE: return "Rapture";
                case WeaponClass.GLORY: return "Glory";
                case WeaponClass.OBLIVION: return "Oblivion";
                case WeaponClass.HORROR: return "Horror";
                case WeaponClass.RUIN: return "Ruin";
                case WeaponClass.CATACLYSM: return "Cataclysm";
                case WeaponClass.TORMENT: return "Torment";
                case WeaponClass.SMOLDER: return "Smolder";
                case WeaponClass.DESTRUCTION: return "Destruction";
                case WeaponClass.FRENZY: return "Frenzy";
                case WeaponClass.SILENCE: return "Silence";
                case WeaponClass.EXODUS: return "Exodus";
                case WeaponClass.DARKNESS: return "Darkness";
                case WeaponClass.AGONY: return "Agony";
                case WeaponClass.PROPHECY: return "Prophecy";
                case WeaponClass.RADIANCE: return "Radiance";
                case WeaponClass.ANIMUS: return "Animus";
                case WeaponClass.PAIN: return "Pain";
                case WeaponClass.SUCCUBUS: return "Succubus";
                case WeaponClass.BANSHEE: return "Banshee";
                case WeaponClass.BASILISK: return "Basilisk";
                case WeaponClass.HARPY: return "Harpy";
                case WeaponClass.WYVERN: return "Wyvern";
                case WeaponClass.VIPER: return "Viper";
                case WeaponClass.PENATRATOR: return "Penatrator";
                case WeaponClass.SERPENT: return "Serpent";
                case WeaponClass.HYDRA: return "Hydra";
                case WeaponClass.FIRECAT: return "Firecat";
                case WeaponClass.MUTILATOR: return "Mutilator";
                case WeaponClass.STARSHATTER: return "Starshatter";
                case WeaponClass.STRIKER: return "Striker";
                case WeaponClass.EXTERMINATOR: return "Exterminator";
                case WeaponClass.VOIDBLASTER: return "Voidblaster";
                case WeaponClass.RAVAGER: return "Ravager";
                case WeaponClass.BRUTALIZER: return "Brutalizer";
                case WeaponClass.VAPORIZER: return "Vaporizer";
                case WeaponClass.DESOLATOR: return "Desolator";
                case WeaponClass.ATOMIZER: return "Atomizer";
                case WeaponClass.CORRUPTOR: return "Corruptor";
                case WeaponClass.MINDSLAYER: return "Mindslayer";
                case WeaponClass.RIFTBREAKER: return "Riftbreaker";
                case WeaponClass.SOULTAKER: return "Soultaker";
                case WeaponClass.NULLCANNON: return "Nullcannon";
                case WeaponClass.DEMOLISHER: return "Demolisher";
                case WeaponClass.INCINERATOR: return "Incinerator";
                case WeaponClass.ERADICATOR: return "Eradicator";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Holds get one icon per family and generation, in StorageClass order H1, H2, P1 ... R2 (see
        /// StorageItem for the value layout); the other storage uses the icon_item_storage set.
        /// </summary>
        public static string IconTag(this StorageClass type) {
            int value = (int) type;
            // Offsets from HoldH1A run in blocks of six that alternate between two icons. Offset 0
            // gives "item_03_01", 1 gives "item_03_02" and 2 gives "item_03_01" again; offset 6
            // gives 6 / 6 * 2 + 0 + 1 = 3, and 7 gives 4.
            if (value >= (int) StorageClass.HoldH1A && value <= (int) StorageClass.HoldR2G) {
                int offset = value - (int) StorageClass.HoldH1A;
                return "item_03_0" + (offset / 6 * 2 + offset % 2 + 1);
            }
            if (value >= (int) StorageClass.HoldH102 && value <= (int) StorageClass.HoldR225) {
                // Every 24 consecutive values from HoldH102 share one icon: offsets 0 to 23 give
                // "item_03_01" and offset 24 gives "item_03_02".
                return "item_03_0" + ((value - (int) StorageClass.HoldH102) / 24 + 1);
            }
            switch (type) {
                case StorageClass.BasicStorage:
                case StorageClass.BigCrate:
                // The three non-hold kinds share one generic icon instead of a numbered item_03
                // tag.
                case StorageClass.ReallyBigCrate: return "icon_item_storage";
                default: return "ERR";
            }
        }

        /// <summary>
        /// Holds are named after their model, e.g. HoldP2B gives "P2B Cargo Hold".
        /// </summary>
        public static string Name(this StorageClass type) {
            switch (type) {
                case StorageClass.BasicStorage: return "Basic Storage";
                case StorageClass.BigCrate: return "Big Crate";
                case StorageClass.ReallyBigCrate: return "Really Big Crate";
                default:
                    // Every member between BasicStorage and BigCrate is a hold named "Hold" plus its
                    // model.
                    if (type > StorageClass.BasicStorage && type < StorageClass.BigCrate) {
                        // Substring(4) drops the leading "Hold" from the identifier, so HoldH102
                        // gives "H102 Cargo Hold".
                        return type.ToString().Substring(4) + " Cargo Hold";
                    }
                    return "ERR";
            }
        }
    }
}
