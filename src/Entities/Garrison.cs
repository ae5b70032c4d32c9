/*
 * A garrison entity whose state is read from the stream by Set. Its name and hull come from Level
 * and corporation tech. A click opens a detail view, and a long press opens details or starts an
 * attack depending on relation.
 */
using System;
using System.Text;
using System.Collections.Generic;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Entities
{
	public class Garrison : DefenseEntity
	{
		
		private List<EquipmentItem> _inventory;
		private float _progress;
		
		public override EntityType Type { 
			get { 
				return EntityType.GARRISON; 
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
				// Hull grows by 310 per level on top of a base of 36 levels, e.g. Level 4 gives
				// (36 + 4) * 310 = 12400.
				return (36 + Level) * 310;
			}
		}

		public float Progress { 
			get { 
				return _progress; 
			}
		}

		public List<EquipmentItem> Inventory { 
			get { 
				return _inventory; 
			}
			set { 
				_inventory = value;
				OnChanged();
			}
		}
		
		public Garrison(IGameState state, int id)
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
			
			// These fields must be read after base.Set and in this order, matching the stream
			// layout.
			Level = input.Get();
			_progress = input.GetFloat();

			// Inventory
			int count = input.Get();
			List<EquipmentItem> inventory = new List<EquipmentItem>(count);
			for (int i = 0; i < count; ++i) {
				// Items the decoder returns as null are dropped, so the list can hold fewer than
				// count entries.
				EquipmentItem item = EquipmentItem.Execute(input);
				if (item != null) {
					inventory.Add(item);
				}
			}
			// Assigned to the field directly, so unlike the Inventory setter no OnChanged is
			// raised here.
			_inventory = inventory;
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append(Tech != null && Tech.AdvancedDefense ? "ADV Garrison " : "Garrison ");
			sb.Append(Util.NUMERALS[Level]);
			if (markup)
				sb.Append("[-]");
		}
	}
}
