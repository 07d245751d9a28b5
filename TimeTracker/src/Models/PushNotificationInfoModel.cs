namespace TimeTracker.Models
{
    /// <summary>The device's push token registered for the user in the firm.</summary>
    public class PushNotificationInfoModel
    {
        public string FirmId { get; set; }
        public int UserId { get; set; }
        public string TokenId { get; set; }
    }
}
