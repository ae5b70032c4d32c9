using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client {
    /// <summary>
    /// Alliances by ID, created lazily on first lookup so references from the server always
    /// resolve to one shared instance.
    /// </summary>
    public class AllianceCollection {
        private readonly Dictionary<short, ClientAlliance> _values = new Dictionary<short, ClientAlliance>();
        private readonly IGameState _state;

        public AllianceCollection(IGameState state) {
            _state = state;
        }

        public ClientAlliance Get(short id) {
            // short.MinValue means no alliance and yields null rather than creating an entry.
            if (id == short.MinValue) return null;
            ClientAlliance result;
            if (_values.TryGetValue(id, out result))
                return result;
            result = new ClientAlliance(_state, id);
            _values[id] = result;
            return result;
        }
    }
}
