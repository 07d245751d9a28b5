/*
 * Hosts location tracking as a foreground service. OnStartCommand posts a persistent notification
 * and fetches the shared GPSService from the IoC container. Binding returns a
 * GeolocationServiceBinder, through which a client reaches this instance and calls
 * StartLocationUpdates or StopLocationUpdates; both forward to that GPSService. The service must
 * be started before those calls, because PortableGpsService is set only in OnStartCommand.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.Core.App;
using Caliburn.Micro;
using TimeTracker.Services;
using Xamarin.Essentials;

namespace TimeTracker.Droid.Services
{
    /// <summary>
    /// Handed to bound clients so they get the service object directly.
    /// GeolocationServiceConnection maintains IsBound.
    /// </summary>
    public class GeolocationServiceBinder : Binder
    {
        public GeolocationServiceBinder(GeolocationService service)
        {
            this.Service = service;
        }

        public GeolocationService Service { get; }

        public bool IsBound { get; set; }
    }

    [Service(Exported = true)]
    public class GeolocationService : Service
    {
        private IBinder binder;

        public GPSService PortableGpsService { get; private set; }

        public override IBinder OnBind(Intent intent)
        {
            // Each bind wraps this service in a new binder.
            this.binder = new GeolocationServiceBinder(this);
            return this.binder;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var pIntent = new Intent(this, typeof(MainActivity));
            // Tapping the notification brings back MainActivity with a "tracking" extra. ClearTop
            // together with SingleTop reuses an existing instance instead of stacking a new one.
            pIntent.PutExtra("tracking", true);
            pIntent.AddFlags(ActivityFlags.ClearTop);
            pIntent.AddFlags(ActivityFlags.SingleTop);
            PendingIntent pendingIntent;
            // Android 12 and later require a mutability flag on every PendingIntent.
            if (DeviceInfo.Version.Major >= 12)
                pendingIntent = PendingIntent.GetActivity(this, 0, pIntent, PendingIntentFlags.Immutable);
            else
                pendingIntent = PendingIntent.GetActivity(this, 0, pIntent, 0);

            string channelName = AppInfo.Name;
            Notification notification;
            if((int)Build.VERSION.SdkInt >= 26)
                notification = new Notification.Builder(this, CreateNotificationChannel())
                    .SetContentIntent(pendingIntent)
                    .SetSmallIcon(Resource.Drawable.ic_mtrl_notif)
                    .SetAutoCancel(false)
                    .SetTicker($"{channelName} is recording your location.")
                    .SetContentTitle(channelName)
                    .SetContentText($"{channelName} is recording your location.")
                    .Build();
            else
                notification = new NotificationCompat.Builder(this)
                    .SetContentIntent(pendingIntent)
                    .SetSmallIcon(Resource.Drawable.ic_mtrl_notif)
                    .SetAutoCancel(false)
                    .SetTicker($"{channelName} is recording your location.")
                    .SetContentTitle(channelName)
                    .SetContentText($"{channelName} is recording your location.")
                    .SetPriority((int)NotificationPriority.Max)
                    .Build();

            // Running in the foreground with notification ID 64 keeps tracking going while the app
            // is in the background. Sticky asks the system to restart the service if it is killed.
            this.StartForeground(64, notification);
            PortableGpsService = IoC.Get<GPSService>();
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Because this is async void, callers cannot await the start or observe its exceptions.
        /// </summary>
        public async void StartLocationUpdates()
        {
            await PortableGpsService.StartListeningAsync();
        }

        public async void StopLocationUpdates()
        {
            await PortableGpsService.StopListeningAsync();
        }

        private string CreateNotificationChannel()
        {
            // This channel is separate from the push notification channel created in
            // FirebaseService.
            var channelId = "com.cg.android.lanritixtimetracker";
            var channelName = "Time Tracker";
            var channel = new NotificationChannel(channelId, channelName, NotificationImportance.High);
            var service = (NotificationManager)GetSystemService(Context.NotificationService);
            service.CreateNotificationChannel(channel);
            return channelId;
        }
    }
}
