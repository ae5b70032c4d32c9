/*
 * Interns engine items so each distinct class, rarity, durability and flag combination maps to one
 * shared EngineItem. Decoding from a buffer and building upgrades both end in the keyed Get, which
 * walks or fills the nested static dictionaries under a lock on the outer one.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items {
    public static class EngineCache {
        private static readonly Dictionary<EngineClass, Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>>> _cache =
            new Dictionary<EngineClass, Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>>>();

        /// <summary>
        /// Reads fields in the order EquipmentItem.Write and EngineItem.Write emit them after the
        /// type byte, with the class last; the bind flag is present only when no-drop is false.
        /// </summary>
        public static EngineItem Get(IByteBuffer input) {
            ItemRarity rarity = (ItemRarity) input.Get();
            sbyte durability = input.Get();
            bool noDrop = input.GetBool();
            bool bindOnEquip = !noDrop && input.GetBool();

            return Get((EngineClass) input.Get(), rarity, durability, noDrop, bindOnEquip);
        }

        public static EngineItem Get(EngineClass type, ItemRarity rarity, sbyte durability, bool noDrop,
            bool bindOnEquip) {
            lock (_cache) {
                Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>> engineTypeCache;
                if (!_cache.TryGetValue(type, out engineTypeCache)) {
                    engineTypeCache = new Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>>();
                    _cache[type] = engineTypeCache;
                }

                Dictionary<sbyte, EngineItem[]> engineRarityCache;
                if (!engineTypeCache.TryGetValue(rarity, out engineRarityCache)) {
                    engineRarityCache = engineTypeCache[rarity] = new Dictionary<sbyte, EngineItem[]>();
                }

                EngineItem[] engineCache;
                if (!engineRarityCache.TryGetValue(durability, out engineCache)) {
                    engineCache = engineRarityCache[durability] = new EngineItem[4];
                }

                // Slots: noDrop and bind go to 0, noDrop only to 1, bind only to 2, neither to 3.
                int cacheIndex = noDrop ? bindOnEquip ? 0 : 1 : bindOnEquip ? 2 : 3;
                EngineItem engineItem = engineCache[cacheIndex];

                // Created once and reused by later calls with equal fields, which relies on item
                // fields being readonly.
                if (engineItem == null) {
                    engineItem = engineCache[cacheIndex] = new EngineItem(type, rarity, durability, noDrop,
                        bindOnEquip);
                }

                return engineItem;
            }
        }

        /// <summary>
        /// Null when CanUpgrade refuses, and also for allowed types with no case here, such as
        /// DECONSTRUCT.
        /// </summary>
        public static EngineItem GetUpgrade(EngineeringType type, EngineItem item) {
            if (!item.CanUpgrade(type)) {
                return null;
            }

            switch (type) {
                case EngineeringType.REPAIR:
                    // Caps in int arithmetic before narrowing: 95 becomes 100, 40 becomes 50.
                    return Get(item.Class, item.Rarity, (sbyte) (item.Durability + 10 >= 100 ? 100 : item.Durability + 10),
                        item.NoDrop, item.BindOnEquip);

                case EngineeringType.RARITY:
                    // CanUpgrade stops this below ULTIMATE, so the raised rarity never passes
                    // ULTIMATE.
                    return Get(item.Class, item.Rarity + 1, item.Durability, item.NoDrop,
                        item.BindOnEquip);
            }
            return null;
        }
    }
}
