/*
 * Base for lootable cargo. A click or long press asks the game state to loot it, and each subclass
 * decides CanLoot.
 */
#region

using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public abstract class CargoEntity : NonCombatEntity {
		public abstract bool CanLoot(Ship ship);

		protected CargoEntity (IGameState state, int id)
			: base (state, id) {
		}

		public override void OnClick () {
			State.DoLoot (this);
		}

		public override void OnLongPress () {
			OnClick ();
		}
	}
}
