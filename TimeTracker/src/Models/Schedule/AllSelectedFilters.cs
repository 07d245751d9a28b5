/*
 * Holds the selected job, site, team and employee ids as four separate lists, each null until
 * assigned.
 */
using System.Collections.Generic;

namespace TimeTracker.Models.Schedule
{
    public class AllSelectedFilters
    {
        public List<int> JobId { get; set; }
        public List<int> SiteId { get; set; }
        public List<int> TeamsId { get; set; }
        public List<int> EmployeeId { get; set; }
    }
}
