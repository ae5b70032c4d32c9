// Stand-in game server: not the real server, only enough of one for the library to run.
namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// The ids of the library's requests: the Request* classes take -1 to -41 in name order.
    /// </summary>
    public static class Requests
    {
        public const sbyte ALIVE = -1;
        public const sbyte ATTACK = -2;
        public const sbyte AUCTION_BID = -3;
        public const sbyte AUCTION_BUYOUT = -4;
        public const sbyte AUCTION_CANCEL = -5;
        public const sbyte AUCTION_PAGE = -6;
        public const sbyte AUCTION_SELL = -7;
        public const sbyte BUY_SHIP = -8;
        public const sbyte CHAT = -9;
        public const sbyte CORP_ROSTER = -10;
        public const sbyte DEVELOP_BLACKDOLLARS = -11;
        public const sbyte DEVELOP_RESOURCES = -12;
        public const sbyte EARTH_JUMP = -13;
        public const sbyte FOLLOW = -14;
        public const sbyte HARVEST = -15;
        public const sbyte INVENTORY = -16;
        public const sbyte ITEM_BUY = -17;
        public const sbyte ITEM_ENGINEER = -18;
        public const sbyte ITEM_EQUIP = -19;
        public const sbyte ITEM_JETTISON = -20;
        public const sbyte ITEM_TO_BANK = -21;
        public const sbyte ITEM_TO_GARRISON = -22;
        public const sbyte ITEM_FROM_BANK = -23;
        public const sbyte ITEM_FROM_GARRISON = -24;
        public const sbyte ITEM_SELL = -25;
        public const sbyte ITEM_UNEQUIP = -26;
        public const sbyte JETTISON = -27;
        public const sbyte LOOT = -28;
        public const sbyte MOVE = -29;
        public const sbyte PLAYER = -30;
        public const sbyte PLAYER_STATS = -31;
        public const sbyte REPAIR_BLACKDOLLAR = -32;
        public const sbyte REPAIR_STARPORT = -33;
        public const sbyte REPAIR_TARGET = -34;
        public const sbyte RESOURCE_BUY = -35;
        public const sbyte RESOURCE_SELL = -36;
        public const sbyte ACCOUNT_VARIABLES = -37;
        public const sbyte SET_CORP_SHIP_COLOR = -38;
        public const sbyte SET_TECHNOLOGY = -39;
        public const sbyte SWAP_SHIP = -40;
        public const sbyte TRANSFER = -41;
        public const sbyte PURCHASE = -50;
        public const sbyte LOGIN = -67;

        private static readonly string[] _names =
        {
            "RequestAlive", "RequestAttack", "RequestAuctionBid", "RequestAuctionBuyout", "RequestAuctionCancel",
            "RequestAuctionPage", "RequestAuctionSell", "RequestBuyShip", "RequestChat", "RequestCorpRoster",
            "RequestDevelopBlackDollars", "RequestDevelopResources", "RequestEarthJump", "RequestFollow", "RequestHarvest",
            "RequestInventory", "RequestItemBuy", "RequestItemEngineer", "RequestItemEquip", "RequestItemJettison",
            "RequestItemMoveToBank", "RequestItemMoveToGarrison", "RequestItemRemoveFromBank", "RequestItemRemoveFromGarrison", "RequestItemSell",
            "RequestItemUnequip", "RequestJettison", "RequestLoot", "RequestMove", "RequestPlayer",
            "RequestPlayerStats", "RequestRepairBlackDollar", "RequestRepairStarPort", "RequestRepairTarget", "RequestResourceBuy",
            "RequestResourceSell", "RequestSetAccountVariables", "RequestSetCorpShipColor", "RequestSetTechnology", "RequestSwapShip",
            "RequestTransfer"
        };

        public static string Name(sbyte id)
        {
            if (id == LOGIN)
                return "Login";
            if (id == PURCHASE)
                return "Purchase";
            return id < 0 && -id <= _names.Length ? _names[-id - 1] : "Unknown(" + id + ")";
        }
    }
}
