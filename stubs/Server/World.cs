// Stand-in game server: not the real server, only enough of one for the library to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// The stand-in's small world: the 5x5 sectors around Earth (Sol, in the middle of the map),
    /// each linked to its neighbours except across a wall between the first and second columns
    /// east of Sol, which has one gate in Sol's row (shown as 41/40 to 42/40); what lies in them,
    /// an enemy corporation's holdings among it; and the connected pilots. Callers hold the
    /// world's lock (lock (world)) around every use; its tick takes it too.
    /// </summary>
    public class World : IDisposable
    {
        public const int SOL = ClientMap.CENTER;
        public const int TICK_MS = 250;
        public const int DRONE_IDS = 2000000;
        // The enemy corporation's and its alliance's id: players' are counted up from 1.
        public const short ENEMY = short.MaxValue;

        private static readonly int[][] _directions = { new[] { -1, -1 }, new[] { 0, -1 }, new[] { 1, -1 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 0, 1 }, new[] { -1, 1 }, new[] { -1, 0 } };

        private readonly List<WorldEntity> _entities = new List<WorldEntity>();
        private readonly List<Connection> _pilots = new List<Connection>();
        private readonly long _start = Environment.TickCount64;
        private readonly Timer _timer;

        /// <summary>
        /// Earth and a starport at Sol; one jump away a metal asteroid (E), a Wyrd scout in a
        /// sector about to be engaged (N), a drop of each cargo kind (S), a capture point (NW)
        /// and each pilot's own repair drone (W); a pirate raider two jumps east, through the gate.
        /// Two columns west an enemy corporation's holdings, so that each protection of an attack
        /// target is met: in Sol's row a planet, garrison, defense platform, intradictor and
        /// mines; north of them a planet and a defense platform; south a planet and an
        /// intradictor; two south a garrison and an intradictor.
        /// </summary>
        public World()
        {
            _entities.Add(new WorldEntity(EntityType.PLANET, 0, SOL, SOL) { Hull = 20640, Kind = (int)PlanetClass.CAPITAL });
            WorldEntity starPort = new WorldEntity(EntityType.STARPORT, 1000001, SOL, SOL);
            starPort.Items.Add(WeaponCache.Get(WeaponClass.MASS_DRIVER, 3, ItemRarity.COMMON, 100, false, false));
            starPort.Items.Add(ArmorCache.Get(ArmorClass.TITANIUM_HULL, 4, ItemRarity.UNCOMMON, 100, false, false));
            starPort.Items.Add(StorageCache.Get(StorageClass.BasicStorage, 2, ItemRarity.COMMON, 100, false, false));
            _entities.Add(starPort);
            _entities.Add(new WorldEntity(EntityType.ASTEROID, 1000002, SOL + 1, SOL) { Kind = (int)AsteroidClass.METAL_MEDIUM });
            _entities.Add(Npc(1000003, SOL + 2, SOL, NpcClass.Raider));
            _entities.Add(Npc(1000004, SOL, SOL - 1, NpcClass.Scout));
            WorldEntity item = new WorldEntity(EntityType.CARGO_ITEM, 1000005, SOL, SOL + 1);
            item.Items.Add(WeaponCache.Get(WeaponClass.RIPPER, 2, ItemRarity.RARE, 80, false, false));
            _entities.Add(item);
            _entities.Add(new WorldEntity(EntityType.CARGO_MONEY, 1000006, SOL, SOL + 1) { Amount = 5000 });
            _entities.Add(new WorldEntity(EntityType.CARGO_RESOURCE, 1000007, SOL, SOL + 1) { Kind = (int)ResourceType.ORGANIC, Amount = 4 });
            _entities.Add(new WorldEntity(EntityType.CAPTURE_POINT, 1000008, SOL - 1, SOL - 1));
            Enemy(1000009, SOL - 2, SOL, EntityType.PLANET, EntityType.GARRISON, EntityType.DEFENSE_PLATFORM, EntityType.INTRADICTOR, EntityType.MINES);
            Enemy(1000014, SOL - 2, SOL - 1, EntityType.PLANET, EntityType.DEFENSE_PLATFORM);
            Enemy(1000016, SOL - 2, SOL + 1, EntityType.PLANET, EntityType.INTRADICTOR);
            Enemy(1000018, SOL - 2, SOL + 2, EntityType.GARRISON, EntityType.INTRADICTOR);
            _timer = new Timer(_ => Tick(), null, TICK_MS, TICK_MS);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        public static bool Contains(int x, int y)
        {
            return Math.Abs(x - SOL) <= 2 && Math.Abs(y - SOL) <= 2;
        }

        public static int[] Step(int x, int y, Direction direction)
        {
            return new[] { x + _directions[(int)direction][0], y + _directions[(int)direction][1] };
        }

        /// <summary>
        /// A link joins two neighbours inside the world; the wall between Sol+1 and Sol+2 is
        /// crossed only in Sol's row.
        /// </summary>
        public static bool IsLinked(int x, int y, Direction direction)
        {
            if (direction < Direction.NW || direction > Direction.W)
                return false;
            int[] to = Step(x, y, direction);
            bool wall = Math.Min(x, to[0]) == SOL + 1 && Math.Max(x, to[0]) == SOL + 2 && !(y == SOL && to[1] == SOL);
            return Contains(x, y) && Contains(to[0], to[1]) && !wall;
        }

        /// <summary>
        /// The eight links clockwise from NW.
        /// </summary>
        public static bool[] Links(int x, int y)
        {
            bool[] links = new bool[8];
            for (int i = 0; i < 8; i++)
                links[i] = IsLinked(x, y, (Direction)i);
            return links;
        }

        public List<WorldEntity> In(int x, int y)
        {
            return _entities.Where(e => e.X == x && e.Y == y).ToList();
        }

        public WorldEntity Find(int id)
        {
            return _entities.Find(e => e.Id == id);
        }

        public bool IsHere(WorldEntity entity, WorldEntity ship)
        {
            return entity != null && _entities.Contains(entity) && entity.X == ship.X && entity.Y == ship.Y;
        }

        public void Add(WorldEntity entity)
        {
            _entities.Add(entity);
        }

        public void Remove(WorldEntity entity)
        {
            _entities.Remove(entity);
        }

        public List<Connection> Pilots
        {
            get { return new List<Connection>(_pilots); }
        }

        public Connection Pilot(int playerId)
        {
            return _pilots.Find(p => p.Account.PlayerId == playerId);
        }

        /// <summary>
        /// Sends to every pilot in the sector but one (null for none).
        /// </summary>
        public void Tell(int x, int y, INetworkData data, Connection except)
        {
            foreach (Connection pilot in _pilots)
                if (pilot != except && pilot.Ship.X == x && pilot.Ship.Y == y)
                    pilot.Send(data);
        }

        public void TellAll(INetworkData data, Connection except)
        {
            foreach (Connection pilot in _pilots)
                if (pilot != except)
                    pilot.Send(data);
        }

        /// <summary>
        /// Only Sol's northern neighbour has a status: an engagement about to begin, put off again
        /// every ten minutes.
        /// </summary>
        public static SectorStatus Status(int x, int y)
        {
            return x == SOL && y == SOL - 1 ? SectorStatus.PRE_ENGAGE : SectorStatus.NONE;
        }

        public INetworkData Sector(int x, int y)
        {
            List<WorldEntity> here = In(x, y);
            WorldEntity asteroid = here.Find(e => e.Type == EntityType.ASTEROID);
            int timer = 600000 - (int)((Environment.TickCount64 - _start) % 600000);
            return Commands.Sector(x, y, Links(x, y), here.Exists(e => e.Type == EntityType.STARPORT), Status(x, y), timer,
                asteroid != null ? (AsteroidClass)asteroid.Kind : AsteroidClass.NULL, here.Exists(e => e.Type == EntityType.CAPTURE_POINT));
        }

        /// <summary>
        /// What a pilot is sent on arriving: the sector and its linked neighbours, the sector's
        /// entities but its own ship (GameState.OnMove treats that apart), and a starport's stock.
        /// </summary>
        public void ShowSector(Connection pilot)
        {
            int x = pilot.Ship.X, y = pilot.Ship.Y;
            pilot.Send(Sector(x, y));
            for (int i = 0; i < 8; i++)
                if (IsLinked(x, y, (Direction)i))
                {
                    int[] to = Step(x, y, (Direction)i);
                    pilot.Send(Sector(to[0], to[1]));
                }
            List<WorldEntity> here = In(x, y).Where(e => e != pilot.Ship).ToList();
            pilot.Send(Commands.SectorEntered(x, y, here));
            foreach (WorldEntity starPort in here.Where(e => e.Type == EntityType.STARPORT))
                pilot.Send(Commands.EntityInventory(starPort.Id, starPort.Items));
        }

        /// <summary>
        /// Puts the pilot's ship in its sector (a connection already flying this account is logged
        /// out and closed first), deploys the player's repair drone once, and tells the others.
        /// </summary>
        public void Join(Connection pilot)
        {
            Connection old = Pilot(pilot.Account.PlayerId);
            if (old != null)
            {
                Leave(old, EntityExitType.LoggedOut);
                old.Disconnect("Logged in elsewhere");
            }
            if (Find(DRONE_IDS + pilot.Account.PlayerId) == null)
                _entities.Add(new WorldEntity(EntityType.REPAIR_DRONE, DRONE_IDS + pilot.Account.PlayerId, SOL - 1, SOL) { Hull = 600, MaxHull = 1000, Owner = pilot.Account.PlayerId });
            _entities.Add(pilot.Ship);
            _pilots.Add(pilot);
            Tell(pilot.Ship.X, pilot.Ship.Y, Commands.EntityArrive(pilot.Ship), pilot);
            TellAll(Commands.PlayerStatus(pilot.Account, true), pilot);
            TellAll(Commands.PlayerLocation(pilot.Account.PlayerId, pilot.Ship.X, pilot.Ship.Y), null);
        }

        public void Leave(Connection pilot, EntityExitType type)
        {
            if (!_pilots.Remove(pilot))
                return;
            _entities.Remove(pilot.Ship);
            Tell(pilot.Ship.X, pilot.Ship.Y, Commands.EntityExit(pilot.Ship.Id, type, Direction.None), null);
            TellAll(Commands.PlayerStatus(pilot.Account, false), null);
        }

        /// <summary>
        /// Each tick the pilots that lost their connection leave and the others fight.
        /// </summary>
        private void Tick()
        {
            lock (this)
            {
                foreach (Connection pilot in _pilots.ToList())
                {
                    if (!pilot.Connected)
                        Leave(pilot, EntityExitType.LoggedOut);
                    else
                        pilot.Fight();
                }
            }
        }

        /// <summary>
        /// The enemy's entities of these types in the sector, under ids counted up from the first.
        /// </summary>
        private void Enemy(int id, int x, int y, params EntityType[] types)
        {
            foreach (EntityType type in types)
                _entities.Add(new WorldEntity(type, id++, x, y) { Hull = 100, Corp = ENEMY, Alliance = ENEMY });
        }

        private static WorldEntity Npc(int id, int x, int y, NpcClass kind)
        {
            int hull = kind.HullBase(NpcLevel.NORMAL);
            return new WorldEntity(EntityType.NPC, id, x, y) { Hull = hull, MaxHull = hull, Kind = (int)kind, Level = (int)NpcLevel.NORMAL };
        }
    }

    /// <summary>
    /// Anything in a sector. Kind is the class of a ship, NPC, planet or asteroid, or the resource
    /// of a drop; Level a garrison's; Progress a planet's or garrison's development; Amount the
    /// credits or resources of a drop; Items a ship's equipment, a starport's stock or a dropped
    /// item; Resources a ship's hold; Corp and Alliance the owners of a ship, garrison, planet,
    /// defense platform, intradictor or mines (short.MinValue for none).
    /// </summary>
    public class WorldEntity
    {
        public WorldEntity(EntityType type, int id, int x, int y)
        {
            Type = type;
            Id = id;
            X = x;
            Y = y;
        }

        public EntityType Type { get; }
        public int Id { get; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Hull { get; set; }
        public int MaxHull { get; set; }
        public int Owner { get; set; } = int.MinValue;
        public short Corp { get; set; } = short.MinValue;
        public short Alliance { get; set; } = short.MinValue;
        public int Kind { get; set; }
        public int Level { get; set; }
        public int Amount { get; set; }
        public float Progress { get; set; }
        public int[] Resources { get; } = new int[5];
        public List<EquipmentItem> Items { get; } = new List<EquipmentItem>();
    }
}
