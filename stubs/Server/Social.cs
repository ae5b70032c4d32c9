// Stand-in game server: not the real server, only enough of one for the library's jobs to run.
using System;
using System.Collections.Generic;
using System.Linq;

using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// Chat, corporations, alliances and auctions. Chat goes to the players it is meant for. Of
    /// the ':' commands it acts on :CREATE, :INVITE, :DEPLOYGARRISON, :ALLIANCECREATE,
    /// :ALLIANCEINVITE, :DEPLOYPLANET and :UNLOCK (a ship for points, see Connection.Unlock) and
    /// only prints the others (the boost toggles among them). Nothing costs credits here;
    /// an invite makes the named player a recruit at once and an alliance invite takes the
    /// corporation in at once, with no accept step. Corporation and alliance news goes to every
    /// pilot. Callers hold the world's lock.
    /// </summary>
    public class Social
    {
        public const int GARRISON_IDS = 3000000;
        public const int PLANET_IDS = 4000000;
        private const int HOUR_MS = 3600000;

        private readonly StandInServer _server;
        private readonly World _world;
        private readonly List<Corporation> _corporations = new List<Corporation>();
        private readonly List<Alliance> _alliances = new List<Alliance>();
        private readonly List<Auction> _auctions = new List<Auction>();

        /// <summary>
        /// Two sellers' auctions: two common weapons (one without a buyout) and an uncommon armor.
        /// </summary>
        public Social(StandInServer server)
        {
            _server = server;
            _world = server.World;
            int trader = server.Seller("Trader").PlayerId;
            int broker = server.Seller("Broker").PlayerId;
            _auctions.Add(new Auction(1, WeaponCache.Get(WeaponClass.MASS_DRIVER, 3, ItemRarity.COMMON, 100, false, false), trader, 1000, 5000, HOUR_MS));
            _auctions.Add(new Auction(2, WeaponCache.Get(WeaponClass.RIPPER, 2, ItemRarity.COMMON, 100, false, false), broker, 2500, 0, 2 * HOUR_MS));
            _auctions.Add(new Auction(3, ArmorCache.Get(ArmorClass.TITANIUM_HULL, 4, ItemRarity.UNCOMMON, 100, false, false), broker, 8000, 20000, 3 * HOUR_MS));
        }

        /// <summary>
        /// A pilot logging in learns every alliance and corporation; its ship flies their colours.
        /// </summary>
        public void Welcome(Connection pilot)
        {
            foreach (Alliance alliance in _alliances)
                pilot.Send(Commands.AllianceUpdate(alliance));
            foreach (Corporation corp in _corporations)
                pilot.Send(Commands.CorporationUpdate(corp));
            Dress(pilot.Ship, pilot.Account);
        }

        /// <summary>
        /// A ':' command, or a line for the sector, the corporation, the alliance, everyone, or
        /// the named player (who gets it, and the sender a copy).
        /// </summary>
        public void OnChat(Connection from, ByteBuffer input)
        {
            ChatType type = (ChatType)input.Get();
            string text = input.GetString();
            string name = type == ChatType.PRIVATE ? input.GetString() : string.Empty;
            string fields = "type=" + type + " text=" + text + (type == ChatType.PRIVATE ? " to=" + name : string.Empty);
            if (text.StartsWith(":"))
            {
                Record(Requests.CHAT, fields, OnCommand(from, text));
                return;
            }
            PlayerAccount to = type == ChatType.PRIVATE ? _server.Find(name) : null;
            Corporation corp = CorpOf(from.Account);
            string refusal = type == ChatType.PRIVATE && (to == null || _world.Pilot(to.PlayerId) == null) ? "'" + name + "' is not online!"
                : type == ChatType.CORP && corp == null ? "You are not in a Corporation!"
                : type == ChatType.ALLIANCE && (corp == null || corp.Alliance == short.MinValue) ? "Your Corporation is not in an Alliance!"
                : type > ChatType.PRIVATE ? "Players cannot send " + type + " chat!" : null;
            Record(Requests.CHAT, fields, refusal);
            if (refusal != null)
            {
                from.Send(Commands.Alert("[y]" + refusal));
                return;
            }
            INetworkData line = Commands.Chat(type, text, from.Account.Name, to == null ? string.Empty : to.Name);
            foreach (Connection pilot in _world.Pilots.Where(p => Hears(p, from, type, to)))
                pilot.Send(line);
        }

        /// <summary>
        /// The status of the corporation's members holding the rank.
        /// </summary>
        public void OnRoster(Connection from, short corpId, CorpRankType rank)
        {
            List<PlayerAccount> members = _server.Accounts.Where(a => a.CorpId == corpId && a.Rank == rank).ToList();
            Record(Requests.CORP_ROSTER, "corp=" + corpId + " rank=" + rank + " members=" + members.Count, null);
            foreach (PlayerAccount member in members)
                from.Send(Commands.PlayerStatus(member, _world.Pilot(member.PlayerId) != null));
        }

        /// <summary>
        /// The leader of a corporation with a garrison sets its technology, as many points as the
        /// garrison's rank.
        /// </summary>
        public void OnTechnology(Connection from, Technology tech)
        {
            Corporation corp = CorpOf(from.Account);
            string refusal = corp == null || from.Account.Rank != CorpRankType.Leader ? "Only the corporate leader can research new technology!"
                : corp.Garrison == null ? "Your Corporation has no Garrison!"
                : tech.PointsUsed > corp.GarrisonRank ? "Increase Garrison rank to support more technology!" : null;
            Record(Requests.SET_TECHNOLOGY, "points=" + tech.PointsUsed, refusal);
            if (refusal != null)
                return;
            corp.Tech.Set(tech);
            _world.TellAll(Commands.CorporationUpdate(corp), null);
        }

        public void OnAuctionPage(Connection from, ItemType type, ItemRarity rarity)
        {
            List<Auction> page = _auctions.Where(a => a.Item.Type == type && a.Item.Rarity == rarity).ToList();
            Record(Requests.AUCTION_PAGE, "type=" + type + " rarity=" + rarity + " auctions=" + page.Count, null);
            foreach (Auction auction in page)
                from.Send(Commands.AuctionUpdate(auction));
        }

        /// <summary>
        /// A bid must reach the next bid (the opening price, then 10% more), stay under the
        /// buyout and within the bidder's credits; it shows to everyone.
        /// </summary>
        public void OnAuctionBid(Connection from, int auctionId, int amount)
        {
            Auction auction = _auctions.Find(a => a.Id == auctionId);
            int next = auction == null ? 0 : auction.Bidder == int.MinValue ? auction.Bid : auction.Bid + auction.Bid / 10;
            string refusal = auction == null ? "no such auction" : auction.Owner == from.Account.PlayerId ? "own auction"
                : auction.Bidder == from.Account.PlayerId ? "already the highest bidder" : amount < next ? "below the next bid of " + next
                : auction.Buyout > 0 && amount >= auction.Buyout ? "at or above the buyout" : amount > from.Credits ? "not enough credits" : null;
            Record(Requests.AUCTION_BID, "auction=" + auctionId + " bid=" + amount, refusal);
            if (refusal != null)
                return;
            auction.Bid = amount;
            auction.Bidder = from.Account.PlayerId;
            _world.TellAll(Commands.AuctionUpdate(auction), null);
        }

        /// <summary>
        /// Acts on the command, alerting the sender; gives the refusal, or null.
        /// </summary>
        private string OnCommand(Connection from, string text)
        {
            int space = text.IndexOf(' ');
            string verb = (space < 0 ? text : text.Substring(0, space)).ToUpperInvariant();
            string argument = space < 0 ? string.Empty : text.Substring(space + 1).Trim();
            string refusal;
            switch (verb)
            {
                case ":CREATE":
                    refusal = Create(from.Account, argument);
                    break;
                case ":INVITE":
                    refusal = Invite(from.Account, argument);
                    break;
                case ":DEPLOYGARRISON":
                    refusal = DeployGarrison(from);
                    break;
                case ":ALLIANCECREATE":
                    refusal = CreateAlliance(from.Account);
                    break;
                case ":ALLIANCEINVITE":
                    refusal = InviteToAlliance(from.Account, argument);
                    break;
                case ":DEPLOYPLANET":
                    refusal = DeployPlanet(from);
                    break;
                case ":UNLOCK":
                    refusal = Unlock(from, argument);
                    break;
                default:
                    return null;
            }
            from.Send(Commands.Alert(refusal == null ? "[g]Done: " + text : "[y]" + refusal));
            return refusal;
        }

        private string Create(PlayerAccount leader, string name)
        {
            if (leader.CorpId != short.MinValue)
                return "You are already in a Corporation!";
            if (name.Length < 3)
                return "'" + name + "' is too short! (3 letters minimum)";
            if (_corporations.Any(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
                return "'" + name + "' is already taken!";
            Corporation corp = new Corporation((short)(_corporations.Count + 1), name);
            _corporations.Add(corp);
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            Join(leader, corp, CorpRankType.Leader);
            return null;
        }

        private string Invite(PlayerAccount inviter, string name)
        {
            Corporation corp = CorpOf(inviter);
            PlayerAccount invited = _server.Find(name);
            if (corp == null)
                return "You are not in a Corporation!";
            if (inviter.Rank < CorpRankType.Officer)
                return "You are not high enough rank to send invites!";
            if (invited == null || invited.Password == null)
                return "No player named '" + name + "'!";
            if (invited.CorpId != short.MinValue)
                return invited.Name + " is already in a Corporation!";
            Join(invited, corp, CorpRankType.Recruit);
            Connection pilot = _world.Pilot(invited.PlayerId);
            if (pilot != null)
                pilot.Send(Commands.Alert("[g]You joined " + corp.Name));
            return null;
        }

        /// <summary>
        /// The garrison is as strong as the corporation's garrison rank.
        /// </summary>
        private string DeployGarrison(Connection from)
        {
            Corporation corp = CorpOf(from.Account);
            if (corp == null || from.Account.Rank != CorpRankType.Leader)
                return "You are not the leader of a Corporation!";
            if (corp.Garrison != null)
                return "Garrison already deployed!";
            if (_world.In(from.Ship.X, from.Ship.Y).Any(e => e.Type == EntityType.GARRISON))
                return "There is a Garrison here already!";
            corp.Garrison = Deploy(from, EntityType.GARRISON, GARRISON_IDS + corp.Id, corp.GarrisonRank, (36 + corp.GarrisonRank) * 310);
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            return null;
        }

        private string CreateAlliance(PlayerAccount leader)
        {
            Corporation corp = CorpOf(leader);
            if (corp == null || leader.Rank != CorpRankType.Leader)
                return "You are not the leader of a Corporation!";
            if (corp.Alliance != short.MinValue)
                return "Your Corporation is already in an Alliance!";
            Alliance alliance = new Alliance((short)(_alliances.Count + 1), corp.Id);
            _alliances.Add(alliance);
            _world.TellAll(Commands.AllianceUpdate(alliance), null);
            Ally(corp, alliance);
            return null;
        }

        private string InviteToAlliance(PlayerAccount leader, string name)
        {
            Alliance alliance = AllianceOf(CorpOf(leader));
            Corporation corp = _corporations.Find(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (alliance == null || alliance.Leader != leader.CorpId || leader.Rank != CorpRankType.Leader)
                return "You are not the leader of an Alliance!";
            if (corp == null)
                return "No Corporation named '" + name + "'!";
            if (corp.Alliance != short.MinValue)
                return corp.Name + " is already in another Alliance!";
            Ally(corp, alliance);
            return null;
        }

        private string DeployPlanet(Connection from)
        {
            Alliance alliance = AllianceOf(CorpOf(from.Account));
            if (alliance == null || alliance.Leader != from.Account.CorpId || from.Account.Rank != CorpRankType.Leader)
                return "You are not the leader of an Alliance!";
            if (alliance.PlanetEntity != null)
                return "Planet already deployed!";
            if (_world.In(from.Ship.X, from.Ship.Y).Any(e => e.Type == EntityType.PLANET))
                return "There is a Planet here already!";
            alliance.PlanetEntity = Deploy(from, EntityType.PLANET, PLANET_IDS + alliance.Id, (int)alliance.Planet, (38 + (int)alliance.Planet) * 480);
            _world.TellAll(Commands.AllianceUpdate(alliance), null);
            return null;
        }

        /// <summary>
        /// ":UNLOCK name ShipClass", the class named without spaces, for the named pilot online.
        /// </summary>
        private string Unlock(Connection from, string argument)
        {
            string[] words = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            PlayerAccount account = words.Length == 2 ? _server.Find(words[0]) : null;
            Connection pilot = account == null ? null : _world.Pilot(account.PlayerId);
            if (pilot == null)
                return "Usage: :UNLOCK <online player> <ship class>";
            foreach (ShipClass ship in Enum.GetValues<ShipClass>())
                if (ship.Name().Replace(" ", string.Empty).Equals(words[1], StringComparison.OrdinalIgnoreCase))
                    return pilot.Unlock(ship);
            return "No ship class named '" + words[1] + "'!";
        }

        /// <summary>
        /// The garrison of the account's corporation, or null.
        /// </summary>
        public WorldEntity GarrisonOf(PlayerAccount account)
        {
            Corporation corp = CorpOf(account);
            return corp == null ? null : corp.Garrison;
        }

        /// <summary>
        /// A garrison or planet, the corporation's or alliance's rather than the pilot's, arriving
        /// in the pilot's sector.
        /// </summary>
        private WorldEntity Deploy(Connection from, EntityType type, int id, int level, int hull)
        {
            WorldEntity entity = new WorldEntity(type, id, from.Ship.X, from.Ship.Y) { Level = level, Kind = level, Hull = hull, MaxHull = hull };
            Dress(entity, from.Account);
            _world.Add(entity);
            _world.Tell(entity.X, entity.Y, Commands.EntityArrive(entity), null);
            return entity;
        }

        private void Join(PlayerAccount account, Corporation corp, CorpRankType rank)
        {
            account.CorpId = corp.Id;
            account.Rank = rank;
            Refresh(account);
        }

        /// <summary>
        /// The corporation, its garrison and its members' ships join the alliance.
        /// </summary>
        private void Ally(Corporation corp, Alliance alliance)
        {
            corp.Alliance = alliance.Id;
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            if (corp.Garrison != null)
            {
                corp.Garrison.Alliance = alliance.Id;
                _world.Tell(corp.Garrison.X, corp.Garrison.Y, Commands.EntityUpdate(corp.Garrison), null);
            }
            foreach (PlayerAccount member in _server.Accounts.Where(a => a.CorpId == corp.Id))
                Refresh(member);
        }

        /// <summary>
        /// Everyone hears of the player's corporation and rank; its ship, when flying, shows them.
        /// </summary>
        private void Refresh(PlayerAccount account)
        {
            Connection pilot = _world.Pilot(account.PlayerId);
            if (pilot != null)
            {
                Dress(pilot.Ship, account);
                _world.Tell(pilot.Ship.X, pilot.Ship.Y, Commands.EntityUpdate(pilot.Ship), null);
            }
            _world.TellAll(Commands.PlayerStatus(account, pilot != null), null);
        }

        private void Dress(WorldEntity entity, PlayerAccount account)
        {
            Corporation corp = CorpOf(account);
            entity.Corp = account.CorpId;
            entity.Alliance = corp == null ? short.MinValue : corp.Alliance;
        }

        private bool Hears(Connection pilot, Connection from, ChatType type, PlayerAccount to)
        {
            switch (type)
            {
                case ChatType.SECTOR:
                    return pilot.Ship.X == from.Ship.X && pilot.Ship.Y == from.Ship.Y;
                case ChatType.CORP:
                    return pilot.Account.CorpId == from.Account.CorpId;
                case ChatType.ALLIANCE:
                    Corporation corp = CorpOf(pilot.Account);
                    return corp != null && corp.Alliance == CorpOf(from.Account).Alliance;
                case ChatType.PRIVATE:
                    return pilot == from || pilot.Account == to;
                default:
                    return true;
            }
        }

        private Corporation CorpOf(PlayerAccount account)
        {
            return _corporations.Find(c => c.Id == account.CorpId);
        }

        private Alliance AllianceOf(Corporation corp)
        {
            return corp == null ? null : _alliances.Find(a => a.Id == corp.Alliance);
        }

        private void Record(sbyte id, string fields, string refusal)
        {
            _server.Record(new ReceivedRequest(Requests.Name(id), fields + Connection.Refused(refusal)));
        }
    }

    /// <summary>
    /// A new corporation's garrison rank is 1, so its garrison holds one technology.
    /// </summary>
    public class Corporation
    {
        public Corporation(short id, string name)
        {
            Id = id;
            Name = name;
        }

        public short Id { get; }
        public string Name { get; }
        public short Alliance { get; set; } = short.MinValue;
        public sbyte GarrisonRank { get; } = 1;
        public sbyte ShipColor { get; }
        public WorldEntity Garrison { get; set; }
        public Technology Tech { get; } = new Technology();
    }

    /// <summary>
    /// Leader is the leading corporation's id; a new alliance's planet is an outpost.
    /// </summary>
    public class Alliance
    {
        public Alliance(short id, short leader)
        {
            Id = id;
            Leader = leader;
        }

        public short Id { get; }
        public short Leader { get; }
        public PlanetClass Planet { get; } = PlanetClass.OUTPOST;
        public WorldEntity PlanetEntity { get; set; }
    }

    /// <summary>
    /// Bidder is int.MinValue until someone bids; Buyout 0 means none.
    /// </summary>
    public class Auction
    {
        public Auction(int id, EquipmentItem item, int owner, int bid, int buyout, int lastsMS)
        {
            Id = id;
            Item = item;
            Owner = owner;
            Bid = bid;
            Buyout = buyout;
            EndsAt = Environment.TickCount64 + lastsMS;
        }

        public int Id { get; }
        public EquipmentItem Item { get; }
        public int Owner { get; }
        public int Bid { get; set; }
        public int Buyout { get; }
        public int Bidder { get; set; } = int.MinValue;
        public long EndsAt { get; }
    }
}
