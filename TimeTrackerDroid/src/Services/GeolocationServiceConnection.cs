/*
 * Tracks a client's binding to GeolocationService. When the system delivers a
 * GeolocationServiceBinder, the connection keeps it, marks it bound, raises ServiceConnected and
 * starts location updates. Disconnection only clears IsBound.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Java.Lang;
using TimeTracker.Helpers;
using Xamarin.Essentials;

namespace TimeTracker.Droid.Services
{
    public class GeolocationServiceConnection : Java.Lang.Object, IServiceConnection
    {
        public GeolocationServiceConnection(GeolocationServiceBinder binder)
        {
            if (binder != null)
            {
                this.Binder = binder;
            }
        }

        public GeolocationServiceBinder Binder { get; set; }

        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected;

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // Any other binder type is ignored, and no updates start.
            var serviceBinder = service as GeolocationServiceBinder;
            if (serviceBinder != null)
            {
                Binder = serviceBinder;
                Binder.IsBound = true;

                //invoke our base event with our binder
                this.ServiceConnected?.Invoke(this, new ServiceConnectedEventArgs() { Binder = service });
                // Location updates start right after subscribers are notified. The service must
                // already have been started so that its GPSService is set.
                serviceBinder.Service.StartLocationUpdates();
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            Binder.IsBound = false;
        }
    }

    public class ServiceConnectedEventArgs : EventArgs
    {
        public IBinder Binder { get; set; }
    }
}
