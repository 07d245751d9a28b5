/*
 * Shows, swaps and removes an ongoing status-bar notification for each tracked item. The
 * constructor registers a quiet channel on API 26 and later. Each show method builds a shared base
 * notification that opens MainActivity, then adds two action buttons that send an "Action" and an
 * "ItemId" to the ItemActionHandler service. Notifications are posted and cancelled under the pair
 * (item id, 12345), so a running item and its paused form replace each other in place, and each
 * item has at most one.
 */
using System;
using System.Text;
using Android.App;
using Android.Support.V4.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using TimeTracker.Droid.Main;
using TimeTracker.Shared;
using Android.Widget;
using Android.Net;
using Android.Media;
using Java.Lang;

namespace TimeTracker.Droid
{
    public class MyNotificationManager : INotificationManager
    {
        public const string PRIMARY_CHANNEL = "default";
        /// <summary>
        /// Static, and incremented for every PendingIntent, so each one gets its own request code
        /// and UpdateCurrent does not overwrite the extras of another button; one ShowNotification
        /// call uses three codes.
        /// </summary>
        private static int pendingIntentRequestCode = 0;

        Android.App.NotificationManager manager;
        /// <summary>
        /// Looked up on first use and cached in the field behind it.
        /// </summary>
        Android.App.NotificationManager Manager
        {
            get
            {
                if (manager == null)
                {
                    manager = (Android.App.NotificationManager)Android.App.Application.Context.GetSystemService(Android.App.Application.NotificationService);
                }
                return manager;
            }
        }

        public MyNotificationManager()
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // The channel turns off lights, vibration, sound and the badge, so updates to the
                // notification stay quiet.
                var primaryChannel = new NotificationChannel(PRIMARY_CHANNEL, new Java.Lang.String("Brain Focus Timer"), NotificationImportance.Default);
                primaryChannel.EnableLights(false);
                primaryChannel.EnableVibration(false);
                primaryChannel.SetSound(null, null);
                primaryChannel.SetShowBadge(false);

                primaryChannel.LockscreenVisibility = NotificationVisibility.Public;

                Manager.CreateNotificationChannel(primaryChannel);
            }
        }


        public void ShowNotification(Item item)
        {
            var builder = BuildBaseNotificationBuilder(item);
            AddActionToBuilder(builder, Resource.Drawable.btn_playback_pause_normal, Android.App.Application.Context.Resources.GetString(Resource.String.notification_pause), "PAUSE", item.Id);
            AddActionToBuilder(builder, Resource.Drawable.btn_playback_stop_normal, Android.App.Application.Context.Resources.GetString(Resource.String.notification_stop), "STOP", item.Id);
            var notification = builder.Build();

            var notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
            // The item id is the tag, so notifications for different items do not replace each
            // other.
            notificationManager.Notify(item.Id, 12345, notification);
        }

        public void ShowPauseItemNotification(Item item)
        {
            var builder = BuildBaseNotificationBuilder(item);
            AddActionToBuilder(builder, Resource.Drawable.btn_playback_play_normal, Android.App.Application.Context.Resources.GetString(Resource.String.notification_start), "START", item.Id);
            AddActionToBuilder(builder, Resource.Drawable.btn_playback_stop_normal, Android.App.Application.Context.Resources.GetString(Resource.String.notification_stop), "STOP", item.Id);
            var notification = builder.Build();

            var notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
            notificationManager.Notify(item.Id,12345, notification);
        }

        public void HideNotification(Item item)
        {
            var notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
            // The tag and id must match what the show methods used, or nothing is removed.
            notificationManager.Cancel(item.Id, 12345);
        }

        private NotificationCompat.Builder BuildBaseNotificationBuilder(Item item)
        {
            var pendingIntent = PendingIntent.GetActivity(Application.Context, pendingIntentRequestCode++, new Intent(Application.Context, typeof(MainActivity)), PendingIntentFlags.UpdateCurrent);

            var message = Android.App.Application.Context.Resources.GetString(Resource.String.workingTimeNotificationMessage);
            // The item's name is put into the resource string's format placeholder.
            message = string.Format(message, item.Name);
            var builder = new NotificationCompat.Builder(Application.Context, PRIMARY_CHANNEL);
            builder.SetContentIntent(pendingIntent)               
            .SetSmallIcon(Resource.Drawable.Notification_Icon)
            .SetPriority((int)NotificationPriority.High)
            .SetAutoCancel(false)
            .SetOngoing(true)
            .SetContentTitle("Brain Focus")
            .SetWhen(0)
            .SetColor(Android.App.Application.Context.Resources.GetColor(Resource.Color.primary).ToArgb())
            .SetContentText(message);
            // Visibility is set only on API 21 and later.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                builder.SetVisibility((int)NotificationVisibility.Public);
            }

            return builder;
        }

        void AddActionToBuilder(NotificationCompat.Builder builder, int icon, string title, string action, string itemId)
        {
            var intent = new Intent(Application.Context, typeof(ItemActionHandler));
            var extras = new Bundle();

            extras.PutString("Action", action);
            extras.PutString("ItemId", itemId);

            intent.PutExtras(extras);

            // GetService means the ItemActionHandler receives the tap as a service start and reads
            // the "Action" and "ItemId" extras.
            var pintent = PendingIntent.GetService(Application.Context, pendingIntentRequestCode++, intent, PendingIntentFlags.UpdateCurrent);
            builder.AddAction(icon, title, pintent);
        }

   
    }
}
