namespace TimeTracker.API
{
    /// <summary>
    /// Fields every reply of the mobile REST service shares. Error holds the diagnostic text,
    /// MessageError what the user is shown; ServerTime is the server's clock for the next sync.
    /// </summary>
    public class ApiResponse
    {
        public bool Success { get; set; }
        public string Error { get; set; }
        public string ErrorMessage { get; set; }
        public string MessageError { get; set; }
        public long ServerTime { get; set; }
    }

    public class BoolResultResponse : ApiResponse
    {
        public bool Result { get; set; }
    }
}
