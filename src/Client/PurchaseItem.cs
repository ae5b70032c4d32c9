/*
 * Static fields create six instances when the class is first used, and each instance writes its
 * purchase request once in the constructor, so the request already exists before any purchase is
 * made.
 */
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Things bought with BlackDollars. Instances are compared by reference, and Data is the
    /// ready-made purchase request: command -50 followed by the item's id byte.
    /// </summary>
    public class PurchaseItem
    {
        public static readonly PurchaseItem EarthJump = new PurchaseItem(0, "Earth Jump", 100, false);
        public static readonly PurchaseItem CorpJump = new PurchaseItem(1, "Corp Jump", 250, false);
        public static readonly PurchaseItem FullRepair = new PurchaseItem(2, "Full Repair", 50, false);
        /// <summary>
        /// Ship prices come from ShipClass.BlackDollarCost, so these costs follow the ship classes;
        /// the three ships need confirmation, while the jumps and the repair do not.
        /// </summary>
        public static readonly PurchaseItem WyrdInvader = new PurchaseItem(3, "Wyrd Invader", ShipClass.WyrdInvader.BlackDollarCost(), true);
        public static readonly PurchaseItem WyrdAssassin = new PurchaseItem(4, "Wyrd Assassin", ShipClass.WyrdAssassin.BlackDollarCost(), true);
        public static readonly PurchaseItem WyrdReaper = new PurchaseItem(5, "Wyrd Reaper", ShipClass.WyrdReaper.BlackDollarCost(), true);

        readonly string _name;
        readonly int _cost;
        readonly bool _requireConfirm;
        readonly INetworkData _data;

        public string Name { get { return _name; } }
        /// <summary>The price in BlackDollars.</summary>
        public int Cost { get { return _cost; } }
        public bool RequireConfirm { get { return _requireConfirm; } }
        public INetworkData Data { get { return _data; } }

        /// <summary>
        /// Private, so the six static fields are the only instances, which makes comparison by
        /// reference enough.
        /// </summary>
        private PurchaseItem(sbyte id, string name, int cost, bool requireConfirm)
        {
            _name = name;
            _cost = cost;
            _requireConfirm = requireConfirm;
            _data = new RequestBuffer((sbyte)-50, 8);
            // e.g. Corp Jump's request carries id 1.
            _data.Write(id);
        }
    }
}
