/*
 * Reads the player's bank item list; Execute replaces the bank contents with it and notifies the
 * UI.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerBank : Command
    {
        private readonly List<EquipmentItem> _items;

        protected internal UpdatePlayerBank(IByteBuffer input)
        {
            // The count is a single byte. Null results from EquipmentItem.Execute are dropped, so
            // the stored list may be shorter than the count.
            int count = input.Get();
            _items = new List<EquipmentItem>(count);
            for (int i = 0; i < count; i++)
            {
                var item = EquipmentItem.Execute(input);
                if (item != null) _items.Add(item);
            }
        }
        public override void Execute(GameState state)
        {
            state.Bank.Set(_items);
            state.UI.Show(new BankChangedEventArgs(state, _items));
        }
    }
}
