/*
 * A mines entity with a fixed name and a hull of 100; clicks do nothing, and its subtitle names
 * the owner in angle brackets.
 */
using System;
using System.Text;

using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities
{
	public class Mines : PlayerCombatEntity
	{
		public override EntityType Type { 
			get { 
				return EntityType.MINES; 
			}
		}
		
		public override string Title { 
			get { 
				return "Mines";
			}
		}
		
		public override string SubTitle { 
			get { 
				StringBuilder sb = new StringBuilder(50);
				sb.Append("<");
				// The owner is chosen by precedence: alliance, then corporation, then player, with
				// ?Unknown when none is set.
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
		
		public override int MaxHull { 
			get { 
				return 100;
			}
		}
		
		public Mines(IGameState state, int id)
			: base(state, id)
		{
		}
		
		/// <summary>
		/// Mines offer no click action, and OnLongPress forwards here, so neither gesture does
		/// anything.
		/// </summary>
		public override void OnClick()
		{
		}
		
		public override void OnLongPress()
		{
			OnClick();
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("Mines");
			if (markup)
				sb.Append("[-]");
		}
	}
}
