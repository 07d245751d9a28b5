namespace TimeTracker.API.Requests
{
    /// <summary>A failed call reported to the service's error log.</summary>
    public class SendErrorLogRequest
    {
        public string AppVersion { get; set; }
        public string DeviceInfo { get; set; }
        public string UserInfo { get; set; }
        public string ErrorInfo { get; set; }
    }

    /// <summary>Time-off entries to save: one per employee and day (TimeOffId 0 for a new one).</summary>
    public class SaveTimeOffEntriesRequest
    {
        public System.Collections.Generic.List<Models.TimeOff.TimeOffEntry> TimeOffEntries { get; set; }
    }
}
