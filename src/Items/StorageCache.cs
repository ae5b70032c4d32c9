using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
	/// <summary>
	/// Same sharing scheme as SpecialCache, keyed by storage class, EP, rarity, durability and
	/// binding flags.
	/// </summary>
	public static class StorageCache
	{
		private static readonly Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>> _cache = new Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>>();

		public static StorageItem Get(IByteBuffer input)
		{
			var rarity = (ItemRarity) input.Get();
			var durability = input.Get();
			var noDrop = input.GetBool();
			// As with specials, bind-on-equip is read only when the item is not no-drop.
			var bindOnEquip = !noDrop && input.GetBool();
			var type = input.Get();
			var ep = input.Get();
			return Get((StorageClass) type, ep, rarity, durability, noDrop, bindOnEquip);
		}

		public static StorageItem Get(StorageClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
		{
			// A single lock covers all nested dictionary reads and inserts.
			lock (_cache)
			{
				Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>> cache1;
				if (!_cache.TryGetValue(type, out cache1))
				{
					cache1 = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>();
					_cache[type] = cache1;
				}
				Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>> cache2;
				if (!cache1.TryGetValue(ep, out cache2))
				{
					cache2 = cache1[ep] = new Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>();
				}
				Dictionary<sbyte, StorageItem[]> cache3;
				if (!cache2.TryGetValue(rarity, out cache3))
				{
					cache3 = cache2[rarity] = new Dictionary<sbyte, StorageItem[]>();
				}
				StorageItem[] cache4;
				if (!cache3.TryGetValue(durability, out cache4))
				{
					cache4 = cache3[durability] = new StorageItem[4];
				}
				// Slot order matches SpecialCache: noDrop+bind 0, noDrop 1, bind 2, neither 3.
				int num = !noDrop ? (bindOnEquip ? 2 : 3) : (!bindOnEquip ? 1 : 0);
				StorageItem specialItem = cache4[num];
				if (specialItem == null)
				{
					specialItem = cache4[num] = new StorageItem(type, ep, rarity, durability, noDrop, bindOnEquip);
				}
				return specialItem;
			}
		}

		public static StorageItem GetUpgrade(EngineeringType type, StorageItem item)
		{
			if (!item.CanUpgrade(type))
				return null;

			switch (type)
			{
				case EngineeringType.REPAIR:
					// Repair adds 10 durability and caps at 100, e.g. 93 becomes 100.
					return Get(item.Class, item.BaseEP, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);
				case EngineeringType.RANK_UP:
					// Rank changes move BaseEP by one; the sbyte cast wraps if unchecked, so
					// CanUpgrade bounds must hold first.
					return Get(item.Class, (sbyte)(item.BaseEP + 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
				case EngineeringType.RANK_DOWN:
					return Get(item.Class, (sbyte)(item.BaseEP - 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
				case EngineeringType.RARITY:
					return Get(item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);
				default:
					return null;
			}
		}
	}
}
