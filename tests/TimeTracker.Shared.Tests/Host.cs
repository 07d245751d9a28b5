using System;
using System.Collections.Generic;
using System.IO;
using TimeTracker.Shared;
using Xunit;

// All tests share the one items file and the static IoCService, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TimeTracker.Shared.Tests
{
    /// <summary>
    /// Does the platform's part: records what the library reports and gives a manager on an empty items file.
    /// </summary>
    static class Host
    {
        public static readonly List<string> Notifications = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static readonly string ItemsFile = Path.Combine(AppContext.BaseDirectory, "LocalStorage", "items");

        static Host()
        {
            IoCService.AnalyticsService = new Analytics();
            IoCService.NotificationManager = new NotificationManager();
        }

        public static ItemManager FreshManager()
        {
            Notifications.Clear();
            Errors.Clear();
            Directory.CreateDirectory(Path.GetDirectoryName(ItemsFile));
            File.Delete(ItemsFile);
            return new ItemManager(new ItemPersistenceService());
        }

        class Analytics : IAnalyticsService
        {
            public void TrackScreen(string screenName) { }
            public void TrackAction(string actionName) { }
            public void TrackException(Exception ex) { Errors.Add(ex.ToString()); }
            public void TrackException(string message) { Errors.Add(message); }
        }

        class NotificationManager : INotificationManager
        {
            public void ShowNotification(Item item) { Notifications.Add("show " + item.Name); }
            public void HideNotification(Item item) { Notifications.Add("hide " + item.Name); }
            public void ShowPauseItemNotification(Item item) { Notifications.Add("pause " + item.Name); }
        }
    }
}
