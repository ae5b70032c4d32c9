/*
 * Capture point entity whose only state is its owning alliance, looked up by a short ID in the
 * game state's alliance list on each update. The subtitle and name show that owner, or an unowned
 * form when the lookup gave null. Clicks do nothing.
 */
#region

using System.Text;
using TheInfiniteBlack.Library.Client;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public class CapturePoint : NonCombatEntity {
		public override EntityType Type { get { return EntityType.CAPTURE_POINT; } }
		public override string Title { get { return "Capture Point"; } }
		public override string SubTitle {
			get {
				if (Alliance == null)
					return "FREE";
				var sb = new StringBuilder (100);
				sb.Append ("<");
				Alliance.AppendName (sb, false);
				sb.Append (">");
				return sb.ToString ();
			}
		}
		public ClientAlliance Alliance { get { return _alliance; } }

		private ClientAlliance _alliance;

		public CapturePoint (IGameState state, int id)
			: base (state, id) {
		}

		public override void OnClick () {
		}

		public override void OnLongPress () {
			OnClick ();
		}

		protected internal override void Set (IByteBuffer input) {
			// If the lookup yields null, the point shows as "FREE" and is named plainly "Capture
			// Point".
			_alliance = State.Alliances.Get (input.GetShort ());
		}

		public override void AppendName (StringBuilder sb, bool markup) {
			if (markup)
				sb.Append (Relation.GetMarkup ());
			if (_alliance != null) {
				_alliance.AppendName (sb, markup);
				sb.Append ("'s Capture Point");
			} else
				sb.Append ("Capture Point");
			if (markup)
				sb.Append ("[-]");
		}
	}
}
