/*
 * Notification hooks that Item calls on start, stop, pause, delete and undo.
 */
namespace TimeTracker.Shared
{
    public interface INotificationManager
    {
        void ShowNotification(Item item);
        void HideNotification(Item item);
        void ShowPauseItemNotification(Item item);
    }
}
