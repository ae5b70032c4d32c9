/*
 * Event data for a hull change on a combat entity, keeping the values before and after, so a
 * receiver finds the change as NewHull minus OldHull, e.g. 80 - 100 = -20, a drop of 20.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class EntityHullChangedEventArgs : GameEventArgs
    {
        readonly CombatEntity _entity;
        readonly int _oldHull;
        readonly int _newHull;

        public CombatEntity Entity { get { return _entity; } }
        public int OldHull { get { return _oldHull; } }
        public int NewHull { get { return _newHull; } }

        public EntityHullChangedEventArgs(IGameState state, CombatEntity entity, int oldHull, int newHull)
            : base(state)
        {
            _entity = entity;
            _oldHull = oldHull;
            _newHull = newHull;
        }
    }
}
