/*
 * Reads five millisecond timers (attack, move, harvest, repair and Earth jump time) and passes
 * each one to its timer object in GameState through Set.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerCooldowns : Command
    {
        private readonly int _attackCooldownMS;        
        private readonly int _moveCooldownMS;        
        private readonly int _harvestCooldownMS;        
        private readonly int _repairCooldownMS;
        private readonly int _earthJumpTimeMS;
        
        protected internal UpdatePlayerCooldowns(IByteBuffer input)
        {
            // Each value is a 32-bit int in this fixed order, and Set receives it in milliseconds
            // without conversion.
            _attackCooldownMS = input.GetInt();
            _moveCooldownMS = input.GetInt();
            _harvestCooldownMS = input.GetInt();
            _repairCooldownMS = input.GetInt();
            _earthJumpTimeMS = input.GetInt();
        }
        public override void Execute(GameState state)
        {
            state.AttackCooldown.Set(_attackCooldownMS);
            state.MoveCooldown.Set(_moveCooldownMS);
            state.HarvestCooldown.Set(_harvestCooldownMS);
            state.RepairCooldown.Set(_repairCooldownMS);
            state.EarthJumpTime.Set(_earthJumpTimeMS);
        }
    }
}
