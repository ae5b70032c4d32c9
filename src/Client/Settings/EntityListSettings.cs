/*
 * Creates one EntityFilter per column at construction and never replaces it; the getters hand out
 * those same filters.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// By default: ships, NPCs, structures, and everything else (asteroids and cargo).
    /// </summary>
    public class EntityListSettings
    {
        readonly EntityFilter _columnA = new EntityFilter(EntityType.SHIP);
        readonly EntityFilter _columnB = new EntityFilter(EntityType.NPC);
        /// <summary>
        /// Eight structure types; an entity whose type is in no column passes no filter.
        /// </summary>
        readonly EntityFilter _columnC = new EntityFilter(EntityType.PLANET, EntityType.GARRISON, EntityType.STARPORT, EntityType.DEFENSE_PLATFORM, EntityType.INTRADICTOR, EntityType.MINES, EntityType.REPAIR_DRONE, EntityType.CAPTURE_POINT);
        /// <summary>
        /// No type appears in two columns, so each entity is listed in at most one column.
        /// </summary>
        readonly EntityFilter _columnD = new EntityFilter(EntityType.ASTEROID, EntityType.CARGO_ITEM, EntityType.CARGO_MONEY, EntityType.CARGO_RESOURCE);

        public EntityFilter ColumnA { get { return _columnA; } }
        public EntityFilter ColumnB { get { return _columnB; } }
        public EntityFilter ColumnC { get { return _columnC; } }
        public EntityFilter ColumnD { get { return _columnD; } }
    }
}
