/*
 * Interns ArmorItem objects so that each combination of armor class, base EP, rarity, durability
 * and binding flags maps to one shared instance, which is created the first time it is asked for.
 * Both the byte-buffer reader and GetUpgrade end in the six-argument Get. That method walks a
 * four-level dictionary under a lock and creates any missing level on the way down. GetUpgrade
 * works out the changed attributes of an existing item, then asks the cache for the instance that
 * has them.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items
{
    public static class ArmorCache
    {
        // key: armor class, 
        // key: ep,
        // key: rarity,
        // key: durability,
        // - [4] - noDrop, bindOnEquip
        private static readonly Dictionary<ArmorClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>> _cache = new Dictionary<ArmorClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>>();

        /// <summary>
        /// Fields are read in wire order: rarity, durability, noDrop, bindOnEquip, class, then EP.
        /// This differs from the parameter order of the other Get overload.
        /// </summary>
        public static ArmorItem Get(IByteBuffer input)
        {
            var rarity = (ItemRarity)input.Get();
            sbyte durability = input.Get();
            bool noDrop = input.GetBool();
            // The short-circuit means the bind byte is only read when noDrop is false. When noDrop
            // is true that byte is absent from the stream and bindOnEquip is false. Reading it
            // every time would misalign every later read.
            bool bindOnEquip = !noDrop && input.GetBool();
            sbyte type = input.Get();
            sbyte ep = input.Get();
            return Get((ArmorClass)type, ep, rarity, durability, noDrop, bindOnEquip);
        }
        public static ArmorItem Get(ArmorClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
        {
            // Every lookup and insert happens under one lock on the outer dictionary. Concurrent
            // callers asking for the same key therefore get the same instance.
            lock(_cache)
            {
                Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>> cachedType;
                Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>> cachedEp;
                Dictionary<sbyte, ArmorItem[]> cachedRarity;
                ArmorItem[] cachedDurability;
                ArmorItem item;

                if(!_cache.TryGetValue(type, out cachedType))
                {
                    cachedType = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>();
                    _cache[type] = cachedType;
                }
                if(!cachedType.TryGetValue(ep, out cachedEp))
                {
                    cachedEp = new Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>();
                    cachedType[ep] = cachedEp;
                }
                if(!cachedEp.TryGetValue(rarity, out cachedRarity))
                {
                    cachedRarity = new Dictionary<sbyte, ArmorItem[]>();
                    cachedEp[rarity] = cachedRarity;
                }
                if(!cachedRarity.TryGetValue(durability, out cachedDurability))
                {
                    // The leaf array holds one slot per combination of the two binding flags,
                    // filled lazily.
                    cachedDurability = new ArmorItem[4];
                    cachedRarity[durability] = cachedDurability;
                }
                // Slot mapping: noDrop with bind gives 0, noDrop alone gives 1, bind alone gives
                // 2, neither gives 3. An item read from a buffer with noDrop true always has
                // bindOnEquip false, so it lands in slot 1.
                int slot = (noDrop ? (bindOnEquip ? 0 : 1) : (bindOnEquip ? 2 : 3));
                item = cachedDurability[slot];
                if(item == null)
                {
                    item = new ArmorItem(type, ep, rarity, durability, noDrop, bindOnEquip);
                    cachedDurability[slot] = item;
                }
                return item;
            }
        }
        public static ArmorItem GetUpgrade(EngineeringType type, ArmorItem item)
        {
            // The item's own rules decide whether each operation is allowed before any new
            // attributes are derived.
            if(!item.CanUpgrade(type)) return null;
            switch(type)
            {
                case EngineeringType.REPAIR:
                // Repair adds 10 durability, capped at 100. For example, 95 becomes 100 and 40
                // becomes 50.
                return Get(item.Class, item.BaseEP, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);
                case EngineeringType.RANK_UP:
                // Rank changes move BaseEP by one. The limits come from CanUpgrade: RANK_UP needs
                // BaseEP below 30, and RANK_DOWN needs EPCost above 1.
                return Get(item.Class, (sbyte)(item.BaseEP + 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
                case EngineeringType.RANK_DOWN:
                return Get(item.Class, (sbyte)(item.BaseEP - 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
                case EngineeringType.RARITY:
                // Adding 1 moves to the next ItemRarity value. CanUpgrade only allows this below
                // ULTIMATE.
                return Get(item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);
                // DECONSTRUCT and UNBIND can pass CanUpgrade but yield null from this method.
                default: return null;
            }
        }
    }
}
