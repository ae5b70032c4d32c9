/*
 * Base for player-owned combat entities; its Set turns owner ids from the stream into player,
 * corporation and alliance objects looked up in the game state.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities
{
	public abstract class PlayerCombatEntity : CombatEntity
	{
		private ClientPlayer _player;
		private ClientCorporation _corporation;
		private ClientAlliance _alliance;
		private Technology _tech;
	
		public ClientPlayer Player { 
			get { 
				return _player;
			}
		}
		
		public ClientCorporation Corporation { 
			get { 
				return _corporation;
			}
		}
		
		public ClientAlliance Alliance { 
			get { 
				return _alliance;
			}
		}

		public Technology Tech { 
			get { 
				return _tech;
			}
		}
		
		internal protected PlayerCombatEntity(IGameState state, int id) 
			: base(state, id)
		{
		}

		internal protected override void Set(IByteBuffer input)
		{
			base.Set(input);
			
			// The player id is an int, while corporation and alliance ids are shorts, read in this
			// order.
			_player = State.Players.Get(input.GetInt());
			_corporation = State.Corporations.Get(input.GetShort());
			_alliance = State.Alliances.Get(input.GetShort());
			// Tech comes only from the corporation, so it is null without one.
			_tech = _corporation == null ? null : _corporation.Tech;
		}
	}
}
