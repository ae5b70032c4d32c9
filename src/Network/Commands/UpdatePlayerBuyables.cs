/*
 * Reads the player's purchasable boosts: five short counters, bank and inventory capacities, and
 * four suspend flags. It copies them onto state.Buyables. The constructor's read order is the wire
 * layout, so the eleven reads must stay in exactly this sequence.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerBuyables : Command
    {
        private readonly short _hyperDrive;
        private readonly short _superCharge;
        private readonly short _tactics;
        private readonly short _mindSurge;
        private readonly short _accelerate;
        private readonly sbyte _bankCap;
        private readonly sbyte _inventoryCap;
        /// <summary>
        /// Accelerate has a counter but no suspend flag; only four flags are read.
        /// </summary>
        private readonly bool _suspendHyperDrive;
        private readonly bool _suspendSuperCharge;
        private readonly bool _suspendTactics;
        private readonly bool _suspendMindSurge;

        protected internal UpdatePlayerBuyables(IByteBuffer input)
        {
            _hyperDrive = input.GetShort();
            _superCharge = input.GetShort();
            _tactics = input.GetShort();
            _mindSurge = input.GetShort();
            _accelerate = input.GetShort();
            _bankCap = input.Get();
            _inventoryCap = input.Get();
            _suspendHyperDrive = input.GetBool();
            _suspendSuperCharge = input.GetBool();
            _suspendTactics = input.GetBool();
            _suspendMindSurge = input.GetBool();
        }
        public override void Execute(GameState state)
        {
            var buyables = state.Buyables;
            buyables.HyperDrive = _hyperDrive;
            buyables.SuperCharge = _superCharge;
            buyables.Tactics = _tactics;
            buyables.MindSurge = _mindSurge;
            buyables.Accelerate = _accelerate;
            buyables.BankCap = _bankCap;
            buyables.InventoryCap = _inventoryCap;
            // The suspend flags are applied through setter methods, whereas the counters and
            // capacities are assigned as properties.
            buyables.SetHyperDrive(_suspendHyperDrive);
            buyables.SetSuperCharge(_suspendSuperCharge);
            buyables.SetTactics(_suspendTactics);
            buyables.SetMindSurge(_suspendMindSurge);
        }
    }
}
