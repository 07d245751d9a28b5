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
    }
}
