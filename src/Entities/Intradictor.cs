/*
 * An intradictor defense entity whose name and hull derive from Level and corporation tech; both
 * click and long press start an attack on it.
 */
using System;
using System.Text;

using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities
{
	public class Intradictor : DefenseEntity
	{
		public override EntityType Type { 
			get { 
				return EntityType.INTRADICTOR; 
			}
		}
		
		public override string Title { 
			get {
				StringBuilder sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}
		
		public override int MaxHull { 
			get { 
				// Hull is (24 + Level) * 160, so Level 1 gives 4000.
				return (24 + Level) * 160;
			}
		}
		
		public Intradictor(IGameState state, int id)
			: base(state, id)
		{
		}
		
		public override void OnClick()
		{
			State.DoAttack(this);
		}
		
		public override void OnLongPress()
		{
			OnClick();
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (markup)
				sb.Append(Relation.GetMarkup());
			// Advanced defense tech adds the ADV prefix, and the level numeral follows.
			sb.Append(Tech != null && Tech.AdvancedDefense ? "ADV Intradictor " : "Intradictor ");
			sb.Append(Util.NUMERALS[Level]);
			if (markup)
				sb.Append("[-]");
		}
	}
}
