/*
 * Keeps timestamped records in debug.log, in the folder of Settings.FilePath; Write appends, Read
 * splits the file back into records and Clear deletes it.
 */
using System;
using System.IO;
using System.Linq;

namespace TimeTracker.Helpers
{
    /// <summary>The app's own error log, a text file beside the settings, that the Debug screen shows.</summary>
    public static class DebugLogHelper
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(Path.GetDirectoryName(Settings.FilePath), "debug.log");

        public static void Write(string text)
        {
            // Each record ends with U+001E rather than a newline, so a text with line breaks stays
            // one record.
            lock (Gate)
                File.AppendAllText(FilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + "\u001e");
        }

        public static string[] Read()
        {
            // Empty pieces, such as the one after the last separator, are dropped; with no file
            // the result is an empty array.
            lock (Gate)
                return File.Exists(FilePath) ? File.ReadAllText(FilePath).Split('\u001e').Where(r => r.Length > 0).ToArray() : new string[0];
        }

        public static void Clear()
        {
            lock (Gate)
                File.Delete(FilePath);
        }
    }
}
