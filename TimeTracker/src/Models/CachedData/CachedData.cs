using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace TimeTracker.Models.CachedData
{
    /// <summary>
    /// The user row of the cache older versions kept, with the time entries they had not yet
    /// sent; a full sync converts those entries (App.Mapper) and deletes the row.
    /// </summary>
    public class OldUser
    {
        [PrimaryKey]
        public int UserId { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<CachedTimeEntry> CachedTimeEntries { get; set; }
    }

    /// <summary>A time entry as older versions cached it; mapped onto API.TimeEntry by name.</summary>
    public class CachedTimeEntry
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(OldUser))]
        public int UserId { get; set; }

        public int TimeEntryId { get; set; }
        public int ReferenceId { get; set; }
        public int ClientId { get; set; }
        public int? ProjectId { get; set; }
        public int ActivityId { get; set; }
        public string Description { get; set; }
        public long TimeEntryDate { get; set; }
        public int TotalHour { get; set; }
        public int TotalMinute { get; set; }
        public bool IsOffline { get; set; }
    }
}
