/*
 * Groups what can be read (UI, network, own player, ship, sector and targets, the lookup
 * collections, map and world clock) and what can be asked of the state (alerts, sounds, loot,
 * harvest, repair, attack, follow, and auction bids, buyouts and cancels).
 */
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The parts of GameState that client objects, entities and collections reach through the
    /// state they were created with.
    /// </summary>
    public interface IGameState
    {
        /// <summary>
        /// Every event meant for the player goes through UI.Show, as ConsoleUserInterface shows.
        /// </summary>
        IUserInterface UI { get; }
        INetwork Net { get; }
        LoginRequest Login { get; }
        AccountSettings MySettings { get; }
        ClientPlayer MyPlayer { get; }
        Ship MyShip { get; }
        Sector MyLoc { get; }
        CombatEntity MyAttackTarget { get; }
        CombatEntity MyFollowTarget { get; }
        ClientBank Bank { get; }
        ClientBuyables Buyables { get; }
        PlayerCollection Players { get; }
        CorporationCollection Corporations { get; }
        AllianceCollection Alliances { get; }
        EntityCollection Entities { get; }
        ClientMap Map { get; }
        TimeComponent MoveCooldown { get; }
        /// <summary>
        /// World clock in milliseconds; TimeComponent measures its countdowns against this value.
        /// </summary>
        long WorldTimeMS { get; }

        void ShowAlert(string text);
        void Play(SoundEffectType sound, float rate);
        void DoLoot(CargoEntity target);
        void DoHarvest(Asteroid target);
        void DoRepair(PlayerCombatEntity target);
        void DoAttack(CombatEntity target);
        void DoFollow(CombatEntity target);
        void DoAuctionBid(ClientAuction auction);
        /// <summary>
        /// The currency says what pays for the buyout.
        /// </summary>
        void DoAuctionBuyout(ClientAuction auction, CurrencyType currency);
        void DoAuctionCancel(ClientAuction auction);
    }
}
