// Stand-in game server: not the real server, only enough of one for the library to run.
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
    /// the ':' commands it acts on the corporation's (:CREATE, :RENAME, :LEAVE, :INVITE, :KICK,
    /// :PROMOTE, :DEMOTE, :DEPOSITCREDIT, :DEPOSITBD, :WITHDRAWCREDIT, :WITHDRAWBD,
    /// :DEPLOYGARRISON, :RECALLGARRISON), the alliance's (:ALLIANCECREATE, :ALLIANCEINVITE,
    /// :ALLIANCEKICK, :ALLIANCELEADER, :ALLIANCELEAVE, :DEPLOYPLANET, :RECALLPLANET) and :UNLOCK
    /// (a ship for points, see Connection.Unlock), and only prints the others (the boost toggles
    /// among them). Ranks follow the library's rules; promoting a Commander to Leader makes the
    /// old Leader a Commander, and a Leader or a leading corporation leaves only as the last
    /// one. Each corporation keeps a bank of credits and BlackDollars. Only a second rename and
    /// the ship colour cost (BlackDollars); an invite makes the named player a recruit at once
    /// and an alliance invite takes the corporation in at once, with no accept step. Corporation
    /// and alliance news goes to every pilot. An own auction costs its posting fee and holds the
    /// item until a cancel gives it back or a buyout gives it to the buyer (the seller is not
    /// paid). Callers hold the world's lock.
    /// </summary>
    public class Social
    {
        public const int GARRISON_IDS = 3000000;
        public const int PLANET_IDS = 4000000;
        private const int HOUR_MS = 3600000;
        private const int BLACKDOLLAR_FEE = 1000;

        private readonly StandInServer _server;
        private readonly World _world;
        private readonly List<Corporation> _corporations = new List<Corporation>();
        private readonly List<Alliance> _alliances = new List<Alliance>();
        private readonly List<Auction> _auctions = new List<Auction>();
        private int _lastAuctionId;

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
            _lastAuctionId = _auctions.Count;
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
            Corporation corp = Led(from.Account);
            string refusal = corp == null ? "Only the corporate leader can research new technology!"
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
        /// The library's own checks; the poster pays the posting fee and the item leaves its
        /// inventory or bank for a day's auction.
        /// </summary>
        public void OnAuctionSell(Connection from, EquipmentItem item, int bid, int buyout)
        {
            string refusal = item == null || !from.Holds(item) ? "not held" : !item.CanAuction ? "cannot be auctioned"
                : buyout != 0 && bid > buyout ? "bid above the buyout" : item.AuctionPostCost > from.Credits ? "not enough credits for the fee" : null;
            Record(Requests.AUCTION_SELL, Connection.Item(item) + " bid=" + bid + " buyout=" + buyout, refusal);
            if (refusal != null)
                return;
            from.Take(item);
            from.Earn(-item.AuctionPostCost, 0);
            Auction auction = new Auction(++_lastAuctionId, item, from.Account.PlayerId, bid, buyout, 24 * HOUR_MS);
            _auctions.Add(auction);
            _world.TellAll(Commands.AuctionUpdate(auction), null);
        }

        /// <summary>
        /// The owner gets the item back; the fee stays paid.
        /// </summary>
        public void OnAuctionCancel(Connection from, int auctionId)
        {
            Auction auction = _auctions.Find(a => a.Id == auctionId);
            string refusal = auction == null ? "no such auction" : auction.Owner != from.Account.PlayerId ? "not the owner" : null;
            Record(Requests.AUCTION_CANCEL, "auction=" + auctionId, refusal);
            if (refusal == null)
                End(auction, from);
        }

        /// <summary>
        /// The buyer pays the buyout, in credits or its BlackDollar worth, and gets the item.
        /// </summary>
        public void OnAuctionBuyout(Connection from, int auctionId, bool blackDollars)
        {
            Auction auction = _auctions.Find(a => a.Id == auctionId);
            int price = auction == null ? 0 : blackDollars ? EquipmentItem.GetBlackDollarValue(auction.Buyout) : auction.Buyout;
            string refusal = auction == null ? "no such auction" : auction.Owner == from.Account.PlayerId ? "own auction" : auction.Buyout <= 0 ? "no buyout"
                : price > (blackDollars ? from.BlackDollars : from.Credits) ? "not enough " + (blackDollars ? "BlackDollars" : "credits") : null;
            Record(Requests.AUCTION_BUYOUT, "auction=" + auctionId + " blackDollars=" + blackDollars, refusal);
            if (refusal != null)
                return;
            from.Earn(blackDollars ? 0 : -price, blackDollars ? -price : 0);
            End(auction, from);
        }

        /// <summary>
        /// The leader pays 1,000 BlackDollars for the corporation's ship colour.
        /// </summary>
        public void OnShipColor(Connection from, sbyte color)
        {
            Corporation corp = Led(from.Account);
            string refusal = corp == null ? "You are not the leader of a Corporation!"
                : from.BlackDollars < BLACKDOLLAR_FEE ? "Ship color change requires 1,000 BlackDollars" : null;
            Record(Requests.SET_CORP_SHIP_COLOR, "color=" + (byte)color, refusal);
            if (refusal != null)
                return;
            from.Earn(0, -BLACKDOLLAR_FEE);
            corp.ShipColor = color;
            _world.TellAll(Commands.CorporationUpdate(corp), null);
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
                case ":RENAME":
                    refusal = Rename(from, argument);
                    break;
                case ":LEAVE":
                    refusal = Leave(from.Account);
                    break;
                case ":INVITE":
                    refusal = Invite(from.Account, argument);
                    break;
                case ":KICK":
                    refusal = Kick(from.Account, argument);
                    break;
                case ":PROMOTE":
                    refusal = Promote(from.Account, argument);
                    break;
                case ":DEMOTE":
                    refusal = Demote(from.Account, argument);
                    break;
                case ":DEPOSITCREDIT":
                case ":DEPOSITBD":
                case ":WITHDRAWCREDIT":
                case ":WITHDRAWBD":
                    refusal = Bank(from, verb, argument);
                    break;
                case ":DEPLOYGARRISON":
                    refusal = DeployGarrison(from);
                    break;
                case ":RECALLGARRISON":
                    refusal = RecallGarrison(from.Account);
                    break;
                case ":ALLIANCECREATE":
                    refusal = CreateAlliance(from.Account);
                    break;
                case ":ALLIANCEINVITE":
                    refusal = InviteToAlliance(from.Account, argument);
                    break;
                case ":ALLIANCEKICK":
                case ":ALLIANCELEADER":
                    refusal = AllianceMember(from.Account, verb, argument);
                    break;
                case ":ALLIANCELEAVE":
                    refusal = LeaveAlliance(from.Account);
                    break;
                case ":DEPLOYPLANET":
                    refusal = DeployPlanet(from);
                    break;
                case ":RECALLPLANET":
                    refusal = RecallPlanet(from.Account);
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
            string refusal = NameRefusal(name);
            if (refusal != null)
                return refusal;
            Corporation corp = new Corporation((short)(_corporations.Count + 1), name);
            _corporations.Add(corp);
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            Join(leader, corp, CorpRankType.Leader);
            return null;
        }

        /// <summary>
        /// The first rename is free, each later one costs the leader 1,000 BlackDollars.
        /// </summary>
        private string Rename(Connection from, string name)
        {
            Corporation corp = Led(from.Account);
            if (corp == null)
                return "You are not the leader of a Corporation!";
            string refusal = NameRefusal(name);
            if (refusal != null)
                return refusal;
            if (corp.Renamed && from.BlackDollars < BLACKDOLLAR_FEE)
                return "Renaming costs 1,000 BlackDollars!";
            if (corp.Renamed)
                from.Earn(0, -BLACKDOLLAR_FEE);
            corp.Renamed = true;
            corp.Name = name;
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            return null;
        }

        private string NameRefusal(string name)
        {
            if (name.Length < 3)
                return "'" + name + "' is too short! (3 letters minimum)";
            if (Named(name) != null)
                return "'" + name + "' is already taken!";
            return null;
        }

        /// <summary>
        /// The leader leaves only as the last member; the corporation then stays, empty.
        /// </summary>
        private string Leave(PlayerAccount account)
        {
            Corporation corp = CorpOf(account);
            if (corp == null)
                return "You are not in a Corporation!";
            if (account.Rank == CorpRankType.Leader && _server.Accounts.Count(a => a.CorpId == corp.Id) > 1)
                return "Promote another member to Leader first!";
            Join(account, null, CorpRankType.Recruit);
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
        /// Captains and up kick members of a lower rank, or themselves (which is leaving).
        /// </summary>
        private string Kick(PlayerAccount by, string name)
        {
            PlayerAccount target = Fellow(by, name);
            if (target == null)
                return "You are not in " + name + "'s Corporation!";
            if (!by.Rank.CanKick() || (target != by && target.Rank >= by.Rank))
                return "You are not high enough rank to kick " + target.Name + "!";
            if (target == by)
                return Leave(by);
            Join(target, null, CorpRankType.Recruit);
            return null;
        }

        /// <summary>
        /// The Leader promotes anyone below it, a Commander those of a lower rank; a member made
        /// Leader takes the place of the old one, who becomes a Commander.
        /// </summary>
        private string Promote(PlayerAccount by, string name)
        {
            PlayerAccount target = Fellow(by, name);
            if (target == null)
                return "You are not in " + name + "'s Corporation!";
            if (target.Rank >= CorpRankType.Leader)
                return target.Name + " cannot be promoted further!";
            if (by.Rank < CorpRankType.Leader && (!by.Rank.CanPromote() || target.Rank >= by.Rank))
                return "You are not high enough rank to promote " + target.Name + "!";
            Corporation corp = CorpOf(by);
            if (target.Rank + 1 == CorpRankType.Leader)
                Join(by, corp, CorpRankType.Commander);
            Join(target, corp, target.Rank + 1);
            return null;
        }

        /// <summary>
        /// Captains and up demote members of a lower rank, or themselves; the Leader keeps its rank.
        /// </summary>
        private string Demote(PlayerAccount by, string name)
        {
            PlayerAccount target = Fellow(by, name);
            if (target == null)
                return "You are not in " + name + "'s Corporation!";
            if (target.Rank <= CorpRankType.Recruit)
                return target.Name + " cannot be demoted further!";
            if (!by.Rank.CanDemote() || (target != by && target.Rank >= by.Rank))
                return "You are not high enough rank to demote " + target.Name + "!";
            if (target.Rank == CorpRankType.Leader)
                return "Promote another member to Leader first!";
            Join(target, CorpOf(by), target.Rank - 1);
            return null;
        }

        /// <summary>
        /// Any member moves credits or BlackDollars between its own and the corporation's bank, no
        /// more than the giving side holds.
        /// </summary>
        private string Bank(Connection from, string verb, string argument)
        {
            Corporation corp = CorpOf(from.Account);
            bool deposit = verb.StartsWith(":DEPOSIT");
            bool blackDollars = verb.EndsWith("BD");
            int amount;
            if (corp == null)
                return "You are not in a Corporation!";
            if (!int.TryParse(argument, out amount) || amount <= 0)
                return "Usage: " + verb + " <amount>";
            int held = deposit ? (blackDollars ? from.BlackDollars : from.Credits) : blackDollars ? corp.BlackDollars : corp.Credits;
            if (amount > held)
                return (deposit ? "You do not have " : "The Corporation bank does not hold ") + amount.ToString("#,0") + (blackDollars ? " BlackDollars!" : " Credits!");
            int received = deposit ? -amount : amount;
            from.Earn(blackDollars ? 0 : received, blackDollars ? received : 0);
            if (blackDollars)
                corp.BlackDollars -= received;
            else
                corp.Credits -= received;
            return null;
        }

        /// <summary>
        /// The garrison is as strong as the corporation's garrison rank.
        /// </summary>
        private string DeployGarrison(Connection from)
        {
            Corporation corp = Led(from.Account);
            if (corp == null)
                return "You are not the leader of a Corporation!";
            if (corp.Garrison != null)
                return "Garrison already deployed!";
            if (_world.In(from.Ship.X, from.Ship.Y).Any(e => e.Type == EntityType.GARRISON))
                return "There is a Garrison here already!";
            corp.Garrison = Deploy(from, EntityType.GARRISON, GARRISON_IDS + corp.Id, corp.GarrisonRank, (36 + corp.GarrisonRank) * 310);
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            return null;
        }

        private string RecallGarrison(PlayerAccount leader)
        {
            Corporation corp = Led(leader);
            if (corp == null)
                return "You are not the leader of a Corporation!";
            if (corp.Garrison == null)
                return "Garrison is not deployed!";
            Recall(corp.Garrison);
            corp.Garrison = null;
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            return null;
        }

        private string CreateAlliance(PlayerAccount leader)
        {
            Corporation corp = Led(leader);
            if (corp == null)
                return "You are not the leader of a Corporation!";
            if (corp.Alliance != short.MinValue)
                return "Your Corporation is already in an Alliance!";
            Alliance alliance = new Alliance((short)(_alliances.Count + 1), corp.Id);
            _alliances.Add(alliance);
            _world.TellAll(Commands.AllianceUpdate(alliance), null);
            Ally(corp, alliance.Id);
            return null;
        }

        private string InviteToAlliance(PlayerAccount leader, string name)
        {
            Alliance alliance = AllianceLed(leader);
            Corporation corp = Named(name);
            if (alliance == null)
                return "You are not the leader of an Alliance!";
            if (corp == null)
                return "No Corporation named '" + name + "'!";
            if (corp.Alliance != short.MinValue)
                return corp.Name + " is already in another Alliance!";
            Ally(corp, alliance.Id);
            return null;
        }

        /// <summary>
        /// Hands the alliance to a corporation in it, or kicks one out; not the leader's own, which
        /// would leave the alliance without its leader.
        /// </summary>
        private string AllianceMember(PlayerAccount leader, string verb, string name)
        {
            Alliance alliance = AllianceLed(leader);
            Corporation corp = Named(name);
            if (alliance == null)
                return "You are not the leader of an Alliance!";
            if (corp == null || corp.Alliance != alliance.Id)
                return name + " is not in your Alliance!";
            if (verb == ":ALLIANCELEADER")
            {
                alliance.Leader = corp.Id;
                _world.TellAll(Commands.AllianceUpdate(alliance), null);
                return null;
            }
            if (corp.Id == leader.CorpId)
                return "You cannot kick your own Corporation!";
            Ally(corp, short.MinValue);
            return null;
        }

        /// <summary>
        /// The leading corporation leaves only as the last one; the alliance then stays, empty.
        /// </summary>
        private string LeaveAlliance(PlayerAccount leader)
        {
            Corporation corp = Led(leader);
            Alliance alliance = AllianceOf(corp);
            if (corp == null)
                return "You are not the leader of a Corporation!";
            if (alliance == null)
                return "Your Corporation is not in an Alliance!";
            if (alliance.Leader == corp.Id && _corporations.Count(c => c.Alliance == alliance.Id) > 1)
                return "Give your Alliance to another Corporation first!";
            Ally(corp, short.MinValue);
            return null;
        }

        private string DeployPlanet(Connection from)
        {
            Alliance alliance = AllianceLed(from.Account);
            if (alliance == null)
                return "You are not the leader of an Alliance!";
            if (alliance.PlanetEntity != null)
                return "Planet already deployed!";
            if (_world.In(from.Ship.X, from.Ship.Y).Any(e => e.Type == EntityType.PLANET))
                return "There is a Planet here already!";
            alliance.PlanetEntity = Deploy(from, EntityType.PLANET, PLANET_IDS + alliance.Id, (int)alliance.Planet, (38 + (int)alliance.Planet) * 480);
            _world.TellAll(Commands.AllianceUpdate(alliance), null);
            return null;
        }

        private string RecallPlanet(PlayerAccount leader)
        {
            Alliance alliance = AllianceLed(leader);
            if (alliance == null)
                return "You are not the leader of an Alliance!";
            if (alliance.PlanetEntity == null)
                return "Planet is not deployed!";
            Recall(alliance.PlanetEntity);
            alliance.PlanetEntity = null;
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

        /// <summary>
        /// A garrison or planet leaves its sector.
        /// </summary>
        private void Recall(WorldEntity entity)
        {
            _world.Remove(entity);
            _world.Tell(entity.X, entity.Y, Commands.EntityExit(entity.Id, EntityExitType.Recalled, Direction.None), null);
        }

        /// <summary>
        /// The account joins the corporation with the rank, or leaves its own for none.
        /// </summary>
        private void Join(PlayerAccount account, Corporation corp, CorpRankType rank)
        {
            account.CorpId = corp == null ? short.MinValue : corp.Id;
            account.Rank = rank;
            Refresh(account);
        }

        /// <summary>
        /// The corporation, its garrison and its members' ships join the alliance, or leave theirs
        /// for none.
        /// </summary>
        private void Ally(Corporation corp, short alliance)
        {
            corp.Alliance = alliance;
            _world.TellAll(Commands.CorporationUpdate(corp), null);
            if (corp.Garrison != null)
            {
                corp.Garrison.Alliance = alliance;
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

        /// <summary>
        /// The corporation the account leads, or null.
        /// </summary>
        private Corporation Led(PlayerAccount account)
        {
            return account.Rank == CorpRankType.Leader ? CorpOf(account) : null;
        }

        /// <summary>
        /// The alliance led by the corporation the account leads, or null.
        /// </summary>
        private Alliance AllianceLed(PlayerAccount account)
        {
            Alliance alliance = AllianceOf(Led(account));
            return alliance != null && alliance.Leader == account.CorpId ? alliance : null;
        }

        private Corporation Named(string name)
        {
            return _corporations.Find(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The named player when in the account's corporation, or null.
        /// </summary>
        private PlayerAccount Fellow(PlayerAccount account, string name)
        {
            PlayerAccount fellow = _server.Find(name);
            return fellow != null && account.CorpId != short.MinValue && fellow.CorpId == account.CorpId ? fellow : null;
        }

        /// <summary>
        /// The auction ends, told to everyone with no time left, and its item goes to the pilot.
        /// </summary>
        private void End(Auction auction, Connection to)
        {
            _auctions.Remove(auction);
            auction.EndsAt = Environment.TickCount64;
            _world.TellAll(Commands.AuctionUpdate(auction), null);
            to.Give(auction.Item);
        }

        private void Record(sbyte id, string fields, string refusal)
        {
            _server.Record(new ReceivedRequest(Requests.Name(id), fields + Connection.Refused(refusal)));
        }
    }

    /// <summary>
    /// A new corporation's garrison rank is 1, so its garrison holds one technology. Credits and
    /// BlackDollars are its bank; Renamed is set by its first, free, rename.
    /// </summary>
    public class Corporation
    {
        public Corporation(short id, string name)
        {
            Id = id;
            Name = name;
        }

        public short Id { get; }
        public string Name { get; set; }
        public bool Renamed { get; set; }
        public short Alliance { get; set; } = short.MinValue;
        public sbyte GarrisonRank { get; } = 1;
        public sbyte ShipColor { get; set; }
        public int Credits { get; set; }
        public int BlackDollars { get; set; }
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
        public short Leader { get; set; }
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
        public long EndsAt { get; set; }
    }
}
