/*
 * Reads the player's balances (credits, black dollars, reward points and combat points) and
 * overwrites the matching Bank properties.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerCredits : Command
    {
        private readonly int _credits;        
        private readonly int _blackDollars;
        private readonly float _rewardPoints;
        private readonly int _combatPoints;
        protected internal UpdatePlayerCredits(IByteBuffer input)
        {
            _credits = input.GetInt();
            _blackDollars = input.GetInt();
            // Reward points are the only float. Reading them with GetInt would misinterpret the
            // four bytes as an integer.
            _rewardPoints = input.GetFloat();
            _combatPoints = input.GetInt();
        }
        public override void Execute(GameState state)
        {
            var bank = state.Bank;
            bank.Credits = _credits;
            bank.BlackDollars = _blackDollars;
            bank.RewardPoints = _rewardPoints;
            bank.CombatPoints = _combatPoints;
        }
    }
}
