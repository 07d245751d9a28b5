using System.Collections.Generic;
using SQLite;
using TimeTracker.API;

namespace TimeTracker.Models.ActivityGroups
{
    /// <summary>A named group of activities; the cache keeps its members as ActivityInfoModel rows.</summary>
    public class ActivityGroup
    {
        [PrimaryKey]
        public int ActivityGroupId { get; set; }

        [Ignore]
        public List<Activity> Activities { get; set; }
    }

    public class ActivityInfoModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ActivityId { get; set; }
        public bool IsActive { get; set; }
        public int ActivityGroupId { get; set; }
    }
}
