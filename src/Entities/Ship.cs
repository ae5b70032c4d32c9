using System;
using System.Text;
using System.Collections.Generic;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Entities
{
	public class Ship : PlayerCombatEntity
	{
		private ShipClass _class;
		private bool _pvpFlag;
		private int _organics;
		private int _gas;
		private int _metals;
		private int _radioactives;
		private int _darkMatter;
		private Dictionary<ItemType, EquipmentItem> _equipped = new Dictionary<ItemType, EquipmentItem>();
		// Starts empty rather than null, since the inventory update may arrive after the ship.
		private List<EquipmentItem> _inventory = new List<EquipmentItem>();

		public override EntityType Type { 
			get { 
				return EntityType.SHIP;
			}
		}
		
		public override string Title { 
			get {
				StringBuilder sb = new StringBuilder(50);
				AppendName(sb, false);
				return sb.ToString();
			}
		}
		
		public override string SubTitle { 
			get { 
				// Class name, then the corporation in angle brackets when the pilot has one.
				StringBuilder sb = new StringBuilder(50);
				sb.Append(_class.Name());
				if (Corporation != null) {
					sb.Append(" <");
					Corporation.AppendName(sb, false);
					sb.Append(">");
				}
				return sb.ToString();
			}
		}
		
		public override int MaxHull { 
			get { 
				int hull = BaseHull;
				foreach (EquipmentItem item in _equipped.Values) {
					hull += item.MaxHullBonus;
				}
				// Hull travels as a short, so the total is capped at Int16.MaxValue like NPC hull.
				return hull < Int16.MaxValue ? hull : Int16.MaxValue;
			}
		}

		/// <summary>
		/// Capacity applies to each resource separately; item penalties cannot take it below 0.
		/// </summary>
		public int ResourceCapacity { 
			get { 
				int capacity = BaseResourceCapacity;
				foreach (EquipmentItem item in _equipped.Values) {
					capacity += item.ResourceCapacity;
				}
				return capacity > 0 ? capacity : 0;
			}
		}

		/// <summary>
		/// Delay between two moves. Items shift it up or down, e.g. a cruiser (4000 ms) with a
		/// -1000 ms armor moves every 3000 ms, but never faster than every 1000 ms.
		/// </summary>
		public int MoveSpeedMS { 
			get { 
				int ms = BaseMoveSpeedMS;
				foreach (EquipmentItem item in _equipped.Values) {
					ms += item.MoveSpeedMSAdjust;
				}
				return ms > 1000 ? ms : 1000;
			}
		}

		public ShipClass Class { 
			get { 
				return _class; 
			}
		}
		
		public bool PvPFlag { 
			get { 
				return _pvpFlag; 
			}
		}

		public int Organics { 
			get { 
				return _organics; 
			}
		}

		public int Gas { 
			get { 
				return _gas; 
			}
		}

		public int Metals { 
			get { 
				return _metals; 
			}
		}

		public int Radioactives { 
			get { 
				return _radioactives; 
			}
		}

		public int DarkMatter { 
			get { 
				return _darkMatter; 
			}
		}

		/// <summary>
		/// Items carried but not equipped; equipped items are reached through GetEquippedItem.
		/// </summary>
		public List<EquipmentItem> Inventory { 
			get { 
				return _inventory; 
			}
			set { 
				_inventory = value;
				OnChanged();
			}
		}

		private int BaseHull {
			get {
				switch (_class) {
					case ShipClass.TempTECH: return 800;
					case ShipClass.Shuttle: return 1000;
					case ShipClass.Corvette: return 1500;
					case ShipClass.Frigate: return 2000;
					case ShipClass.Destroyer: return 2800;
					case ShipClass.Cruiser: return 3600;
					case ShipClass.Interceptor: return 3000;
					case ShipClass.Battleship: return 5000;
					case ShipClass.Carrier: return 6000;
					case ShipClass.Dreadnought: return 7000;
					case ShipClass.Titan: return 8000;
					case ShipClass.Flagship: return 9000;
					case ShipClass.Executioner: return 8500;
					case ShipClass.Devastator: return 10000;
					case ShipClass.WyrdInvader: return 4000;
					case ShipClass.WyrdAssassin: return 3500;
					case ShipClass.WyrdReaper: return 7500;
					case ShipClass.WyrdTerminus: return 9500;
					default: return 0;
				}
			}
		}

		private int BaseResourceCapacity {
			get {
				switch (_class) {
					case ShipClass.TempTECH: return 10;
					case ShipClass.Shuttle: return 10;
					case ShipClass.Corvette: return 15;
					case ShipClass.Frigate: return 20;
					case ShipClass.Destroyer: return 20;
					case ShipClass.Cruiser: return 25;
					case ShipClass.Interceptor: return 15;
					case ShipClass.Battleship: return 30;
					case ShipClass.Carrier: return 50;
					case ShipClass.Dreadnought: return 35;
					case ShipClass.Titan: return 40;
					case ShipClass.Flagship: return 45;
					case ShipClass.Executioner: return 30;
					case ShipClass.Devastator: return 35;
					case ShipClass.WyrdInvader: return 25;
					case ShipClass.WyrdAssassin: return 20;
					case ShipClass.WyrdReaper: return 35;
					case ShipClass.WyrdTerminus: return 50;
					default: return 0;
				}
			}
		}

		private int BaseMoveSpeedMS {
			get {
				switch (_class) {
					case ShipClass.TempTECH: return 3000;
					case ShipClass.Shuttle: return 3000;
					case ShipClass.Corvette: return 3000;
					case ShipClass.Frigate: return 3500;
					case ShipClass.Destroyer: return 3500;
					case ShipClass.Cruiser: return 4000;
					case ShipClass.Interceptor: return 2500;
					case ShipClass.Battleship: return 5000;
					case ShipClass.Carrier: return 6000;
					case ShipClass.Dreadnought: return 5500;
					case ShipClass.Titan: return 6000;
					case ShipClass.Flagship: return 6000;
					case ShipClass.Executioner: return 4500;
					case ShipClass.Devastator: return 5000;
					case ShipClass.WyrdInvader: return 3500;
					case ShipClass.WyrdAssassin: return 2500;
					case ShipClass.WyrdReaper: return 5000;
					case ShipClass.WyrdTerminus: return 6000;
					default: return 4000;
				}
			}
		}

		public Ship(IGameState state, int id)
			: base(state, id)
		{
		}

		public int GetResourceCount(ResourceType type)
		{
			switch (type) {
				case ResourceType.ORGANIC:
					return _organics;
				case ResourceType.GAS:
					return _gas;
				case ResourceType.METAL:
					return _metals;
				case ResourceType.RADIOACTIVE:
					return _radioactives;
				case ResourceType.DARKMATTER:
					return _darkMatter;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Local change only; the server's next ship update overwrites it.
		/// </summary>
		public void SetResourceCount(ResourceType type, int count)
		{
			switch (type) {
				case ResourceType.ORGANIC:
					_organics = count;
					break;
				case ResourceType.GAS:
					_gas = count;
					break;
				case ResourceType.METAL:
					_metals = count;
					break;
				case ResourceType.RADIOACTIVE:
					_radioactives = count;
					break;
				case ResourceType.DARKMATTER:
					_darkMatter = count;
					break;
				default:
					return;
			}
			OnChanged();
		}

		/// <summary>
		/// Each item type has one slot; returns null when that slot is empty.
		/// </summary>
		public EquipmentItem GetEquippedItem(ItemType type)
		{
			EquipmentItem item;
			return _equipped.TryGetValue(type, out item) ? item : null;
		}
		
		public override void OnClick()
		{
			RelationType r = Relation;
			// Own ship opens its details, friends are repaired, enemies are attacked (tapping the
			// current target stops the attack and a follow on it, as for NPCs). Neutral ships
			// cannot be attacked, so they open details too.
			if (r == RelationType.FRIEND) {
				State.DoRepair(this);
			}
			else if (r == RelationType.ENEMY) {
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
			else {
				State.UI.Show(new ShowEntityDetailEventArgs(State, this));
			}
		}
		
		public override void OnLongPress()
		{
			RelationType r = Relation;
			if (r == RelationType.SELF) {
				OnClick();
			}
			else if (r == RelationType.ENEMY) {
				if (State.MyAttackTarget != this) {
					State.DoAttack(this);
				}
				// Same rule as NPCs: an escort of a friend is not dropped to chase an enemy.
				if (State.MyFollowTarget != this) {
					if (State.MyFollowTarget == null || State.MyFollowTarget.Relation != RelationType.FRIEND) {
						State.DoFollow(this);
					}
				}
			}
			else {
				// Friendly and neutral ships are followed; a second long press stops following.
				State.DoFollow(this);
			}
		}

		/// <summary>
		/// After the base fields: class byte, PvP flag, organics, gas, metals, radioactives and
		/// dark matter as shorts, then an equipped-item count byte followed by that many items.
		/// Each item fills the slot of its type; items that decode to null are skipped.
		/// </summary>
		internal protected override void Set(IByteBuffer input)
		{
			base.Set(input);
			
			_class = (ShipClass)input.Get();
			_pvpFlag = input.GetBool();
			_organics = input.GetShort();
			_gas = input.GetShort();
			_metals = input.GetShort();
			_radioactives = input.GetShort();
			_darkMatter = input.GetShort();

			int count = input.Get();
			Dictionary<ItemType, EquipmentItem> equipped = new Dictionary<ItemType, EquipmentItem>();
			for (int i = 0; i < count; ++i) {
				EquipmentItem item = EquipmentItem.Execute(input);
				if (item != null) {
					equipped[item.Type] = item;
				}
			}
			_equipped = equipped;
		}

		public override void AppendName(StringBuilder sb, bool markup)
		{
			if (markup)
				sb.Append(Relation.GetMarkup());
			// A ship goes by its pilot's name; the class name stands in until the player is known.
			if (Player != null) {
				Player.AppendName(sb, false);
			}
			else {
				sb.Append(_class.Name());
			}
			if (markup)
				sb.Append("[-]");
		}
	}
}
