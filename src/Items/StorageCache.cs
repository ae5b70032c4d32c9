/*
 * Shares StorageItem instances in the same way as SpecialCache, keyed by storage class, base EP
 * value, rarity, durability and the drop/bind flags. Get(IByteBuffer) reads rarity, durability,
 * flags, class and EP in that order and forwards them to the keyed Get. The keyed Get builds any
 * missing dictionary level and item under a lock. GetUpgrade first asks the item's CanUpgrade,
 * then requests the neighbouring combination.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
	public static class StorageCache
	{
		private static readonly Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>> _cache = new Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>>();

		public static StorageItem Get(IByteBuffer input)
		{
			var rarity = (ItemRarity) input.Get();
			var durability = input.Get();
			var noDrop = input.GetBool();
			// As with specials, the bind flag byte is present only for droppable items, and
			// bindOnEquip is false otherwise.
			var bindOnEquip = !noDrop && input.GetBool();
			var type = input.Get();
			var ep = input.Get();
			return Get((StorageClass) type, ep, rarity, durability, noDrop, bindOnEquip);
		}

		public static StorageItem Get(StorageClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
		{
			lock (_cache)
			{
				Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>> cachedType;
				if (!_cache.TryGetValue(type, out cachedType))
				{
					cachedType = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>();
					_cache[type] = cachedType;
				}
				Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>> cachedEp;
				// EP sits at the level where specials keep the ship class, so a rank change moves
				// to a sibling entry at this level.
				if (!cachedType.TryGetValue(ep, out cachedEp))
				{
					cachedEp = cachedType[ep] = new Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>();
				}
				Dictionary<sbyte, StorageItem[]> cachedRarity;
				if (!cachedEp.TryGetValue(rarity, out cachedRarity))
				{
					cachedRarity = cachedEp[rarity] = new Dictionary<sbyte, StorageItem[]>();
				}
				StorageItem[] cachedDurability;
				if (!cachedRarity.TryGetValue(durability, out cachedDurability))
				{
					cachedDurability = cachedRarity[durability] = new StorageItem[4];
				}
				// Uses the same flag-to-slot mapping as SpecialCache: 2 for tradable
				// bind-on-equip, 3 for tradable, 1 for no-drop, and 0 for no-drop with
				// bind-on-equip.
				int slot = !noDrop ? (bindOnEquip ? 2 : 3) : (!bindOnEquip ? 1 : 0);
				StorageItem storageItem = cachedDurability[slot];
				if (storageItem == null)
				{
					storageItem = cachedDurability[slot] = new StorageItem(type, ep, rarity, durability, noDrop, bindOnEquip);
				}
				return storageItem;
			}
		}

		public static StorageItem GetUpgrade(EngineeringType type, StorageItem item)
		{
			if (!item.CanUpgrade(type))
				return null;

			switch (type)
			{
				case EngineeringType.REPAIR:
					// Repair adds 10 durability clamped at 100, so 93 becomes 100 and 50 becomes
					// 60.
					return Get(item.Class, item.BaseEP, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);
				case EngineeringType.RANK_UP:
					// Rank changes step BaseEP by one. Any bounds on them come from
					// StorageItem.CanUpgrade, which is checked above.
					return Get(item.Class, (sbyte)(item.BaseEP + 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
				case EngineeringType.RANK_DOWN:
					return Get(item.Class, (sbyte)(item.BaseEP - 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
				case EngineeringType.RARITY:
					return Get(item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);
				// Engineering types with no mapping here, such as the class steps, yield null.
				default:
					return null;
			}
		}
	}
}
