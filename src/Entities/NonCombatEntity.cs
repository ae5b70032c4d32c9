/*
 * Abstract base for entities without combat; it adds nothing to Entity.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities
{
	public abstract class NonCombatEntity : Entity
	{
		protected NonCombatEntity(IGameState state, int id)
			: base(state, id)
		{}
	}
}
