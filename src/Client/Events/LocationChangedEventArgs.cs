/*
 * Event data for a move to another sector: the Sector itself plus the list of entities there, both
 * stored as passed in the constructor and exposed through getters.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class LocationChangedEventArgs : GameEventArgs
    {
        readonly Sector _location;
        readonly List<Entity> _entities;

        public Sector Location { get { return _location; } }
        /// <summary>The entities present in the new sector.</summary>
        public List<Entity> Entities { get { return _entities; } }

        public LocationChangedEventArgs(IGameState state, Sector location, List<Entity> entities)
            : base(state)
        {
            _location = location;
            _entities = entities;
        }
    }
}
