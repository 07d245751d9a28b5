/*
 * Reads and writes the full item list as JSON in a local-storage file named items, blocking on the
 * PCLStorage async calls. A lock object serializes file access within one instance, and failures
 * are reported to AnalyticsService instead of thrown, so callers get an empty list or a save that
 * is skipped without notice.
 */
using Newtonsoft.Json;
using PCLStorage;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace TimeTracker.Shared
{
    public class ItemPersistenceService
    {
        object LockFile = new object();

        public Collection<Item> LoadItems()
        {
            try
            {
                var existResult = FileSystem.Current.LocalStorage.CheckExistsAsync("items").Result;
                if (existResult == ExistenceCheckResult.NotFound)
                {
                    // No file yet, as on first run, means no items.
                    return new Collection<Item>();
                }
                lock (LockFile)
                {
                    var file = FileSystem.Current.LocalStorage.GetFileAsync("items").Result;
                    // A null file falls through to the empty collection at the end.
                    if (file != null)
                    {
                        var items = file.ReadAllTextAsync().Result;
                        return JsonConvert.DeserializeObject<Collection<Item>>(items);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read or parse error lands here; the file is then moved aside and the caller
                // starts with no items.
                IoCService.AnalyticsService.TrackException("ItemPersistenceService_LoadItems: " + ex.ToString());
                try
                {
                    lock (LockFile)
                    {
                        // Keep the unreadable file aside so the next save does not replace it.
                        var file = FileSystem.Current.LocalStorage.GetFileAsync("items").Result;
                        file.RenameAsync("items.bak", NameCollisionOption.GenerateUniqueName).Wait();
                    }
                }
                catch (Exception renameEx)
                {
                    IoCService.AnalyticsService.TrackException("ItemPersistenceService_LoadItems: " + renameEx.ToString());
                }
            }
            return new Collection<Item>();
        }

        public void SaveItems(Collection<Item> items)
        {
            try
            {
                // Serializes a copy of the list outside the lock; Item.ItemManager is
                // JSON-ignored, so no back-reference is written.
                var jsonSerialized = JsonConvert.SerializeObject(new Collection<Item>(items.ToArray()));
                lock (LockFile)
                {
                    // ReplaceExisting rewrites the whole file on every save.
                    var file = FileSystem.Current.LocalStorage.CreateFileAsync("items", CreationCollisionOption.ReplaceExisting).Result;
                    file.WriteAllTextAsync(jsonSerialized).Wait();
                }
            }
            catch (Exception ex)
            {
                IoCService.AnalyticsService.TrackException("ItemPersistenceService_SaveItems: " + ex.ToString());
            }
        }
    }
}
