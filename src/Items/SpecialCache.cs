/*
 * Hands out shared SpecialItem instances, one per combination of special class, required ship
 * class, rarity, durability and drop/bind flags, so equal items are the same object.
 * Get(IByteBuffer) reads those fields off the buffer and forwards them to the keyed Get. The keyed
 * Get walks the nested dictionaries under a lock, builds any missing level and creates the item on
 * first request. GetUpgrade first asks the item's own CanUpgrade, then requests the neighbouring
 * combination from Get.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
	public static class SpecialCache
	{
		/// <summary>
		/// Four dictionary levels (class, ship, rarity, durability) end in a four-slot array
		/// indexed by the drop/bind flags. Nothing here removes entries, so the cache grows with
		/// each distinct combination requested.
		/// </summary>
		private static readonly Dictionary<SpecialClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>> _cache = new Dictionary<SpecialClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>>();

		public static SpecialItem Get(IByteBuffer input)
		{
			var rarity = (ItemRarity) input.Get();
			var durability = input.Get();
			var noDrop = input.GetBool();
			// The bind-on-equip byte is read only when noDrop is false. Because && short-circuits,
			// a no-drop item carries one fewer flag byte and gets bindOnEquip false.
			var bindOnEquip = !noDrop && input.GetBool();
			var specialClass = input.Get();
			var shipClass = (ShipClass) input.Get();
			return Get((SpecialClass) specialClass, shipClass, rarity, durability, noDrop, bindOnEquip);
		}

		public static SpecialItem Get(SpecialClass type, ShipClass ship, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
		{
			// The lock makes lookup and creation one step, so concurrent callers asking for the
			// same combination receive the same instance.
			lock (_cache)
			{
				Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>> cachedType;
				if (!_cache.TryGetValue(type, out cachedType))
				{
					cachedType = new Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>();
					_cache[type] = cachedType;
				}
				Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>> cachedShip;
				if (!cachedType.TryGetValue(ship, out cachedShip))
				{
					cachedShip = cachedType[ship] = new Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>();
				}
				Dictionary<sbyte, SpecialItem[]> cachedRarity;
				if (!cachedShip.TryGetValue(rarity, out cachedRarity))
				{
					cachedRarity = cachedShip[rarity] = new Dictionary<sbyte, SpecialItem[]>();
				}
				SpecialItem[] cachedDurability;
				if (!cachedRarity.TryGetValue(durability, out cachedDurability))
				{
					cachedDurability = cachedRarity[durability] = new SpecialItem[4];
				}
				// Slots are 2 for tradable bind-on-equip, 3 for tradable plain, 1 for no-drop, and
				// 0 for no-drop with bind-on-equip. Only this overload can receive that last pair,
				// because the buffer reader forces bindOnEquip to false when noDrop is set.
				int slot = !noDrop ? (bindOnEquip ? 2 : 3) : (!bindOnEquip ? 1 : 0);
				SpecialItem specialItem = cachedDurability[slot];
				if (specialItem == null)
				{
					specialItem = cachedDurability[slot] = new SpecialItem(type, ship, rarity, durability, noDrop, bindOnEquip);
				}
				return specialItem;
			}
		}

		public static SpecialItem GetUpgrade(EngineeringType type, SpecialItem item)
		{
			if (!item.CanUpgrade(type))
				return null;

			switch (type)
			{
				case EngineeringType.REPAIR:
					// Repair adds 10 durability capped at 100, so 95 gives 100 and 40 gives 50.
					// The cap keeps the sum within sbyte range before the cast.
					return Get(item.Class, item.RequiredShip, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);

				case EngineeringType.CLASS_UP:
					// Class steps move to the adjacent ShipClass value. CanUpgrade has already
					// bounded them by ShipClass.All and ShipClass.TempTECH.
					return Get(item.Class, item.RequiredShip + 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);

				case EngineeringType.CLASS_DOWN:
					return Get(item.Class, item.RequiredShip - 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);

				case EngineeringType.RARITY:
					return Get(item.Class, item.RequiredShip, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);

				// DECONSTRUCT and UNBIND pass CanUpgrade but land here, so this method yields null
				// for them.
				default:
					return null;
			}
		}
	}
}
