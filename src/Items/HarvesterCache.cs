/*
 * Interns harvester items, so each mix of class, rarity, durability and the two binding flags maps
 * to one shared HarvesterItem that is built on first request. Items are read from a byte buffer or
 * built from fields. Upgrades go back through the same lookup, so upgraded items are shared too.
 * One lock on the outer dictionary guards every lookup and insertion.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items {
    public static class HarvesterCache {
        /// <summary>
        /// Nested by class, then rarity, then durability. Each leaf array has four slots, chosen by
        /// the pair of flags.
        /// </summary>
        private static readonly Dictionary<HarvesterClass, Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>> _cache =
            new Dictionary<HarvesterClass, Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>>();

        public static HarvesterItem Get(IByteBuffer input) {
            ItemRarity rarity = (ItemRarity)input.Get();
            sbyte durability = input.Get();
            bool noDrop = input.GetBool();
            // The bind-on-equip flag is read from the stream only when no-drop is false. Otherwise
            // it is taken as false and no byte is read.
            bool bindOnEquip = !noDrop && input.GetBool();
            return Get((HarvesterClass)input.Get(), rarity, durability, noDrop, bindOnEquip);
        }

        public static HarvesterItem Get(HarvesterClass type, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip) {
            lock (_cache) {
                Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>> typeCache;
                if (!_cache.TryGetValue(type, out typeCache)) {
                    typeCache = new Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>();
                    _cache[type] = typeCache;
                }
                Dictionary<sbyte, HarvesterItem[]> rarityCache;
                if (!typeCache.TryGetValue(rarity, out rarityCache)) {
                    rarityCache = typeCache[rarity] = new Dictionary<sbyte, HarvesterItem[]>();
                }
                HarvesterItem[] durabilityCache;
                if (!rarityCache.TryGetValue(durability, out durabilityCache)) {
                    durabilityCache = rarityCache[durability] = new HarvesterItem[4];
                }
                // Example: noDrop true with bindOnEquip false gives slot 1, and noDrop false with
                // bindOnEquip true gives slot 2.
                int index = noDrop ? (bindOnEquip ? 0 : 1) : (bindOnEquip ? 2 : 3);

                HarvesterItem item = durabilityCache[index];
                if (item == null) {
                    item = durabilityCache[index] = new HarvesterItem(type, rarity, durability, noDrop, bindOnEquip);
                }
                return item;
            }
        }

        /// <summary>
        /// Returns null when the item reports it cannot take this upgrade, or for any engineering
        /// type other than repair and rarity.
        /// </summary>
        public static HarvesterItem GetUpgrade(EngineeringType type, HarvesterItem item) {
            if (!item.CanUpgrade(type)) {
                return null;
            }
            switch (type) {
                case EngineeringType.REPAIR:
                    // Repair adds 10 durability up to a cap of 100, so 95 becomes 100 and 40
                    // becomes 50.
                    return Get(item.Class, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);
                case EngineeringType.RARITY:
                    return Get(item.Class, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);
                default:
                    return null;
            }
        }
    }
}
