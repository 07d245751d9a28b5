/*
 * Checks that items keep their sessions across a reload from the items file, that a corrupt file
 * loads as no items and is kept as a backup, that saving splits sessions at midnight, and that an
 * undone delete restores an item's place. Host.FreshManager deletes the items file and clears the
 * recorded notifications and errors, so each test starts empty. Reloading through a new
 * ItemManager shows what was written to the file.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace TimeTracker.Shared.Tests
{
    public class ItemTests
    {
        [Fact]
        public void StartPauseStop_IsStoredAndReloaded()
        {
            var manager = Host.FreshManager();
            manager.AddItem("Focus");
            var item = manager.GetItem(0);

            // Start, pause, start, stop: each start opens a session, so two sessions are stored,
            // each one closed.
            item.Start();
            item.Pause();
            item.Start();
            item.Stop();

            // A second manager reads the file, so the checks see the stored state and not the
            // items in memory.
            var reloaded = new ItemManager(new ItemPersistenceService()).GetItem(item.Id);
            Assert.False(reloaded.Active);
            Assert.Equal(2, reloaded.Sessions.Count);
            Assert.All(reloaded.Sessions, s => Assert.NotNull(s.End));
            // Each action records one notification in order: show, pause, show again after the
            // restart, hide on stop.
            Assert.Equal(new[] { "show Focus", "pause Focus", "show Focus", "hide Focus" }, Host.Notifications);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void CorruptItemsFile_LoadsAsNoItemsAndIsReported()
        {
            Host.FreshManager();
            File.WriteAllText(Host.ItemsFile, "[{not json");
            // The old backup is removed, so the backup checked below can only come from this load.
            File.Delete(Host.ItemsFile + ".bak");

            // The unreadable file loads as no items, reports one error and has its contents copied
            // to the backup file.
            Assert.Empty(new ItemManager(new ItemPersistenceService()).RetrieveItems());
            Assert.Single(Host.Errors);
            Assert.Equal("[{not json", File.ReadAllText(Host.ItemsFile + ".bak"));
        }

        [Fact]
        public void Save_SplitsSessionAtMidnightAndSortsNewestFirst()
        {
            var item = new Item();
            item.Sessions.Add(new Session { Start = new DateTime(2026, 3, 1, 10, 0, 0), End = new DateTime(2026, 3, 1, 11, 0, 0) });
            // A session from 22:00 to 02:00 on the next day is split at midnight into 22:00 to
            // 23:59:59 and 00:00 to 02:00.
            item.Sessions.Add(new Session { Start = new DateTime(2026, 3, 2, 22, 0, 0), End = new DateTime(2026, 3, 3, 2, 0, 0) });
            item.Sessions.Add(new Session { Start = new DateTime(2026, 2, 27, 8, 0, 0), End = new DateTime(2026, 2, 27, 9, 0, 0) });

            // Save also orders the sessions with the newest start first, so the oldest session
            // added ends up last.
            item.Save();

            Assert.Equal(new[]
            {
                "03/03/2026 00:00:00-03/03/2026 02:00:00",
                "03/02/2026 22:00:00-03/02/2026 23:59:59",
                "03/01/2026 10:00:00-03/01/2026 11:00:00",
                "02/27/2026 08:00:00-02/27/2026 09:00:00",
            }, item.Sessions.Select(s => s.Start.ToString("G", System.Globalization.CultureInfo.InvariantCulture) + "-" + s.End.Value.ToString("G", System.Globalization.CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void UndoDelete_PutsTheItemBackAtItsPlaceStopped()
        {
            var manager = Host.FreshManager();
            manager.AddItem("A");
            manager.AddItem("B");
            manager.AddItem("C");
            var b = manager.GetItem(1);
            // B is started before the delete, so the undo has a running item to put back.
            b.Start();

            b.Delete();
            Assert.Equal(new[] { "A", "C" }, manager.RetrieveItems().Select(i => i.Name));

            // The index puts B back between A and C, and the order is written to the file, as the
            // reload shows.
            b.UndoDelete(1);

            Assert.Equal(new[] { "A", "B", "C" }, new ItemManager(new ItemPersistenceService()).RetrieveItems().Select(i => i.Name));
            Assert.False(b.Active);
            Assert.NotNull(b.Sessions.Single().End);
            // After B's show on start, two hides are recorded across the delete and the undo, and
            // B comes back stopped with its one session closed.
            Assert.Equal(new[] { "show B", "hide B", "hide B" }, Host.Notifications);
        }
    }
}
