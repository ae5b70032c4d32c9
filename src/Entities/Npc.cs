/*
 * A non-player combatant whose class and level bytes, read in Set after the base fields, drive its
 * title, faction subtitle and hull. A click toggles attacking it, and a long press both attacks
 * and follows it.
 */
using System;
using System.Text;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Entities
{
	public class Npc : CombatEntity
	{
		private NpcClass _class;
		private NpcLevel _level;
		
		public override EntityType Type { 
			get { 
				return EntityType.NPC;
			}
		}
		
		public override string Title { 
			get {
				StringBuilder sb = new StringBuilder(50);
				if (_level != NpcLevel.NORMAL)  {
					sb.Append(_level.Name());
					sb.Append(" ");
				}
				sb.Append(_class.Name());
				return sb.ToString();
			}
		}

		public override string SubTitle { 
			get { 
				string sub;
				switch (_class.Faction()) {
					case NpcFaction.HETEROCLITE:
						sub = "<Heteroclite>";
						break;
					case NpcFaction.PIRATE:
						sub = "<Pirate>";
						break;
					case NpcFaction.WYRD:
						sub = "<Wyrd Empire>";
						break;
					case NpcFaction.RIFT:
						sub = "<The Rift>";
						break;
					default:
						sub = "<Unknown>";
						break;
				}
				return sub;
			}
		}
		
		public NpcFaction Faction {
			get {
				return _class.Faction();
			}
		}
		
		public bool Heteroclite {
			get { 
				return Faction == NpcFaction.HETEROCLITE;
			}
		}
		
		public bool Pirate {
			get { 
				return Faction == NpcFaction.PIRATE;
			}
		}

		public bool Wyrd {
			get { 
				return Faction == NpcFaction.WYRD;
			}
		}

		/// <summary>
		/// Hive, Stronghold and SeedWorld count as immobile, which gives them fixed hull values
		/// whatever their class base.
		/// </summary>
		public bool Immobile {
			get { 
				switch (_class) {
					case NpcClass.Hive:
					case NpcClass.Stronghold:
					case NpcClass.SeedWorld:
						return true;
					default:
						return false;
				}
			}
		}
		public override int MaxHull {
			get {
				// Mobile NPCs scale the class base hull by level (x2 elite, x4 boss, x6 dread);
				// immobile ones take 29000 to 32000 by level.
				int baseHull = _class.HullBase(_level);
				int hull;
				switch (_level) {
					case NpcLevel.ELITE:
						hull = Immobile ? 30000 : baseHull * 2;
						break;
					case NpcLevel.BOSS:
						hull = Immobile ? 31000 : baseHull * 4;
						break;
					case NpcLevel.DREAD:
						hull = Immobile ? 32000 : baseHull * 6;
						break;
					default:
						hull = Immobile ? 29000 : baseHull;
						break;
				}
				
				// The result is capped at Int16.MaxValue (32767): an elite with base 20000 gives
				// 40000, reported as 32767.
				return hull < Int16.MaxValue ? hull : Int16.MaxValue;
			}
		}
		
		public NpcClass Class { 
			get { 
				return _class; 
			}
		}
		
		public NpcLevel Level { 
			get { 
				return _level; 
			}
		}

		public Npc(IGameState state, int id)
			: base(state, id)
		{
		}
		
		public override void OnClick()
		{
			// Clicking the current target acts as a toggle: it drops the attack and, if this NPC
			// is also being followed, the follow too.
			if (State.MyAttackTarget == this) {
				State.DoAttack(null);
				if (State.MyFollowTarget == this) {
					State.DoFollow(null);
				}
			}
			else {
				State.DoAttack(this);
			}
		}
		
		public override void OnLongPress()
		{
			if (State.MyAttackTarget != this) {
				State.DoAttack(this);
			}
			if (State.MyFollowTarget != this) {
				// An existing follow on a friendly entity is kept; otherwise this NPC becomes the
				// follow target.
				if (State.MyFollowTarget == null || State.MyFollowTarget.Relation != RelationType.FRIEND) {
					State.DoFollow(this);
				}
			}
		}
		
		internal protected override void Set(IByteBuffer input)
		{
			base.Set(input);
			
			// Both values are single bytes cast to enums, read after the base fields in stream
			// order.
			_class = (NpcClass)input.Get();
			_level = (NpcLevel)input.Get();
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			// NPC names use the [r] markup rather than relation-based markup.
			if (markup)
				sb.Append("[r]");
			if (_level != NpcLevel.NORMAL)  {
				sb.Append(_level.Name());
				sb.Append(" ");
			}
			sb.Append(_class.Faction().Name());
			sb.Append(" ");
			sb.Append(_class.Name());
			if (markup)
				sb.Append("[-]");
		}
	}
}
