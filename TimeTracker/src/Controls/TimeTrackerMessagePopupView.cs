using TimeTracker.Popups;

namespace TimeTracker.Controls
{
    /// <summary>The app's message popup: a message and one button that closes it.</summary>
    public class TimeTrackerMessagePopupView : MessagePopup
    {
        public TimeTrackerMessagePopupView(string message, string okText) : base(message, okText)
        {
        }
    }
}
