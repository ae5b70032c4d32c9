/*
 * Base for entities that can fight. It tracks hull, a grappled flag, and a stun deadline checked
 * against the game state's world clock.
 */
#region

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public abstract class CombatEntity : Entity
	{
		public int Hull {
			get { return _hull; }
			set {
				// Writing an unchanged value does nothing. A real change notifies listeners and
				// sends the UI an event carrying the old and new hull.
				if (_hull == value) return;

				var oldHull = _hull;
				_hull = value;
				OnChanged ();

				State.UI.Show (new EntityHullChangedEventArgs (State, this, oldHull, _hull));
			}
		}
		public abstract int MaxHull { get; }
		public bool Grappled { get; set; }
		public bool Stunned { get { return _stunEndTime > State.WorldTimeMS; } }

		private int _hull;
		private long _stunEndTime;

		protected internal CombatEntity (IGameState state, int id)
			: base (state, id) {
		}

		protected internal override void Set (IByteBuffer input) {
			Hull = input.GetShort ();
		}

		protected internal void SetStunned (int seconds) {
			// The deadline is the current time plus the given seconds, so 3 seconds at 10000 ms
			// ends at 13000 ms, and Stunned turns false on its own.
			_stunEndTime = State.WorldTimeMS + seconds * 1000L;
		}
	}
}
