/*
 * Base for player-owned defenses. It adds a level whose changes notify listeners, and a subtitle
 * naming the owner in angle brackets.
 */
#region

using System.Text;
using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public abstract class DefenseEntity : PlayerCombatEntity {
		public override string SubTitle {
			get {
				var sb = new StringBuilder (50);
				sb.Append ("<");
				// Owner precedence is corporation, then alliance, then player, giving "<?Unknown>"
				// when none is set.
				if (Corporation != null)
					Corporation.AppendName (sb, false);
				else if (Alliance != null)
					Alliance.AppendName (sb, false);
				else if (Player == null)
					sb.Append ("?Unknown");
				else
					Player.AppendName (sb, false);
				sb.Append (">");
				return sb.ToString ();
			}
		}
		public int Level {
			get { return _level; }
			set {
				if (_level == value) return;
				_level = value;
				OnChanged ();
			}
		}

		private int _level;

		protected DefenseEntity (IGameState state, int id)
			: base (state, id) {
		}
	}
}
