/*
 * Cargo holding one equipment item, rebuilt from the buffer by EquipmentItem.Execute on each
 * update. Its title, subtitle and name all come from that item.
 */
#region

using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Items;

#endregion

namespace TheInfiniteBlack.Library.Entities
{
	public class CargoItem : CargoEntity {
		public override EntityType Type {
			get { return EntityType.CARGO_ITEM; }
		}
		public override string Title {
			get {
				var sb = new StringBuilder (200);
				_item.AppendName (sb);
				return sb.ToString ();
			}
		}
		/// <summary>
		/// Rarity name plus durability. For example, a durability of 75 gives "&lt;rarity&gt;
		/// (75%)".
		/// </summary>
		public override string SubTitle { get { return _item.Rarity.Name () + " (" + _item.Durability + "%)"; } }

		private EquipmentItem _item;

		public CargoItem (IGameState state, int id)
			: base (state, id) {
		}

		protected internal override void Set (IByteBuffer input) {
			_item = EquipmentItem.Execute (input);
		}

		public override void AppendName (StringBuilder sb, bool markup) {
			_item.AppendLongName (sb, markup, false);
		}

		/// <summary>
		/// Lootable whenever an item was read. The ship argument is not checked.
		/// </summary>
		public override bool CanLoot (Ship ship) {
			return _item != null;
		}
	}
}
