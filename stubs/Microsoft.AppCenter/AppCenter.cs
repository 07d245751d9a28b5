// Stand-in for Microsoft.AppCenter (Crashes, Analytics): errors and events are recorded locally,
// one line each, in the file AppCenterLog.FilePath, instead of being sent to the service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenterLog
    {
        private static readonly object Gate = new object();

        public static string FilePath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AppCenter", "appcenter.log");

        internal static void Write(string kind, string text, IDictionary<string, string> properties)
        {
            var line = DateTime.UtcNow.ToString("o") + "\t" + kind + "\t" + text.Replace("\r", " ").Replace("\n", " ");
            if (properties != null && properties.Count > 0)
                line += "\t" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            lock (Gate)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.AppendAllText(FilePath, line + Environment.NewLine);
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            // Only the exception's type and message are logged, without a stack trace, and nothing
            // is sent to App Center as the real SDK would.
            AppCenterLog.Write("error", exception.GetType().FullName + ": " + exception.Message, properties);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            AppCenterLog.Write("event", name, properties);
        }
    }
}
