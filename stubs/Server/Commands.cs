// Stand-in game server: not the real server, only enough of one for the library to run.
using System;
using System.Collections.Generic;

using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// Builds the commands the library reads, under the ids of Command.Create and in the field
    /// order of each command's constructor.
    /// </summary>
    public static class Commands
    {
        public static INetworkData PlayerLoad(int playerId, int shipId)
        {
            RequestBuffer data = new RequestBuffer(1, 8);
            data.Write(playerId);
            data.Write(shipId);
            return data;
        }

        /// <summary>
        /// Name, id, hardcore flag, ship skin and the seven account bytes (all 0).
        /// </summary>
        public static INetworkData Player(string name, int playerId, bool hardcore, sbyte skin)
        {
            RequestBuffer data = new RequestBuffer(2, 32);
            data.Write(name);
            data.Write(playerId);
            data.Write(hardcore);
            data.Write(skin);
            for (int i = 0; i < 7; i++)
                data.Write((sbyte)0);
            return data;
        }

        public static INetworkData PlayerStatus(int playerId, short corpId, bool online, sbyte rank)
        {
            RequestBuffer data = new RequestBuffer(3, 8);
            data.Write(playerId);
            data.Write(corpId);
            data.Write(online);
            data.Write(rank);
            return data;
        }

        /// <summary>
        /// The account's corporation and rank, online or not.
        /// </summary>
        public static INetworkData PlayerStatus(PlayerAccount account, bool online)
        {
            return PlayerStatus(account.PlayerId, account.CorpId, online, (sbyte)account.Rank);
        }

        /// <summary>
        /// A location in normal space.
        /// </summary>
        public static INetworkData PlayerLocation(int playerId, int x, int y)
        {
            RequestBuffer data = new RequestBuffer(4, 8);
            data.Write(playerId);
            data.Write((sbyte)x);
            data.Write((sbyte)y);
            data.Write(false);
            return data;
        }

        /// <summary>
        /// Kills and deaths; no garrison fights, a rating of 1000 and no bounty.
        /// </summary>
        public static INetworkData PlayerStats(int playerId, int kills, int deaths)
        {
            RequestBuffer data = new RequestBuffer(5, 18);
            data.Write(playerId);
            data.Write((short)kills);
            data.Write((short)deaths);
            data.Write((short)0);
            data.Write((short)0);
            data.Write((short)1000);
            data.Write(0);
            return data;
        }

        public static INetworkData PlayerCredits(int credits, int blackDollars, float rewardPoints, int combatPoints)
        {
            RequestBuffer data = new RequestBuffer(6, 16);
            data.Write(credits);
            data.Write(blackDollars);
            data.Write(rewardPoints);
            data.Write(combatPoints);
            return data;
        }

        public static INetworkData PlayerBank(List<EquipmentItem> items)
        {
            return Items(new RequestBuffer(7, 64), items);
        }

        /// <summary>
        /// The charges of hyper drive, super charge, tactics, mind surge and accelerate, the bank
        /// and inventory caps, and whether each of the first four boosts is suspended.
        /// </summary>
        public static INetworkData PlayerBuyables(short[] charges, int bankCap, int inventoryCap, bool[] suspended)
        {
            RequestBuffer data = new RequestBuffer(8, 16);
            foreach (short count in charges)
                data.Write(count);
            data.Write((sbyte)bankCap);
            data.Write((sbyte)inventoryCap);
            foreach (bool off in suspended)
                data.Write(off);
            return data;
        }

        public static INetworkData PlayerCooldowns(int attackMS, int moveMS, int harvestMS, int repairMS, int earthJumpMS)
        {
            RequestBuffer data = new RequestBuffer(9, 20);
            data.Write(attackMS);
            data.Write(moveMS);
            data.Write(harvestMS);
            data.Write(repairMS);
            data.Write(earthJumpMS);
            return data;
        }

        /// <summary>
        /// One byte per ship class; a non-zero byte marks an unlocked class.
        /// </summary>
        public static INetworkData PlayerShips(bool[] unlocked)
        {
            RequestBuffer data = new RequestBuffer(10, 19);
            foreach (bool open in unlocked)
                data.Write(open ? (sbyte)1 : (sbyte)0);
            return data;
        }

        /// <summary>
        /// A normal-space sector; links run clockwise from NW, NW in the top bit. The asteroid byte
        /// carries the class, 100 more with a starport, -1 for a starport alone and -128 for
        /// neither; the timer is sent only for a status that has one, the owner only for a capture
        /// point (127), here always unowned.
        /// </summary>
        public static INetworkData Sector(int x, int y, bool[] links, bool starPort, SectorStatus status, int statusMS, AsteroidClass asteroid, bool capturePoint)
        {
            RequestBuffer data = new RequestBuffer(11, 16);
            int config = 0;
            for (int i = 0; i < 8; i++)
                if (links[i])
                    config |= 1 << (7 - i);
            data.Write((sbyte)x);
            data.Write((sbyte)y);
            data.Write((sbyte)config);
            data.Write((sbyte)status);
            if (asteroid == AsteroidClass.NULL)
                data.Write(starPort ? (sbyte)-1 : (sbyte)-128);
            else
                data.Write((sbyte)((int)asteroid + (starPort ? 100 : 0)));
            if (status.HasStatusTimer())
                data.Write(statusMS);
            data.Write(capturePoint ? (sbyte)127 : (sbyte)0);
            if (capturePoint)
                data.Write(short.MinValue);
            return data;
        }

        public static INetworkData EntityInventory(int entityId, List<EquipmentItem> items)
        {
            RequestBuffer data = new RequestBuffer(12, 64);
            data.Write(entityId);
            return Items(data, items);
        }

        public static INetworkData Handshake(byte[] iv)
        {
            RequestBuffer data = new RequestBuffer(13, 16);
            data.Write(iv);
            return data;
        }

        public static INetworkData LoginFailed(string reason)
        {
            RequestBuffer data = new RequestBuffer(14, 64);
            data.Write(reason);
            return data;
        }

        public static INetworkData Alive()
        {
            return new RequestBuffer(15, 0);
        }

        /// <summary>
        /// The player arrived in a normal-space sector holding these entities.
        /// </summary>
        public static INetworkData SectorEntered(int x, int y, List<WorldEntity> entities)
        {
            RequestBuffer data = new RequestBuffer(16, 128);
            data.Write(false);
            data.Write((sbyte)x);
            data.Write((sbyte)y);
            data.Write((sbyte)entities.Count);
            foreach (WorldEntity entity in entities)
                Entity(data, entity);
            return data;
        }

        public static INetworkData EntityArrive(WorldEntity entity)
        {
            RequestBuffer data = new RequestBuffer(17, 32);
            Entity(data, entity);
            return data;
        }

        public static INetworkData EntityExit(int entityId, EntityExitType type, Direction direction)
        {
            RequestBuffer data = new RequestBuffer(18, 6);
            data.Write(entityId);
            data.Write((sbyte)type);
            data.Write((sbyte)direction);
            return data;
        }

        public static INetworkData EntityUpdate(WorldEntity entity)
        {
            RequestBuffer data = new RequestBuffer(19, 32);
            Entity(data, entity);
            return data;
        }

        /// <summary>
        /// Stunned for some seconds (0 for not), grappled or freed, and whether the receiver's
        /// attack on the entity landed.
        /// </summary>
        public static INetworkData EntityCombat(int entityId, int stunSeconds, bool grappled, bool attackLanded)
        {
            RequestBuffer data = new RequestBuffer(20, 8);
            data.Write(entityId);
            data.Write((short)stunSeconds);
            data.Write(grappled);
            data.Write(attackLanded);
            return data;
        }

        /// <summary>
        /// A chat line; sender and recipient are empty for the server's own alerts, the recipient
        /// is empty but for a private message.
        /// </summary>
        public static INetworkData Chat(ChatType type, string text, string sender, string recipient)
        {
            RequestBuffer data = new RequestBuffer(21, 128);
            data.Write((sbyte)type);
            data.Write(text);
            data.Write(sender);
            data.Write(recipient);
            return data;
        }

        public static INetworkData Alert(string text)
        {
            return Chat(ChatType.ALERT, text, string.Empty, string.Empty);
        }

        public static INetworkData CorporationUpdate(Corporation corp)
        {
            RequestBuffer data = new RequestBuffer(22, 48);
            data.Write(corp.Id);
            data.Write(corp.Name);
            data.Write(corp.Alliance);
            data.Write(corp.GarrisonRank);
            data.Write(corp.ShipColor);
            Location(data, corp.Garrison);
            corp.Tech.Write(data);
            return data;
        }

        public static INetworkData AllianceUpdate(Alliance alliance)
        {
            RequestBuffer data = new RequestBuffer(23, 8);
            data.Write(alliance.Id);
            data.Write(alliance.Leader);
            data.Write((sbyte)alliance.Planet);
            Location(data, alliance.PlanetEntity);
            return data;
        }

        /// <summary>
        /// The bidder is int.MinValue while nobody has bid; the time left counts down to the end.
        /// </summary>
        public static INetworkData AuctionUpdate(Auction auction)
        {
            RequestBuffer data = new RequestBuffer(24, 48);
            data.Write(auction.Id);
            auction.Item.Write(data);
            data.Write(auction.Owner);
            data.Write(auction.Bid);
            data.Write(auction.Buyout);
            data.Write(auction.Bidder);
            data.Write((int)Math.Max(0, auction.EndsAt - Environment.TickCount64));
            return data;
        }

        /// <summary>
        /// A garrison's or planet's sector in normal space, or -1 for none deployed.
        /// </summary>
        private static void Location(IByteBuffer data, WorldEntity at)
        {
            if (at == null)
            {
                data.Write((sbyte)-1);
                return;
            }
            data.Write((sbyte)at.X);
            data.Write((sbyte)at.Y);
            data.Write(false);
        }

        /// <summary>
        /// Type byte and id, then the fields each entity class's Set reads, base class first.
        /// </summary>
        private static void Entity(IByteBuffer data, WorldEntity entity)
        {
            data.Write((sbyte)entity.Type);
            data.Write(entity.Id);
            switch (entity.Type)
            {
                case EntityType.SHIP:
                    Owned(data, entity);
                    data.Write((sbyte)entity.Kind);
                    data.Write(false);
                    foreach (int count in entity.Resources)
                        data.Write((short)count);
                    data.Write((sbyte)entity.Items.Count);
                    foreach (EquipmentItem item in entity.Items)
                        item.Write(data);
                    break;
                case EntityType.NPC:
                    data.Write((short)entity.Hull);
                    data.Write((sbyte)entity.Kind);
                    data.Write((sbyte)entity.Level);
                    break;
                case EntityType.PLANET:
                    Owned(data, entity);
                    data.Write((sbyte)entity.Kind);
                    data.Write(entity.Progress);
                    break;
                case EntityType.GARRISON:
                    Owned(data, entity);
                    data.Write((sbyte)entity.Level);
                    data.Write(entity.Progress);
                    data.Write((sbyte)entity.Items.Count);
                    foreach (EquipmentItem item in entity.Items)
                        item.Write(data);
                    break;
                case EntityType.REPAIR_DRONE:
                case EntityType.DEFENSE_PLATFORM:
                case EntityType.INTRADICTOR:
                case EntityType.MINES:
                    Owned(data, entity);
                    break;
                case EntityType.ASTEROID:
                    data.Write((sbyte)entity.Kind);
                    break;
                case EntityType.CAPTURE_POINT:
                    data.Write(short.MinValue);
                    break;
                case EntityType.CARGO_ITEM:
                    entity.Items[0].Write(data);
                    break;
                case EntityType.CARGO_MONEY:
                    data.Write(entity.Amount);
                    data.Write(0);
                    break;
                case EntityType.CARGO_RESOURCE:
                    data.Write((sbyte)entity.Kind);
                    data.Write((short)entity.Amount);
                    break;
            }
        }

        /// <summary>
        /// Hull, then the owning player (int.MinValue for none), corporation and alliance.
        /// </summary>
        private static void Owned(IByteBuffer data, WorldEntity entity)
        {
            data.Write((short)entity.Hull);
            data.Write(entity.Owner);
            data.Write(entity.Corp);
            data.Write(entity.Alliance);
        }

        private static INetworkData Items(RequestBuffer data, List<EquipmentItem> items)
        {
            data.Write((sbyte)items.Count);
            foreach (EquipmentItem item in items)
                item.Write(data);
            return data;
        }
    }
}
