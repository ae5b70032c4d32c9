/*
 * Cargo holding money. Each update reads two ints, credits then BlackDollars, and CanLoot is true
 * if either one is positive.
 */
#region

using System.Text;
using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public class CargoMoney : CargoEntity {
		public override EntityType Type {
			get { return EntityType.CARGO_MONEY; }
		}
		public override string Title {
			get { return ""; }
		}
		public override string SubTitle {
			// Only one amount is shown: credits if positive, otherwise BlackDollars. For example,
			// 1234 credits gives "$1,234 Credits", and 0 credits with 50 BlackDollars gives "50
			// BlackDollars".
			get { return _credits > 0 ? _credits.ToString ("$#,0") + " Credits" : _blackDollars.ToString ("#,0") + " BlackDollars"; }
		}
		public int Credits { get { return _credits; } }
		public int BlackDollars { get { return _blackDollars; } }

		private int _credits;
		private int _blackDollars;

		public CargoMoney (IGameState state, int id)
			: base (state, id) {
		}

		/// <summary>
		/// The read order must match the buffer layout, with credits first.
		/// </summary>
		protected internal override void Set (IByteBuffer input) {
			_credits = input.GetInt ();
			_blackDollars = input.GetInt ();
		}

		public override void AppendName (StringBuilder sb, bool markup) {
			if (markup) sb.Append (Relation.GetMarkup ());
			sb.Append ("Cargo");
			if (markup)	sb.Append ("[-]");
		}

		public override bool CanLoot (Ship ship) {
			return _credits > 0 || _blackDollars > 0;
		}
	}
}
