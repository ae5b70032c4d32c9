/*
 * Stores entities by ID, with a later Add for the same ID replacing the earlier one. Get returns
 * entities typed, or null.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client {
    public class EntityCollection {
        private readonly Dictionary<int, Entity> _values = new Dictionary<int, Entity>();

        public IEnumerable<Entity> Values { get { return _values.Values; } }

        public void Add(Entity value) { _values[value.ID] = value; }

        public T Get<T>(int id) where T : Entity {
            // int.MinValue stands for no entity.
            if (id == int.MinValue) return null;
            if (!_values.ContainsKey(id)) return null;
            // The as cast gives null when the stored entity is not a T, so asking for the wrong
            // type looks the same as a missing ID.
            return _values[id] as T;
        }
    }
}
