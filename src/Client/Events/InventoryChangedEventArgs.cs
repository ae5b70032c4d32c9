/*
 * Event data pairing an entity with its equipment item list; the list reference is stored as
 * given, so the sender and the receiver share one list object.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client.Events
{
    public class InventoryChangedEventArgs : GameEventArgs
    {
        readonly Entity _entity;
        readonly List<EquipmentItem> _items;

        public Entity Entity { get { return _entity; } }
        public List<EquipmentItem> Items { get { return _items; } }

        public InventoryChangedEventArgs(IGameState state, Entity entity, List<EquipmentItem> items)
            : base(state)
        {
            _entity = entity;
            _items = items;
        }
    }
}
