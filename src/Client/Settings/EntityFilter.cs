using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Passes the entities whose type is in the filter, keeping their order.
    /// </summary>
    public class EntityFilter
    {
        readonly HashSet<EntityType> _types;

        public EntityFilter(params EntityType[] types)
        {
            _types = new HashSet<EntityType>(types);
        }

        public IEnumerable<Entity> Apply(List<Entity> values)
        {
            return values.Where(e => _types.Contains(e.Type));
        }
    }
}
