/*
 * Keeps the list of entities known to the client and announces each arrival or departure to the
 * UI. The list is copy-on-write. Add and Remove build a new list, make their change to it, and
 * hand it to Set, which swaps the reference and bumps the change counter. Only then does the UI
 * event fire. The typed lookups and the four column views all read whatever list is current, and
 * each column is filtered by the player's settings when those exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
namespace TheInfiniteBlack.Library.Client
{
    public class LocalEntities
    {
        readonly GameState _state;
        /// <summary>
        /// The list is replaced whole by Set and never edited in place, so an enumeration taken
        /// from Values before a change keeps seeing the old snapshot.
        /// </summary>
        List<Entity> _values = new List<Entity>();

        /// <summary>
        /// Incremented only by Set, so callers can compare it with a stored value to detect any
        /// add, remove or replace.
        /// </summary>
        int _lastChangeFlagId;
        /// <summary>Gets a value that changes every time a child is added, removed, or replaced.</summary>
        public int LastChangeFlagID { get { return _lastChangeFlagId; } }

        /// <summary>Gets the number of child items.</summary>
        public int Count { get { return _values.Count; } }
        public IEnumerable<Entity> Values { get { return _values; } }

        public LocalEntities(GameState state)
        {
            _state = state;
        }

        /// <summary>Gets whether or not the specified item is in the current list.</summary>
        public bool Contains(Entity value)
        {
            return _values.Contains(value);
        }
        /// <summary>Gets whether or not an instance of the specified type is in the current list.</summary>
        public bool Contains(EntityType type)
        {
            return _values.FirstOrDefault(e => e.Type == type) != null;
        }

        public Planet Planet => _values.FirstOrDefault(e => e.Type == EntityType.PLANET) as Planet;
        public Garrison Garrison => _values.FirstOrDefault(e => e.Type == EntityType.GARRISON) as Garrison;
        public Intradictor Intradictor => _values.FirstOrDefault(e => e.Type == EntityType.INTRADICTOR) as Intradictor;
        public StarPort StarPort => _values.FirstOrDefault(e => e.Type == EntityType.STARPORT) as StarPort;

        /// <summary>
        /// When MySettings is null, each of the four columns returns the whole unfiltered list.
        /// </summary>
        public IEnumerable<Entity> ColumnA { get { var s = _state.MySettings; return s != null ? s.EntityList.ColumnA.Apply(_values) : _values; } }
        public IEnumerable<Entity> ColumnB { get { var s = _state.MySettings; return s != null ? s.EntityList.ColumnB.Apply(_values) : _values; } }
        public IEnumerable<Entity> ColumnC { get { var s = _state.MySettings; return s != null ? s.EntityList.ColumnC.Apply(_values) : _values; } }
        public IEnumerable<Entity> ColumnD { get { var s = _state.MySettings; return s != null ? s.EntityList.ColumnD.Apply(_values) : _values; } }

        protected internal void Add(Entity value)
        {
            // Null values and entities already present are ignored, and no arrive event is raised
            // for them.
            if (value == null || _values.Contains(value))
                return;
            // Every combat entity enters the list with Grappled reset to false, whatever its
            // earlier state.
            if (value is CombatEntity)
                ((CombatEntity)value).Grappled = false;
            var list = new List<Entity>(_values);
            if (value is Ship && ((Ship)value).Class == ShipClass.Carrier)
            {
                // With carriers kept at the front, counting them gives the slot after the last
                // carrier. For example, in [CarrierA, CarrierB, Fighter] the index is 2, so the
                // new carrier goes before Fighter.
                int index = 0;
                foreach (var s in list)
                    if (s is Ship && ((Ship)s).Class == ShipClass.Carrier)
                        index++;
                list.Insert(index, value);
            }
            else
                list.Add(value);
            Set(list);
            _state.UI.Show(new EntityArriveEventArgs(_state, value));
        }
        protected internal void Remove(Entity value, EntityExitType type, Direction dir)
        {
            if (value == null || !_values.Contains(value))
                return;
            // Only these exit types drop the player's attack or follow target when it leaves. Any
            // other exit type leaves those targets in place.
            if (type == EntityExitType.Died || type == EntityExitType.Traveled || type == EntityExitType.Scrambled || type == EntityExitType.Web || type == EntityExitType.Subspace || type == EntityExitType.Jumped)
            {
                if (_state.MyAttackTarget == value)
                    _state.OnAttack(null);
                if (_state.MyFollowTarget == value)
                    _state.OnFollow(null);
            }
            var list = new List<Entity>(_values);
            list.Remove(value);
            // The new list is installed before the exit event fires, so UI handlers already see
            // the entity gone.
            Set(list);
            _state.UI.Show(new EntityExitEventArgs(_state, value, type, dir));
        }
        protected internal void Set(List<Entity> values)
        {
            _values = values;
            _lastChangeFlagId++;
        }
    }
}
