/*
 * A network command that reads an entity's item list in its constructor. Its Execute replaces the
 * inventory of a ship, garrison or starport with that list, then shows an inventory-changed event.
 * The same list object is stored on the entity and passed to the event.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdateEntityInventory : Command
    {
        private readonly int _entityId;
        private readonly List<EquipmentItem> _items;

        protected internal UpdateEntityInventory(IByteBuffer input)
        {
            _entityId = input.GetInt();
            // The count is one signed byte. Items that decode to null are skipped, so the list can
            // hold fewer entries than the count.
            int count = input.Get();
            _items = new List<EquipmentItem>(count);
            for (int i = 0; i < count; i++)
            {
                var item = EquipmentItem.Execute(input);
                if(item != null) _items.Add(item);
            }
        }
        public override void Execute(GameState state)
        {
            var entity = state.Entities.Get<Entity>(_entityId);
            // Entity types other than the three listed keep their inventory, but the event is
            // still raised with the decoded list.
            switch (entity.Type)
            {
                case EntityType.SHIP:
                    ((Ship)entity).Inventory = _items;
                break;
                case EntityType.GARRISON:
                    ((Garrison)entity).Inventory = _items;
                break;
                case EntityType.STARPORT:
                    ((StarPort)entity).Inventory = _items;
                break;
            }
            state.UI.Show(new InventoryChangedEventArgs(state, entity, _items));
        }
    }
}
