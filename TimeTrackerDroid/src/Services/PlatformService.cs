/*
 * Android implementation of IPlatformService, which the shared code calls for device-specific
 * work. It covers local storage (the SQLite database and raw files, all in the Personal folder),
 * locale and time zone helpers, the status bar color, OAuth and store-review activities, Firebase
 * Analytics events, push re-registration, and starting or stopping background location through
 * GPSHelper and GeolocationHelper. Apart from the lazily created analytics instance, the methods
 * share no state. The iPhone X and iOS 10.3 queries simply return false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Caliburn.Micro;
using Firebase.Analytics;
using Java.Util;
using Plugin.Geolocator.Abstractions;
using TimeTracker.API;
using TimeTracker.Droid.Geolocator;
using TimeTracker.Droid.Helpers;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.Services;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Exception = System.Exception;

namespace TimeTracker.Droid.Services
{
    public class PlatformService : IPlatformService
    {
        public SQLite.SQLiteConnection GetSQLiteConnection()
        {
            // The second argument tells sqlite-net to store DateTime values as ticks. Each call
            // opens a new connection to the same file.
            var sqliteFilename = "time_tracker.db";
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, sqliteFilename);

            var conn = new SQLite.SQLiteConnection(path, true);
            return conn;
        }

        public void SetStatusBarColor(Color color)
        {
            // Forms color channels run from 0 to 1 and are truncated to 0 to 255; for example, 0.5
            // times 255 is 127.5, which becomes 127.
            var red = (int)(color.R * 255);
            var green = (int)(color.G * 255);
            var blue = (int)(color.B * 255);
            var alpha = (int)(color.A * 255);
            var argb = Android.Graphics.Color.Argb(alpha, red, green, blue);
            Globals.Window.SetStatusBarColor(argb);
        }

        public void SaveData(string filename, byte[] byteArray)
        {
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, filename);
            // Writes to the same Personal folder that LoadData reads from and overwrites any
            // existing file with that name.
            File.WriteAllBytes(path, byteArray);
        }

        public void ShowAuthorizationView(OAuth2Authenticator auth)
        {
            var context = Android.App.Application.Context;
            // NewTask is needed because the activity is started from the application context
            // rather than from an activity.
            context.StartActivity(auth.GetUI(context).AddFlags(ActivityFlags.NewTask));
        }

        public byte[] LoadData(string filename)
        {
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, filename);
            // File.ReadAllBytes throws if the file does not exist.
            var bytes = File.ReadAllBytes(path);
            return bytes;
        }

        private FirebaseAnalytics _firebaseAnalytics;

        /// <summary>
        /// Any exception while reading the current region yields an empty string, and
        /// GetISORegionName does the same.
        /// </summary>
        public string GetISOCurrencyCode()
        {
            try
            {
                return RegionInfo.CurrentRegion.ISOCurrencySymbol;
            }
            catch
            {
                return "";
            }
        }

        public string GetISORegionName()
        {
            try
            {
                return RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            catch
            {
                return "";
            }
        }

        public string GetDataFormat()
        {
            // The date format is fixed to the US style whatever the device locale.
            return "MM/dd/yyyy";
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            // Java locale strings use underscores, such as en_US, while .NET culture names use
            // hyphens, giving en-US.
            return new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-"));
        }

        public void SetLocale(CultureInfo ci)
        {
            // This affects only the calling thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }

        public TimeZoneInfo GetTimeZoneFromSerializedString(string serializedString)
        {
            try
            {
                // Any parse failure falls back to the device's local time zone.
                return TimeZoneInfo.FromSerializedString(serializedString);
            }
            catch (Exception e)
            {
            }
            return TimeZoneInfo.Local;
        }

        public DateTime ConvertTimeToUtc(DateTime dateTime, TimeZoneInfo timeZoneInfo)
        {
            return TimeZoneInfo.ConvertTimeToUtc(dateTime, timeZoneInfo);
        }

        public void LogEvent(string name, string key, string value)
        {
            if (_firebaseAnalytics == null)
            {
                // Created on first use and reused for later events.
                _firebaseAnalytics = FirebaseAnalytics.GetInstance(Android.App.Application.Context.ApplicationContext);
            }

            Bundle bundle = new Bundle();
            // The bundle carries the value under the event name itself.
            bundle.PutString(name, value);
            _firebaseAnalytics.LogEvent(name, bundle);
        }

        public void Rating()
        {
            string androidPackageName = "com.cg.android.lanritixtimetracker";
            OpenStoreReviewPage(androidPackageName);
        }

        private void OpenStoreReviewPage(string appId)
        {
            // The market scheme opens the store app. If starting it throws, the https store page
            // is tried instead, and a second failure is ignored.
            string url = $"market://details?id={appId}";
            try
            {
                Intent intent = GetRateIntent(url);
                Android.App.Application.Context.StartActivity(intent);
            }
            catch (System.Exception)
            {
                url = $"https://play.google.com/store/apps/details?id={appId}";
                try
                {
                    Intent intent = GetRateIntent(url);
                    Android.App.Application.Context.StartActivity(intent);
                }
                catch (Exception e)
                {
                }
            }
        }

        private Intent GetRateIntent(string url)
        {
            // The intent is started from the application context, so it needs NewTask.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.MultipleTask);
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                intent.AddFlags(ActivityFlags.NewDocument);
            }
            else
            {
                intent.AddFlags(ActivityFlags.NewDocument);
            }
            intent.SetFlags(ActivityFlags.ClearTop);
            intent.SetFlags(ActivityFlags.NewTask);
            return intent;
        }

        public async Task StartLocationService()
        {
            // The GPS info popup is awaited before the service starts.
            await GPSHelper.ShowGpsInfoPopup();
            await GeolocationHelper.StartLocationService();
        }

        public void StopLocationService()
        {
            try
            {
                // Updates are stopped before the service itself. Any exception is swallowed, so if
                // the first step throws, the second is skipped.
                GeolocationHelper.Current.LocationService.StopLocationUpdates();
                GeolocationHelper.StopLocationService();
            }
            catch
            {
            }
        }

        public IGeolocator GetGeolocator()
        {
            return new GeolocatorImplementation();
        }

        public bool IsIphoneX()
        {
            return false;
        }

        public bool IsIos103OrGreater()
        {
            return false;
        }

        public DateTime ConvertBeetwenTimeZones(DateTime dateTime, TimeZoneInfo sourceTimeZone, TimeZoneInfo destinationTimeZone)
        {
            return TimeZoneInfo.ConvertTime(dateTime, sourceTimeZone, destinationTimeZone);
        }

        public async void AskPushNotificationPermissions()
        {
            ApiClient apiClient = IoC.Get<ApiClient>();
            // No permission is requested on Android. The stored token, if there is one, is
            // registered with the API again, and because the method is async void the caller does
            // not observe failures.
            if (!string.IsNullOrWhiteSpace(Settings.IosPushToken))
            {
                await apiClient.RegisterPushNotificationAsync();
            }
        }
    }
}
