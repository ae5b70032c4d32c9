/*
 * Caches corporations by short ID, creating each one on its first lookup so every caller asking
 * for the same ID gets the same instance; name lookups search only corporations already created
 * this way.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace TheInfiniteBlack.Library.Client {
    public class CorporationCollection {
        private readonly Dictionary<short, ClientCorporation> _values = new Dictionary<short, ClientCorporation>();
        private readonly IGameState _state;

        public IEnumerable<ClientCorporation> Values { get { return _values.Values; } }

        public CorporationCollection(IGameState state) {
            _state = state;
        }

        public ClientCorporation Get(short id) {
            // short.MinValue stands for no corporation and is never cached.
            if (id == short.MinValue) return null;
            ClientCorporation result;
            if (_values.TryGetValue(id, out result))
                return result;
            result = new ClientCorporation(_state, id);
            _values[id] = result;
            return result;
        }

        /// <summary>
        /// Case-insensitive linear scan over the cache; null when no created corporation has that
        /// name.
        /// </summary>
        public ClientCorporation Get(string name) { return _values.Values.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)); }
    }
}
