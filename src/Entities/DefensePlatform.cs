/*
 * Defense platform whose click or long press asks the game state to attack it. Its title reuses
 * the name without markup.
 */
#region

using System.Text;
using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public class DefensePlatform : DefenseEntity
	{
		public override EntityType Type {
			get { return EntityType.DEFENSE_PLATFORM; }
		}
		public override string Title {
			get {
				var sb = new StringBuilder (100);
				AppendName (sb, false);
				return sb.ToString ();
			}
		}
		public override int MaxHull {
			// Grows by 315 per level: level 0 gives 8820, and level 5 gives 10395.
			get { return (28 + Level) * 315; }
		}

		public DefensePlatform (IGameState state, int id)
			: base (state, id) {
		}

		public override void OnClick () {
			State.DoAttack (this);
		}

		public override void OnLongPress () {
			OnClick ();
		}

		public override void AppendName (StringBuilder sb, bool markup) {
			if (markup)
				sb.Append (Relation.GetMarkup ());
			sb.Append (Tech != null && Tech.AdvancedDefense ? "ADV Defense Platform " : "Defense Platform ");
			// Level indexes Util.NUMERALS, so it must stay within that array's bounds.
			sb.Append (Util.NUMERALS [Level]);
			if (markup)
				sb.Append ("[-]");
		}
	}
}
