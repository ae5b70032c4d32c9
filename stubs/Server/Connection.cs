// Stand-in game server: not the real server, only enough of one for the library to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// One connected client: greets it with the handshake, logs it in, puts its ship in the world
    /// and acts on its requests (the player's actions are in Actions.cs). A logged-in connection
    /// flies an interceptor whose armor brings its move cooldown down to the 1 s least, so that
    /// courses are quick; its hull and hold stay the interceptor's whatever class it swaps to.
    /// </summary>
    public partial class Connection : DataReceiver
    {
        private const int INTERCEPTOR_HULL = 3000;
        private const int INTERCEPTOR_HOLD = 15;
        private const int DAMAGE = 300;
        private const int NPC_DAMAGE = 40;
        private const int STUN_SECONDS = 2;
        private const int HARVEST = 2;
        private const int HARVEST_MS = 3000;
        private const int REPAIR = 250;
        private const int REPAIR_MS = 1000;

        private readonly StandInServer _server;
        private readonly World _world;
        private readonly Social _social;
        private readonly byte[] _iv = RandomNumberGenerator.GetBytes(16);
        private readonly List<EquipmentItem> _inventory = new List<EquipmentItem> { WeaponCache.Get(WeaponClass.AUTO_CANNON, 2, ItemRarity.UNCOMMON, 100, false, false) };
        private DataSender _sender;
        private PlayerAccount _account;
        private WorldEntity _ship;
        private WorldEntity _target;
        private bool _grappled;
        // Twice the dearest thing a player can start, an alliance, so spending elsewhere leaves
        // enough for it.
        private int _credits = 20000000;
        private long _harvestAt;
        private long _repairAt;

        public Connection(StandInServer server)
        {
            _server = server;
            _world = server.World;
            _social = server.Social;
        }

        public PlayerAccount Account { get { return _account; } }

        public WorldEntity Ship { get { return _ship; } }

        public int Credits { get { return _credits; } }

        public int BlackDollars { get { return _blackDollars; } }

        public List<EquipmentItem> Inventory { get { return _inventory; } }

        public override void Connect(Socket socket)
        {
            _sender = new DataSender(socket);
            base.Connect(socket);
            Send(Commands.Handshake(_iv));
        }

        public override void Disconnect(string reason)
        {
            base.Disconnect(reason);
            _sender.Disconnect(reason);
        }

        public void Send(INetworkData data)
        {
            _sender.Send(data);
        }

        protected override void OnData(sbyte[] data)
        {
            ByteBuffer input = new ByteBuffer(data);
            sbyte id = input.Get();
            if (id == Requests.LOGIN)
            {
                OnLogin(input);
                return;
            }
            if (id == Requests.ALIVE)
            {
                Record(id, string.Empty);
                Send(Commands.Alive());
                return;
            }
            if (_ship == null)
            {
                Record(id, "(" + (data.Length - 1) + " bytes, not logged in)");
                return;
            }
            lock (_world)
            {
                switch (id)
                {
                    case Requests.MOVE:
                        OnMove((Direction)input.Get());
                        break;
                    case Requests.ATTACK:
                        OnAttack(input.GetInt());
                        break;
                    case Requests.FOLLOW:
                        Record(id, "target=" + input.GetInt());
                        break;
                    case Requests.HARVEST:
                        OnHarvest(input.GetInt());
                        break;
                    case Requests.LOOT:
                        OnLoot(input.GetInt());
                        break;
                    case Requests.REPAIR_TARGET:
                        OnRepair(input.GetInt());
                        break;
                    case Requests.REPAIR_STARPORT:
                        OnRepairAtStarPort();
                        break;
                    case Requests.INVENTORY:
                        OnInventory(input.GetInt());
                        break;
                    case Requests.PLAYER:
                    case Requests.PLAYER_STATS:
                        OnPlayer(id, input.GetInt());
                        break;
                    case Requests.CHAT:
                        _social.OnChat(this, input);
                        break;
                    case Requests.CORP_ROSTER:
                        _social.OnRoster(this, input.GetShort(), (CorpRankType)input.Get());
                        break;
                    case Requests.SET_TECHNOLOGY:
                        _social.OnTechnology(this, new Technology(input));
                        break;
                    case Requests.AUCTION_PAGE:
                        _social.OnAuctionPage(this, (ItemType)input.Get(), (ItemRarity)input.Get());
                        break;
                    case Requests.AUCTION_BID:
                        _social.OnAuctionBid(this, input.GetInt(), input.GetInt());
                        break;
                    case Requests.AUCTION_BUYOUT:
                        _social.OnAuctionBuyout(this, input.GetInt(), input.GetBool());
                        break;
                    case Requests.AUCTION_CANCEL:
                        _social.OnAuctionCancel(this, input.GetInt());
                        break;
                    case Requests.AUCTION_SELL:
                        _social.OnAuctionSell(this, EquipmentItem.Execute(input), input.GetInt(), input.GetInt());
                        break;
                    case Requests.SET_CORP_SHIP_COLOR:
                        _social.OnShipColor(this, input.Get());
                        break;
                    default:
                        if (!OnAction(id, input))
                            Record(id, "(" + (data.Length - 1) + " bytes)");
                        break;
                }
            }
        }

        /// <summary>
        /// Called by the world's tick: the NPC under attack loses hull, and hits back, grappling
        /// the attacker and stunning it at the first hit; at zero hull it dies and lets go.
        /// </summary>
        public void Fight()
        {
            if (_target == null)
                return;
            if (!_world.IsHere(_target, _ship))
            {
                StopAttack();
                return;
            }
            _target.Hull = Math.Max(0, _target.Hull - DAMAGE);
            _world.Tell(_ship.X, _ship.Y, Commands.EntityUpdate(_target), null);
            Send(Commands.EntityCombat(_target.Id, 0, false, true));
            if (_target.Hull == 0)
            {
                _world.Remove(_target);
                _world.Tell(_ship.X, _ship.Y, Commands.EntityExit(_target.Id, EntityExitType.Died, Direction.None), null);
                _account.Kills++;
                Send(Commands.PlayerStats(_account.PlayerId, _account.Kills, 0));
                StopAttack();
                return;
            }
            _ship.Hull = Math.Max(1, _ship.Hull - NPC_DAMAGE);
            _world.Tell(_ship.X, _ship.Y, Commands.EntityUpdate(_ship), null);
            if (!_grappled)
            {
                _grappled = true;
                _world.Tell(_ship.X, _ship.Y, Commands.EntityCombat(_ship.Id, STUN_SECONDS, true, false), null);
            }
        }

        /// <summary>
        /// Reads the login in the order LoginRequest.Serialize writes it, decrypting each text
        /// field with the shared key and this connection's IV.
        /// </summary>
        private void OnLogin(ByteBuffer input)
        {
            short[] lengths = new short[5];
            for (int i = 0; i < lengths.Length; i++)
                lengths[i] = input.GetShort();
            string[] texts = new string[5];
            string refusal = null;
            for (int i = 0; i < texts.Length; i++)
            {
                byte[] bytes = new byte[lengths[i]];
                for (int j = 0; j < bytes.Length; j++)
                    bytes[j] = (byte)input.Get();
                texts[i] = Decrypt(bytes);
                if (texts[i] == null)
                    refusal = "Login Failed - The login could not be read!";
            }
            bool isNew = input.GetBool();
            bool hardcore = input.GetBool();
            sbyte serverId = input.Get();
            string look = isNew ? " face=" + input.GetShort() + " attribute=" + input.GetShort() + " hair=" + input.GetShort() : string.Empty;
            _server.Record(new ReceivedRequest(Requests.Name(Requests.LOGIN), "name=" + texts[0] + " device=" + texts[2] + " type=" + texts[3]
                + " version=" + texts[4] + " new=" + isNew + " hardcore=" + hardcore + " server=" + serverId + look));

            PlayerAccount account = null;
            if (refusal == null)
                refusal = _server.Login(texts[0], texts[1], isNew, out account);
            if (refusal != null)
            {
                Send(Commands.LoginFailed(refusal));
                return;
            }
            if (_ship != null)
                return;
            _account = account;
            if (isNew)
                _account.Hardcore = hardcore;
            SendOpeningState();
        }

        private string Decrypt(byte[] bytes)
        {
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = _server.Key;
                    return Encoding.ASCII.GetString(aes.DecryptCbc(bytes, _iv, PaddingMode.PKCS7));
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// The player is named before the load command, because logging in stores the account
        /// under the player's name; the ship exists only after it, so its inventory, its entity
        /// and its sector come last.
        /// </summary>
        private void SendOpeningState()
        {
            _ship = new WorldEntity(EntityType.SHIP, _account.ShipId, World.SOL, World.SOL) { Kind = (int)ShipClass.Interceptor, Owner = _account.PlayerId };
            _ship.Items.Add(ArmorCache.Get(ArmorClass.TITANIUM_HULL, 6, ItemRarity.COMMON, 100, false, false));
            _ship.Items.Add(WeaponCache.Get(WeaponClass.AUTO_CANNON, 3, ItemRarity.COMMON, 100, false, false));
            _ship.MaxHull = INTERCEPTOR_HULL + _ship.Items.Sum(i => i.MaxHullBonus);
            _ship.Hull = _ship.MaxHull;
            _ship.Resources[(int)ResourceType.GAS] = 8;
            _ship.Resources[(int)ResourceType.METAL] = 5;
            _ship.Resources[(int)ResourceType.RADIOACTIVE] = 4;
            _ships[(int)ShipClass.Shuttle] = true;
            _ships[(int)ShipClass.Interceptor] = true;

            Send(Commands.Player(_account.Name, _account.PlayerId, _account.Hardcore, _account.Skin));
            Send(Commands.PlayerStatus(_account, true));
            Send(Commands.PlayerStats(_account.PlayerId, _account.Kills, 0));
            SendCredits();
            Send(Commands.PlayerBuyables(new short[] { 10, 5, 5, 0, 0 }, CAP, CAP, new[] { true, true, false, false }));
            Send(Commands.PlayerCooldowns(0, 0, 0, 0, 0));
            Send(Commands.PlayerShips(_ships));
            Send(Commands.PlayerBank(_bank));
            Send(Commands.PlayerLoad(_account.PlayerId, _account.ShipId));
            Send(Commands.EntityInventory(_account.ShipId, _inventory));
            lock (_world)
            {
                _social.Welcome(this);
                Send(Commands.EntityUpdate(_ship));
                _world.Join(this);
                _world.ShowSector(this);
            }
        }

        /// <summary>
        /// Moves over an existing link unless grappled: the others in the sector left see the ship
        /// travel off, those in the new one see it arrive, and the pilot gets the new sector.
        /// </summary>
        private void OnMove(Direction direction)
        {
            string refusal = !World.IsLinked(_ship.X, _ship.Y, direction) ? "no link" : _grappled ? "grappled" : null;
            Record(Requests.MOVE, "direction=" + direction + Refused(refusal));
            if (refusal != null)
                return;
            int[] to = World.Step(_ship.X, _ship.Y, direction);
            Relocate(to[0], to[1], EntityExitType.Traveled, direction);
        }

        /// <summary>
        /// The others in the sector left see the ship go, those in the new one see it arrive, and
        /// the pilot gets the new sector.
        /// </summary>
        private void Relocate(int x, int y, EntityExitType exit, Direction direction)
        {
            StopAttack();
            _world.Tell(_ship.X, _ship.Y, Commands.EntityExit(_ship.Id, exit, direction), this);
            _ship.X = x;
            _ship.Y = y;
            _world.Tell(_ship.X, _ship.Y, Commands.EntityArrive(_ship), this);
            _world.ShowSector(this);
            _world.TellAll(Commands.PlayerLocation(_account.PlayerId, _ship.X, _ship.Y), null);
        }

        /// <summary>
        /// Only the NPCs fight here, and not in a sector whose engagement has yet to begin; -1
        /// stops the attack.
        /// </summary>
        private void OnAttack(int targetId)
        {
            WorldEntity target = _world.Find(targetId);
            string refusal = targetId == -1 ? null : !_world.IsHere(target, _ship) ? "not here" : target.Type != EntityType.NPC ? "not an NPC"
                : World.Status(_ship.X, _ship.Y) == SectorStatus.PRE_ENGAGE ? "engagement not begun" : null;
            Record(Requests.ATTACK, "target=" + targetId + Refused(refusal));
            if (targetId == -1)
                StopAttack();
            else if (refusal == null)
                _target = target;
        }

        private void OnHarvest(int targetId)
        {
            WorldEntity asteroid = _world.Find(targetId);
            string refusal = !_world.IsHere(asteroid, _ship) || asteroid.Type != EntityType.ASTEROID ? "not here"
                : Environment.TickCount64 < _harvestAt ? "cooling down" : null;
            Record(Requests.HARVEST, "target=" + targetId + Refused(refusal));
            if (refusal != null)
                return;
            _harvestAt = Environment.TickCount64 + HARVEST_MS;
            Stow(asteroid.Kind / 3, HARVEST);
            SendCooldowns();
        }

        /// <summary>
        /// The drop leaves as looted; money goes to the credits, resources to the hold and an item
        /// to the inventory.
        /// </summary>
        private void OnLoot(int targetId)
        {
            WorldEntity cargo = _world.Find(targetId);
            bool isCargo = cargo != null && (cargo.Type == EntityType.CARGO_ITEM || cargo.Type == EntityType.CARGO_MONEY || cargo.Type == EntityType.CARGO_RESOURCE);
            string refusal = !_world.IsHere(cargo, _ship) || !isCargo ? "not here" : null;
            Record(Requests.LOOT, "target=" + targetId + Refused(refusal));
            if (refusal != null)
                return;
            _world.Remove(cargo);
            _world.Tell(_ship.X, _ship.Y, Commands.EntityExit(cargo.Id, EntityExitType.Looted, Direction.None), null);
            if (cargo.Type == EntityType.CARGO_MONEY)
                Earn(cargo.Amount, 0);
            else if (cargo.Type == EntityType.CARGO_RESOURCE)
                Stow(cargo.Kind, cargo.Amount);
            else
                Give(cargo.Items[0]);
        }

        /// <summary>
        /// One metal mends a ship or drone in the sector by a fixed amount.
        /// </summary>
        private void OnRepair(int targetId)
        {
            WorldEntity target = _world.Find(targetId);
            string refusal = !_world.IsHere(target, _ship) || (target.Type != EntityType.SHIP && target.Type != EntityType.REPAIR_DRONE) ? "not here"
                : _ship.Resources[(int)ResourceType.METAL] == 0 ? "no metal" : target.Hull >= target.MaxHull ? "fully repaired"
                : Environment.TickCount64 < _repairAt ? "cooling down" : null;
            Record(Requests.REPAIR_TARGET, "target=" + targetId + Refused(refusal));
            if (refusal != null)
                return;
            _repairAt = Environment.TickCount64 + REPAIR_MS;
            _ship.Resources[(int)ResourceType.METAL]--;
            target.Hull = Math.Min(target.MaxHull, target.Hull + REPAIR);
            _world.Tell(_ship.X, _ship.Y, Commands.EntityUpdate(target), null);
            if (target != _ship)
                _world.Tell(_ship.X, _ship.Y, Commands.EntityUpdate(_ship), null);
            SendCooldowns();
        }

        /// <summary>
        /// A starport mends the whole hull for two credits a point, or for what credits are left.
        /// </summary>
        private void OnRepairAtStarPort()
        {
            bool starPort = _world.In(_ship.X, _ship.Y).Any(e => e.Type == EntityType.STARPORT);
            int cost = Math.Min(_credits, (_ship.MaxHull - _ship.Hull) * 2);
            string refusal = !starPort ? "no starport" : _credits <= 0 ? "no credits" : null;
            Record(Requests.REPAIR_STARPORT, (refusal == null ? "cost=" + cost : string.Empty) + Refused(refusal));
            if (refusal != null)
                return;
            _credits -= cost;
            _ship.Hull = _ship.MaxHull;
            SendCredits();
            _world.Tell(_ship.X, _ship.Y, Commands.EntityUpdate(_ship), null);
        }

        /// <summary>
        /// A ship's inventory (its pilot's), or a starport's stock or a garrison's store, when
        /// in the sector.
        /// </summary>
        private void OnInventory(int entityId)
        {
            WorldEntity entity = _world.Find(entityId);
            Connection pilot = _world.Pilots.Find(p => p.Ship == entity);
            List<EquipmentItem> items = !_world.IsHere(entity, _ship) ? null : pilot != null ? pilot.Inventory
                : entity.Type == EntityType.STARPORT || entity.Type == EntityType.GARRISON ? entity.Items : null;
            Record(Requests.INVENTORY, "entity=" + entityId + Refused(items == null ? "not here" : null));
            if (items != null)
                Send(Commands.EntityInventory(entityId, items));
        }

        /// <summary>
        /// Who a player is (name, status, location while online, stats), or only the stats.
        /// </summary>
        private void OnPlayer(sbyte id, int playerId)
        {
            PlayerAccount account = _server.Find(playerId);
            Record(id, "player=" + playerId + Refused(account == null ? "unknown" : null));
            if (account == null)
                return;
            Connection pilot = _world.Pilot(playerId);
            if (id == Requests.PLAYER)
            {
                Send(Commands.Player(account.Name, account.PlayerId, account.Hardcore, account.Skin));
                Send(Commands.PlayerStatus(account, pilot != null));
                if (pilot != null)
                    Send(Commands.PlayerLocation(account.PlayerId, pilot.Ship.X, pilot.Ship.Y));
            }
            Send(Commands.PlayerStats(account.PlayerId, account.Kills, 0));
        }

        private void StopAttack()
        {
            _target = null;
            if (_grappled)
            {
                _grappled = false;
                _world.Tell(_ship.X, _ship.Y, Commands.EntityCombat(_ship.Id, 0, false, false), null);
            }
        }

        /// <summary>
        /// Adds resources to the hold, up to the hold's size, and shows the ship to the sector.
        /// </summary>
        private void Stow(int resource, int count)
        {
            _ship.Resources[resource] = Math.Min(Hold(_ship), _ship.Resources[resource] + count);
            _world.Tell(_ship.X, _ship.Y, Commands.EntityUpdate(_ship), null);
        }

        /// <summary>
        /// How much of each resource a ship holds at most.
        /// </summary>
        private static int Hold(WorldEntity ship)
        {
            return INTERCEPTOR_HOLD + ship.Items.Sum(i => i.ResourceCapacity);
        }

        /// <summary>
        /// The harvest and repair cooldowns that are left; attack and move are the client's own.
        /// </summary>
        private void SendCooldowns()
        {
            long now = Environment.TickCount64;
            Send(Commands.PlayerCooldowns(0, 0, (int)Math.Max(0, _harvestAt - now), (int)Math.Max(0, _repairAt - now), 0));
        }

        private void SendCredits()
        {
            Send(Commands.PlayerCredits(_credits, _blackDollars, _rewardPoints, _combatPoints));
        }

        /// <summary>
        /// Adds the credits and BlackDollars (negative amounts pay) and shows the pilot.
        /// </summary>
        internal void Earn(int credits, int blackDollars)
        {
            _credits += credits;
            _blackDollars += blackDollars;
            SendCredits();
        }

        internal bool Holds(EquipmentItem item)
        {
            return _inventory.Contains(item) || _bank.Contains(item);
        }

        /// <summary>
        /// Takes the item from the inventory, or else from the bank, and shows the pilot that list.
        /// </summary>
        internal void Take(EquipmentItem item)
        {
            bool banked = !_inventory.Remove(item) && _bank.Remove(item);
            Send(banked ? Commands.PlayerBank(_bank) : Commands.EntityInventory(_ship.Id, _inventory));
        }

        internal void Give(EquipmentItem item)
        {
            _inventory.Add(item);
            Send(Commands.EntityInventory(_ship.Id, _inventory));
        }

        private void Record(sbyte id, string fields)
        {
            _server.Record(new ReceivedRequest(Requests.Name(id), fields));
        }

        internal static string Refused(string refusal)
        {
            return refusal == null ? string.Empty : " refused: " + refusal;
        }
    }
}
