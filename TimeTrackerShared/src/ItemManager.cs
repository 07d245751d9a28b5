/*
 * Owns the in-memory item list loaded from ItemPersistenceService and writes the whole list back
 * after each add, remove or change. Items call back into ItemChanged through their ItemManager
 * reference, which saves and then raises ItemsChanged for listeners.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TimeTracker.Shared
{
    public class ItemManager
    {
        ItemPersistenceService itemPersistenceService;

        Collection<Item> items;
        public ItemManager(ItemPersistenceService itemPersistenceService)
        {
            this.itemPersistenceService = itemPersistenceService;
            items = this.itemPersistenceService.LoadItems();
            foreach (var item in items)
            {
                // The back-reference is not serialized, so it is restored here so that items can
                // save themselves.
                item.ItemManager = this;
            }
        }

        public Collection<Item> RetrieveItems()
        {
            // Returns the live collection, not a copy, so changes made through it are not written
            // until the next save.
            return items;
        }

        public void AddItem(string name)
        {
            // No duplicate-name check here; ItemExist provides that test.
            items.Add(new Item() { Name = name, Id = Guid.NewGuid().ToString(), ItemManager = this });
            itemPersistenceService.SaveItems(items);
        }

        public bool ItemExist(string name)
        {
            return items.FirstOrDefault(i => i.Name == name) != null;
        }

        public Item GetItem(string id)
        {
            return items.FirstOrDefault(i => i.Id == id);
        }

        public Item GetItem(int position)
        {
            // Out-of-range positions throw from the collection indexer.
            return items[position];
        }

        public event EventHandler ItemsChanged;

        public void ItemChanged()
        {
            itemPersistenceService.SaveItems(items);
            if (ItemsChanged != null)
            {
                ItemsChanged(this, new EventArgs());
            }
        }

        public void SaveItems()
        {
            itemPersistenceService.SaveItems(items);
        }

        public void RemoveItem(Item item)
        {
            items.Remove(item);
            itemPersistenceService.SaveItems(items);
        }

        internal void AddItem(Item item, int position)
        {
            if (item.Active)
            {
                // Stopping first closes the open session and saves before the item rejoins the
                // list.
                item.Stop();
            }
            items.Insert(position, item);
            itemPersistenceService.SaveItems(items);
        }
    }
}
