/*
 * Builds CSV text with a header and one Name,Start,End row per session of every item held by
 * IoCService.ItemManager.
 */
using System;
using System.Globalization;
using System.Text;

namespace TimeTracker.Shared
{
    public static class ExportService
    {
        public static string ExportToCSV()
        {
            var items = IoCService.ItemManager.RetrieveItems();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Name,Start,End");
            foreach (var item in items)
            {
                foreach (var session in item.Sessions)
                {
                    // A running session has no End, so it is exported as ending now.
                    var end = session.End ?? DateTime.Now;
                    // Invariant culture keeps the date text the same on every device.
                    sb.AppendLine(string.Format("{0},{1},{2}", item.Name, session.Start.ToString("G", CultureInfo.InvariantCulture), end.ToString("G", CultureInfo.InvariantCulture)));
                }
            }
            return sb.ToString();
        }
    }
}
