using System;

namespace TheInfiniteBlack.Library.Items
{
    public static class ItemIconHelper
    {
        /// <summary>
        /// An item's IconTag names its icon without the rarity part, e.g. "item_02_03" for
        /// item_02_03_1 to item_02_03_7, so the icon is the member named by the tag plus the
        /// rarity. From item_06_17 on the rarity part has two digits. An unknown tag or a rarity
        /// outside 1 to 7 gives NULL.
        /// </summary>
        public static ItemIcon GetIcon(EquipmentItem item)
        {
            int rarity = (int)item.Rarity;
            if (rarity < 1 || rarity > 7)
                return ItemIcon.NULL;

            string tag = item.IconTag;
            ItemIcon icon;
            if (Enum.TryParse(tag + "_" + rarity, out icon) || Enum.TryParse(tag + "_0" + rarity, out icon))
                return icon;
            return ItemIcon.NULL;
        }
    }
}
