/*
 * Interns weapon items so that equal attributes always yield one shared instance. The buffer
 * overload reads the attributes in wire order and passes them to the attribute lookup, which walks
 * nested dictionaries (class, EP, rarity, durability) down to a four-slot array picked by the drop
 * and bind flags. Missing levels and items are created on first request. Upgrades compute new
 * attributes and go through the same lookup, and one lock guards the whole structure.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items
{
    public static class WeaponCache
    {
        private static readonly Dictionary<WeaponClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte,WeaponItem[]>>>> _cache = new Dictionary<WeaponClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte,WeaponItem[]>>>>();

        public static WeaponItem Get(IByteBuffer input)
        {
            var rarity = (ItemRarity)input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // The bind-on-equip flag is read only when the item is droppable, so a no-drop record
            // is one field shorter.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var weaponType = (WeaponClass)input.Get();
            var ep = input.Get();
            return Get(weaponType, ep, rarity, durability, noDrop, bindOnEquip);
        }

        public static WeaponItem Get(WeaponClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
        {
            // Locking the root makes check-then-create atomic, so two threads can't each build a
            // level or an item for the same key.
            lock (_cache)
            {
                Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte,WeaponItem[]>>> epsForType;
                if (!_cache.TryGetValue(type, out epsForType))
                {
                    epsForType = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte,WeaponItem[]>>>();
                    _cache[type] = epsForType;
                }

                Dictionary<ItemRarity, Dictionary<sbyte,WeaponItem[]>> raritiesForEp;
                if (!epsForType.TryGetValue(ep, out raritiesForEp))
                {
                    raritiesForEp = epsForType[ep] = new Dictionary<ItemRarity, Dictionary<sbyte,WeaponItem[]>>();
                }

                Dictionary<sbyte,WeaponItem[]> duraForRarity;
                if (!raritiesForEp.TryGetValue(rarity, out duraForRarity))
                {
                    duraForRarity = raritiesForEp[rarity] = new Dictionary<sbyte, WeaponItem[]>();
                }

                WeaponItem[] itemsForDura;
                if (!duraForRarity.TryGetValue(durability, out itemsForDura))
                {
                    itemsForDura = duraForRarity[durability] = new WeaponItem[4];
                }

                // Maps the two flags to four slots: no-drop with bind gives 0, no-drop alone gives
                // 1, bind alone gives 2, neither gives 3.
                var category = noDrop ? (bindOnEquip ? 0 : 1) : bindOnEquip ? 2 : 3;

                var result = itemsForDura[category];
                if (result == null)
                {
                    result = itemsForDura[category] = new WeaponItem(type, ep, rarity, durability, noDrop, bindOnEquip);
                }

                return result;
            }
        }

        public static WeaponItem GetUpgrade(EngineeringType type, WeaponItem item)
        {
            // Returns null when the item reports it can't take this engineering type.
            if (!item.CanUpgrade(type))
            {
                return null;
            }

            switch (type)
            {
                // Adds 10 durability, capped at 100: 40 becomes 50, and 95 becomes 100.
                case EngineeringType.REPAIR: return Get(item.Class, item.BaseEP, item.Rarity, (sbyte)(item.Durability + 10 >= 100 ? 100 : item.Durability + 10), item.NoDrop, item.BindOnEquip);
                case EngineeringType.RANK_UP: return Get(item.Class, (sbyte)(item.BaseEP + 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
                case EngineeringType.RANK_DOWN: return Get(item.Class, (sbyte)(item.BaseEP - 1), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip);
                case EngineeringType.RARITY: return Get(item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip);
            }
            // Reached by engineering types that have no case here.
            return null;
        }
    }
}
