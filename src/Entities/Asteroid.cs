/*
 * Asteroid entity on the client. Each update reads one byte as its class, and the title, subtitle
 * and name text all come from that class's Name and Size. A click or long press asks the game
 * state to harvest it.
 */
#region

using System.Text;
using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public class Asteroid : NonCombatEntity {
		public override EntityType Type {
			get { return EntityType.ASTEROID; }
		}
		public override string Title {
			get { return _class.Name (); }
		}
		public override string SubTitle {
			get { return _class.Size (); }
		}
		public AsteroidClass Class { get { return _class; } }

		private AsteroidClass _class;

		public Asteroid (IGameState state, int id)
			: base (state, id) {
		}

		public override void OnClick () {
			State.DoHarvest (this);
		}

		public override void OnLongPress () {
			OnClick ();
		}

		/// <summary>
		/// Reads a single byte. Until Set runs, _class holds the enum's default value.
		/// </summary>
		protected internal override void Set (IByteBuffer input) {
			_class = (AsteroidClass) input.Get ();
		}

		public override void AppendName (StringBuilder sb, bool markup) {
			if (markup)
				sb.Append (Relation.GetMarkup ());
			sb.Append (_class.Size ());
			sb.Append (" ");
			sb.Append (_class.Name ());
			if (markup)
				sb.Append ("[-]");
		}
	}
}
