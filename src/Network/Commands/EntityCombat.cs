using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// Combat news about an entity: stunned for some seconds, grappled or freed, and whether our
    /// attack on it landed.
    /// </summary>
    public class EntityCombat : Command
    {
        private readonly int _id;
        private readonly short _stunSeconds;
        private readonly bool _grappled;
        private readonly bool _attackLanded;

        protected internal EntityCombat(IByteBuffer input)
        {
            _id = input.GetInt();
            _stunSeconds = input.GetShort();
            _grappled = input.GetBool();
            _attackLanded = input.GetBool();
        }
        public override void Execute(GameState state)
        {
            var entity = state.Entities.Get<CombatEntity>(_id);
            if (entity == null)
                return;
            if (_stunSeconds > 0)
                entity.SetStunned(_stunSeconds);
            entity.Grappled = _grappled;
            if (_attackLanded)
                state.SetLastAttackTime();
        }
    }
}
