/*
 * Event data holding the bank's equipment items; the list reference is stored as given, so the
 * receiver sees that same list.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class BankChangedEventArgs : GameEventArgs
    {
        readonly List<EquipmentItem> _items;

        public List<EquipmentItem> Items { get { return _items; } }

        public BankChangedEventArgs(IGameState state, List<EquipmentItem> items)
            : base(state)
        {
            _items = items;
        }
    }
}
