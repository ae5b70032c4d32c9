using System.Text;
using System.Collections.Generic;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Entities
{
	/// <summary>
	/// Sector shop: sells items from its inventory, buys items and resources, and repairs ships.
	/// </summary>
	public class StarPort : NonCombatEntity
	{
		// Starts empty rather than null, since the stock only arrives with an inventory update.
		private List<EquipmentItem> _inventory = new List<EquipmentItem>();

		public override EntityType Type { 
			get { 
				return EntityType.STARPORT;
			}
		}
		
		public override string Title { 
			get { 
				return "StarPort";
			}
		}
		
		public override string SubTitle { 
			get { 
				return "Buy, Sell & Repair";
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
		
		public StarPort(IGameState state, int id)
			: base(state, id)
		{
		}
		
		/// <summary>
		/// Tap and long press both open the shop window.
		/// </summary>
		public override void OnClick()
		{
			State.UI.Show(new ShowEntityDetailEventArgs(State, this));
		}
		
		public override void OnLongPress()
		{
			OnClick();
		}

		/// <summary>
		/// A starport has no fields of its own in an entity update; its stock comes through the
		/// inventory update instead, so nothing is read here.
		/// </summary>
		internal protected override void Set(IByteBuffer input)
		{
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("StarPort");
			if (markup)
				sb.Append("[-]");
		}
	}
}
