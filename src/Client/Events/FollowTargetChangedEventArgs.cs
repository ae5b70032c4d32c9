/*
 * Event data naming the combat entity now being followed, built with the raising state and passed
 * to IUserInterface.Show.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class FollowTargetChangedEventArgs : GameEventArgs
    {
        readonly CombatEntity _target;

        /// <summary>Null when following was stopped.</summary>
        public CombatEntity Target { get { return _target; } }

        public FollowTargetChangedEventArgs(IGameState state, CombatEntity target)
            : base(state)
        {
            _target = target;
        }
    }
}
