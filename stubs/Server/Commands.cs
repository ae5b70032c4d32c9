// Stand-in game server: not the real server, only enough of one for the library's jobs to run.
using System.Collections.Generic;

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
        /// Name, id, hardcore flag, ship skin and the seven account bytes.
        /// </summary>
        public static INetworkData Player(string name, int playerId, bool hardcore)
        {
            RequestBuffer data = new RequestBuffer(2, 32);
            data.Write(name);
            data.Write(playerId);
            data.Write(hardcore);
            for (int i = 0; i < 8; i++)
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
        /// No boosts, a bank and an inventory of 20 items each, nothing suspended.
        /// </summary>
        public static INetworkData PlayerBuyables()
        {
            RequestBuffer data = new RequestBuffer(8, 16);
            for (int i = 0; i < 5; i++)
                data.Write((short)0);
            data.Write((sbyte)20);
            data.Write((sbyte)20);
            for (int i = 0; i < 4; i++)
                data.Write(false);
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
        /// One byte per ship class; 0 marks an unlocked class.
        /// </summary>
        public static INetworkData PlayerShips(params int[] unlocked)
        {
            RequestBuffer data = new RequestBuffer(10, 19);
            for (int i = 0; i < 19; i++)
                data.Write(System.Array.IndexOf(unlocked, i) >= 0 ? (sbyte)0 : (sbyte)1);
            return data;
        }

        /// <summary>
        /// A normal-space sector with no status, no asteroid and no capture point; links run
        /// clockwise from NW, NW in the top bit. A starport is marked by -1 in the asteroid byte.
        /// </summary>
        public static INetworkData Sector(int x, int y, bool[] links, bool starPort)
        {
            RequestBuffer data = new RequestBuffer(11, 8);
            int config = 0;
            for (int i = 0; i < 8; i++)
                if (links[i])
                    config |= 1 << (7 - i);
            data.Write((sbyte)x);
            data.Write((sbyte)y);
            data.Write((sbyte)config);
            data.Write((sbyte)0);
            data.Write(starPort ? (sbyte)-1 : (sbyte)-128);
            data.Write((sbyte)0);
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

        private static INetworkData Items(RequestBuffer data, List<EquipmentItem> items)
        {
            data.Write((sbyte)items.Count);
            foreach (EquipmentItem item in items)
                item.Write(data);
            return data;
        }
    }
}
