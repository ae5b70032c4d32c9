/*
 * A player's repair drone whose title and hull depend on corporation tech; a click repairs it for
 * self and friends and attacks it otherwise.
 */
using System;
using System.Text;

using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities
{
	public class RepairDrone : PlayerCombatEntity
	{
		public override EntityType Type { 
			get { 
				return EntityType.REPAIR_DRONE;
			}
		}
		
		public override string Title { 
			get { 
				return Tech != null && Tech.AdvancedDrones ? "ADV Repair Drone" : "Repair Drone";
			}
		}
		
		public override string SubTitle { 
			get { 
				StringBuilder sb = new StringBuilder(50);
				sb.Append("<");
				// The subtitle names only the player owner, unlike AppendName, which falls back to
				// alliance or corporation.
				if (Player != null) {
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
				// Advanced drone tech doubles hull from 1000 to 2000.
				return Tech != null && Tech.AdvancedDrones ? 2000 : 1000;
			}
		}

		public RepairDrone(IGameState state, int id)
			: base(state, id)
		{
		}
		
		public override void OnClick()
		{
			RelationType r = Relation;
			// SELF and FRIEND trigger a repair; any other relation triggers an attack.
			if (r == RelationType.SELF || r == RelationType.FRIEND) {
				State.DoRepair(this);
			}
			else {
				State.DoAttack(this);
			}
		}
		
		public override void OnLongPress()
		{
			OnClick();
		}
		
		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (markup)
				sb.Append(Relation.GetMarkup());
			// Owner prefix precedence is player, then alliance, then corporation; with no owner
			// only the drone name is written.
			if (Player != null) {
				Player.AppendName(sb, false); 
				sb.Append("'s ");
			}
			else if (Alliance != null) {
				Alliance.AppendName(sb, false); 
				sb.Append("'s ");
			}
			else if (Corporation != null) {
				Corporation.AppendName(sb, false); 
				sb.Append("'s ");
			}
			sb.Append(Tech != null && Tech.AdvancedDrones ? "ADV Repair Drone" : "Repair Drone");
			if (markup)
				sb.Append("[-]");
		}
	}
}
