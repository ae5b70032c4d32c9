/*
 * A planet entity whose class byte and progress float are read after the owner fields. Its class
 * drives name and hull, and ID 0 is treated as Earth throughout. A click opens the detail view,
 * and a long press attacks unless the planet belongs to self or a friend.
 */
using System;
using System.Text;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Entities
{
	public class Planet : PlayerCombatEntity
	{
		
		private PlanetClass _class;
		private float _progress;
		
		public override EntityType Type { 
			get { 
				return EntityType.PLANET;
			}
		}
		
		public override string Title { 
			get { 
				// ID 0 is special-cased as Earth; every other planet is named by its class.
				return ID == 0 ? "Earth" : _class.Name();
			}
		}
		
		public override string SubTitle { 
			get { 
				if (ID == 0) {
					return "Human Home World";
				}
				else {
					StringBuilder sb = new StringBuilder(50);
					sb.Append("<");
					if (Alliance != null) {
						Alliance.AppendName(sb, false);
					}
					else if (Corporation != null) {
						Corporation.AppendName(sb, false);
					}
					else if (Player != null) {
						Player.AppendName(sb, false);
					}
					else {
						sb.Append("?Unknown");
					}
					sb.Append(">");
					return sb.ToString();
				}
			}
		}
		
		public bool IsEarth {
			get { 
				return ID == 0;
			}
		}
		
		public override int MaxHull { 
			get { 
				// Hull is EntityEPValue * 480, e.g. a class with enum value 2 gives (38 + 2) * 480
				// = 19200.
				return EntityEPValue * 480;
			}
		}

		public int EntityEPValue { 
			get { 
				// Derived from the class's numeric enum value, so reordering PlanetClass changes
				// hull.
				return 38 + (int)_class;
			}
		}

		public PlanetClass Class { 
			get { 
				return _class; 
			}
		}

		public float Progress { 
			get { 
				return _progress; 
			}
		}
		
		public Planet(IGameState state, int id)
			: base(state, id)
		{
		}
		
		public override void OnClick()
		{
			State.UI.Show(new ShowEntityDetailEventArgs(State, this));
		}
		
		public override void OnLongPress()
		{
			RelationType r = Relation;
			// Own or friendly planets open details instead of being attacked.
			if (r == RelationType.SELF || r == RelationType.FRIEND) {
				OnClick();
			}
			else {
				State.DoAttack(this);
			}
		}

		internal protected override void Set(IByteBuffer input)
		{
			base.Set(input);
			
			_class = (PlanetClass)input.Get();
			_progress = input.GetFloat();
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append(IsEarth ? "Earth" : _class.Name());
			if (markup)
				sb.Append("[-]");
		}
	}
}
