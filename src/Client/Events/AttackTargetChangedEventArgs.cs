/*
 * Event data naming the combat entity an attack is now aimed at, built with the raising state and
 * passed to IUserInterface.Show.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class AttackTargetChangedEventArgs : GameEventArgs
    {
        readonly CombatEntity _target;

        /// <summary>Null when the attack was stopped.</summary>
        public CombatEntity Target { get { return _target; } }

        public AttackTargetChangedEventArgs(IGameState state, CombatEntity target)
            : base(state)
        {
            _target = target;
        }
    }
}
