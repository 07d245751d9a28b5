/*
 * A tracked item with its time sessions and the start, stop, pause, manual-add and delete actions
 * on it. Start, AddTime and, for an active item, Stop and Pause change Sessions and then call
 * Save, which splits sessions crossing midnight, sorts them newest first and asks the owning
 * ItemManager to persist all items and raise ItemsChanged. Notifications go through
 * IoCService.NotificationManager and caught exceptions through IoCService.AnalyticsService, so
 * both must be assigned before these actions run.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TimeTracker.Shared
{
    public class Item
    {
        public Item()
        {
            Sessions = new Collection<Session>();
        }

        public void Save()
        {
            // Iterates a snapshot because splits add to Sessions; the added halves are not
            // rechecked in this pass. Example: 22:00 to 02:00 next day becomes 22:00 to 23:59:59
            // plus 00:00 to 02:00.
            foreach (var session in Sessions.ToArray())
            {
                if (session.End.HasValue && session.Start.Date != session.End.Value.Date)
                {
                    var oldSession = new Session();
                    oldSession.Start = new DateTime(session.End.Value.Year, session.End.Value.Month, session.End.Value.Day, 0, 0, 0);
                    oldSession.End = session.End;
                    Sessions.Add(oldSession);
                    session.End = new DateTime(session.End.Value.Year, session.End.Value.Month, session.End.Value.Day, 0, 0, 0).AddSeconds(-1);
                }
            }

            // sort sessions by date so most recent is at the top for displaying
            Sessions = new Collection<Session>(Sessions.OrderByDescending(s => s.Start).ToList());
            // ItemManager is null for an item not yet attached, such as one just deserialized
            // before ItemManager sets it; then nothing is saved.
            if (ItemManager != null)
            {
                ItemManager.ItemChanged();
            }
        }

        public string Name { get; set; }
        public string Id { get; set; }
        public bool Active { get; set; }

        public Collection<Session> Sessions { get; set; }

        /// <summary>
        /// Back-reference excluded from JSON; ItemManager restores it after loading.
        /// </summary>
        [JsonIgnore]
        public ItemManager ItemManager { get; set; }

        public void Start()
        {
            try
            {
                // Cleaning unfinished sessions
                foreach (var session in Sessions.ToArray())
                {
                    // A leftover open session is dropped rather than closed, so its time is not
                    // kept, and the session added below becomes the only open one.
                    if (!session.End.HasValue)
                    {
                        Sessions.Remove(session);
                    }
                }
            }
            catch (Exception ex)
            {
                IoCService.AnalyticsService.TrackException("Item.Start.CleanUnfinishedSession" + ex.ToString());
            }

            try
            {
                // If Id empty it means the Item is new else it update the old item
                if (string.IsNullOrEmpty(Id))
                {
                    Id = Guid.NewGuid().ToString();
                }
                Active = true;
                var session = new Session() { Start = DateTime.Now };
                Sessions.Add(session);
                Save();
                IoCService.NotificationManager.ShowNotification(this);
            }
            catch (Exception ex)
            {
                IoCService.AnalyticsService.TrackException("Item.Start.AddNewSessionAndSave" + ex.ToString());
            }
        }

        public void Stop()
        {
            IoCService.NotificationManager.HideNotification(this);
            StopItem();
        }

        public void AddTime(DateTime start, DateTime end)
        {
            var session = new Session() { Start = start, End = end };
            Sessions.Add(session);
            Save();
        }

        public void Delete()
        {
            ItemManager.RemoveItem(this);
            IoCService.NotificationManager.HideNotification(this);
        }

        public void UndoDelete(int position)
        {
            // ItemManager.AddItem stops the item if it is still active before reinserting it at
            // position.
            ItemManager.AddItem(this, position);
            if (Active)
            {
                IoCService.NotificationManager.ShowNotification(this);
            }
        }

        public void Pause()
        {
            IoCService.NotificationManager.ShowPauseItemNotification(this);
            StopItem();
        }

        private void StopItem()
        {
            // Inactive items are left untouched, so a second Stop or Pause saves nothing.
            if (Active)
            {
                Active = false;
                // Closes the first open session; Save keeps Sessions newest first, so that is the
                // most recently started one.
                var endSession = Sessions.FirstOrDefault(i => i.End == null);
                if (endSession != null)
                {
                    endSession.End = DateTime.Now;
                }

                Save();
            }
        }
    }
}
