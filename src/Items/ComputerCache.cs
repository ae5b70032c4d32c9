using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
	/// <summary>
	/// Same sharing scheme as SpecialCache, keyed by computer class, required ship, rarity,
	/// durability and binding flags.
	/// </summary>
	public static class ComputerCache
	{
		private static readonly Dictionary<ComputerClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>> _cache = new Dictionary<ComputerClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>>();

		/// <summary>
		/// Reads in the order ComputerItem.Write emits after the type byte: rarity, durability,
		/// noDrop, the bind flag only when not noDrop, class, required ship.
		/// </summary>
		public static ComputerItem Get(IByteBuffer input)
		{
			var rarity = (ItemRarity) input.Get();
			var durability = input.Get();
			var noDrop = input.GetBool();
			var bindOnEquip = !noDrop && input.GetBool();
			var computerClass = input.Get();
			var shipClass = (ShipClass) input.Get();
			return Get((ComputerClass) computerClass, shipClass, rarity, durability, noDrop, bindOnEquip);
		}

		public static ComputerItem Get(ComputerClass type, ShipClass ship, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
		{
			// One lock guards every level of the nested dictionaries.
			lock (_cache)
			{
				Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>> cachedType;
				if (!_cache.TryGetValue(type, out cachedType))
				{
					cachedType = new Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>();
					_cache[type] = cachedType;
				}
				Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>> cachedShip;
				if (!cachedType.TryGetValue(ship, out cachedShip))
				{
					cachedShip = cachedType[ship] = new Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>();
				}
				Dictionary<sbyte, ComputerItem[]> cachedRarity;
				if (!cachedShip.TryGetValue(rarity, out cachedRarity))
				{
					cachedRarity = cachedShip[rarity] = new Dictionary<sbyte, ComputerItem[]>();
				}
				ComputerItem[] cachedDurability;
				if (!cachedRarity.TryGetValue(durability, out cachedDurability))
				{
					cachedDurability = cachedRarity[durability] = new ComputerItem[4];
				}
				// Slot order matches SpecialCache: noDrop+bind 0, noDrop 1, bind 2, neither 3.
				int slot = !noDrop ? (bindOnEquip ? 2 : 3) : (!bindOnEquip ? 1 : 0);
				ComputerItem computerItem = cachedDurability[slot];
				if (computerItem == null)
				{
					computerItem = cachedDurability[slot] = new ComputerItem(type, ship, rarity, durability, noDrop, bindOnEquip);
				}
				return computerItem;
			}
		}

		public static ComputerItem GetUpgrade(EngineeringType type, ComputerItem item)
		{
			if (!item.CanUpgrade(type))
				return null;

			switch (type)
			{
				case EngineeringType.REPAIR:
					// Repair adds 10 durability capped at 100, e.g. 95 becomes 100.
					return Get(item.Class, item.RequiredShip, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);

				case EngineeringType.CLASS_UP:
					// CanUpgrade keeps the required ship within 0 to 14, so one step stays a real
					// ShipClass.
					return Get(item.Class, item.RequiredShip + 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);

				case EngineeringType.CLASS_DOWN:
					return Get(item.Class, item.RequiredShip - 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);

				case EngineeringType.RARITY:
					return Get(item.Class, item.RequiredShip, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);

				default:
					return null;
			}
		}
	}
}
