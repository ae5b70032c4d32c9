/*
 * Cargo holding a count of one resource type, read as a byte then a short on each update.
 */
#region

using System.Text;
using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public class CargoResource : CargoEntity {
		public override EntityType Type {
			get { return EntityType.CARGO_RESOURCE; }
		}
		public override string Title {
			// For example, 5 of a resource shows here as "5 <name>", while AppendName gives
			// "<name> x5".
			get { return _count + " " + _resource.Name (); }
		}
		public override string SubTitle { get { return string.Empty; } }
		public ResourceType Resource { get { return _resource; } }
		public int Count { get { return _count; } }

		private ResourceType _resource;
		private int _count;

		public CargoResource (IGameState state, int id)
			: base (state, id) {
		}

		protected internal override void Set (IByteBuffer input) {
			_resource = (ResourceType) input.Get ();
			_count = input.GetShort ();
		}

		public override void AppendName (StringBuilder sb, bool markup) {
			if (markup)
				sb.Append (Relation.GetMarkup ());
			sb.Append (_resource.Name ());
			sb.Append (" x");
			sb.Append (_count);
			if (markup)
				sb.Append ("[-]");
		}

		public override bool CanLoot (Ship ship) {
			// Empty or NULL-typed cargo can't be looted. Otherwise it can be looted while the ship
			// holds less of this resource than its ResourceCapacity: 9 held with capacity 10 is
			// lootable, but 10 is not.
			if (_count <= 0 || _resource == ResourceType.NULL)
				return false;
			return ship.GetResourceCount (_resource) < ship.ResourceCapacity;
		}
	}
}
