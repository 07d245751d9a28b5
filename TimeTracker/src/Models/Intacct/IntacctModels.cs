/*
 * SQLite tables caching Sage Intacct tasks, classes, departments and locations, each a name keyed
 * by its string Intacct id.
 */
using SQLite;

namespace TimeTracker.Models.Intacct
{
    /// <summary>Sage Intacct lists cached for entry forms; each row keyed by its Intacct id.</summary>
    public class IntacctTaskModel
    {
        /// <summary>
        /// String primary key: inserting an existing id again conflicts unless the row is replaced.
        /// </summary>
        [PrimaryKey]
        public string TaskIntacctId { get; set; }
        public string Name { get; set; }
    }

    public class IntacctClassModel
    {
        /// <summary>
        /// Same shape as the task table; only the table and key names differ.
        /// </summary>
        [PrimaryKey]
        public string ClassIntacctId { get; set; }
        public string Name { get; set; }
    }

    public class IntacctDepartmentModel
    {
        [PrimaryKey]
        public string DepartmentIntacctId { get; set; }
        public string Name { get; set; }
    }

    public class IntacctLocationModel
    {
        [PrimaryKey]
        public string LocationIntacctId { get; set; }
        public string Name { get; set; }
    }
}
