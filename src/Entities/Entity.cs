#region

using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public abstract class Entity : NamedClientObject
	{
		public int ID { get { return _id; } }
		/// <summary>
		/// Relation is always taken against the player's own ship, so it varies with which ship
		/// that is.
		/// </summary>
		public RelationType Relation { get { return GetRelation (this, State.MyShip); } }
		public abstract EntityType Type { get; }
		public abstract string Title { get; }
		public abstract string SubTitle { get; }

		private readonly int _id;

		protected Entity (IGameState state, int id)
			: base (state) {
			_id = id;
		}

		public abstract void OnClick();

		public abstract void OnLongPress();

		protected internal abstract void Set (IByteBuffer input);

		/// <summary>
		/// Stream order is type byte, int id, then subtype data. An entity whose type differs from
		/// the incoming one is replaced by a newly created one under the same id, so stale
		/// subclasses never read the wrong layout.
		/// </summary>
		public static Entity Execute (IGameState state, IByteBuffer input) {
			var type = (EntityType) input.Get ();
			var id = input.GetInt ();
			var entity = state.Entities.Get<Entity> (id);
			if (entity == null || entity.Type != type) {
				entity = Extensions.Create (type, state, id);
				state.Entities.Add (entity);
			}
			// OnChanged runs after Set so listeners see the fully updated state.
			entity.Set (input);
			entity.OnChanged ();
			return entity;
		}

		/// <summary>
		/// Checks run in a fixed order and the first match wins; reordering changes results, e.g.
		/// the id check makes an entity SELF even against itself as a scan object.
		/// </summary>
		public static RelationType GetRelation (Entity a, Entity b) {
			if (a == null || b == null) return RelationType.NULL;

			if (a._id == b._id)
				return RelationType.SELF; //self

			if (a is NonCombatEntity || b is NonCombatEntity)
				return RelationType.NEUTRAL; //scan objects are neutral relations even to grey ships

			if (a.Type == EntityType.NPC) {
				if (b.Type != EntityType.NPC)
					return RelationType.ENEMY; // grey npc's are friend w/ grey ships but all others are enemies
				return RelationType.FRIEND; // both grey npc's are same color
			} else if (b.Type == EntityType.NPC)
				return RelationType.ENEMY; // grey npc's are friend w/ grey ships but all others are enemies

			var p1 = a as PlayerCombatEntity;
			if (p1 == null) return RelationType.NEUTRAL;
			// An id of zero on either side is treated as friendly before any ownership checks.
			if (p1._id == 0) return RelationType.FRIEND;

			var p2 = b as PlayerCombatEntity;
			if (p2 == null) return RelationType.NEUTRAL;
			if (p2._id == 0) return RelationType.FRIEND;

			// Same player on both sides counts as SELF, not just FRIEND.
			if (p1.Player != null && p1.Player == p2.Player) return RelationType.SELF;
			if (p1.Alliance != null && p1.Alliance == p2.Alliance) return RelationType.FRIEND;
			if (p1.Corporation != null && p1.Corporation == p2.Corporation) return RelationType.FRIEND;

			// Only ship-to-ship pairs can be neutral, when neither has PvP flagged; everything
			// else left, such as ship versus defense, is an enemy.
			var s1 = p1 as Ship;
			if (s1 != null) {
				var s2 = p2 as Ship;
				if (s2 != null) {
					// neither flags, neutrals. all else enemies
					if (!s1.PvPFlag && !s2.PvPFlag) return RelationType.NEUTRAL;
				}
			}
			return RelationType.ENEMY;
		}
	}
}
