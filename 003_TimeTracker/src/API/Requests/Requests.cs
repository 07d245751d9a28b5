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

    public class SaveTimeOffEntriesRequest
    {
    }
}
