/*
 * Receives Firebase Cloud Messaging callbacks for the app. On a new registration token, the token
 * stored in Settings.IosPushToken is unregistered with the API, then the new token is stored in
 * that setting and registered. Each incoming message is shown as a local notification, and tapping
 * it reopens MainActivity with the message body as the "message" extra. Android 8.0 and later
 * build that notification through a channel, and older versions use NotificationCompat.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Caliburn.Micro;
using Firebase.Messaging;
using TimeTracker.API;

namespace TimeTracker.Droid.Services
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseService : FirebaseMessagingService
    {
        public FirebaseService()
        {
        }

        public async override void OnNewToken(string token)
        {
            var apiClient = IoC.Get<ApiClient>();
            try
            {
                // Unregistering runs while the previous token is still in Settings. API failures
                // on either call are swallowed, so the new token is stored regardless.
                if (!string.IsNullOrEmpty(Helpers.Settings.IosPushToken)){
                    await apiClient.UnregisterPushNotificationAsync();
                }
            }
            catch (System.Exception)
            {
            }
            Helpers.Settings.IosPushToken = token;
            try
            {
                await apiClient.RegisterPushNotificationAsync();
            }
            catch (System.Exception)
            {
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);
            var body = string.Empty;
            if (message.GetNotification() != null)
            {
                body = message.GetNotification().Body;
            }
            else
            {
                // A data-only message uses the first value in its data payload as the body, so
                // such a message must carry at least one data entry.
                body = message.Data.Values.First();
            }

            this.SendLocalNotification(body);
        }

        private void SendLocalNotification(string body)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("message", body);
            // A random request code keeps each PendingIntent distinct, so it is not matched to an
            // earlier one built from an equal intent with a different "message" extra.
            var requestCode = new System.Random().Next();
            // Immutable is applied only from API 23 on. OneShot lets the pending intent be used
            // once.
            var pendingIntentFlags = (int)Build.VERSION.SdkInt >= 23
                ? PendingIntentFlags.OneShot | PendingIntentFlags.Immutable
                : PendingIntentFlags.OneShot;
            var pendingIntent = PendingIntent.GetActivity(this, requestCode, intent, pendingIntentFlags);
            var notificationManager = NotificationManager.FromContext(this);
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var notificationBuilder = new Notification.Builder(this, CreateNotificationChannel())
                        .SetSmallIcon(Resource.Drawable.ic_mtrl_notif)
                        .SetContentText(body)
                        .SetAutoCancel(true)
                        .SetShowWhen(false)
                        .SetContentIntent(pendingIntent);

                // Notification ID 0 is reused, so each new message replaces the notification
                // currently shown.
                notificationManager.Notify(0, notificationBuilder.Build());
                return;
            }

            var compatBuilder = new NotificationCompat.Builder(this)
                    .SetSmallIcon(Resource.Drawable.ic_mtrl_notif)
                    .SetContentText(body)
                    .SetAutoCancel(true)
                    .SetShowWhen(false)
                    .SetContentIntent(pendingIntent);

            notificationManager.Notify(0, compatBuilder.Build());
        }

        private string CreateNotificationChannel()
        {
            var channelId = "com.cg.android.lanritixtimetracker1";
            var channelName = "Time Tracker";
            var channel = new NotificationChannel(channelId, channelName, NotificationImportance.High);
            // Creating a channel whose ID already exists does not add a second one, so this can
            // run for every message.
            var service = (NotificationManager)GetSystemService(Context.NotificationService);
            service.CreateNotificationChannel(channel);
            return channelId;
        }
    }
}
