// Stand-in for the time tracker's phone head (TimeTrackerDroid/src/Services/PlatformService.cs):
// the app's IPlatformService for a process without a screen. Files and the database go into the
// device's data folder, sign-in goes through the HeadlessBrowser, store and rating pages are recorded
// as opened URIs, events are kept in a list, and the location is the one the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using TimeTracker.Services;
using Xamarin.Auth;
using Xamarin.Forms;

namespace FormsHeadlessPlatform
{
    public class HeadlessPlatformService : IPlatformService
    {
        public Color StatusBarColor { get; private set; }

        /// <summary>Events the app logs (name, key, value), as the phone's analytics would get them.</summary>
        public List<string> Events { get; } = new List<string>();

        public HeadlessGeolocator Geolocator { get; } = new HeadlessGeolocator();

        private static string PathOf(string filename)
        {
            Directory.CreateDirectory(HeadlessDevice.DataFolder);
            return Path.Combine(HeadlessDevice.DataFolder, filename);
        }

        public SQLite.SQLiteConnection GetSQLiteConnection() => new SQLite.SQLiteConnection(PathOf("time_tracker.db"), true);

        public void SetStatusBarColor(Color color) => StatusBarColor = color;

        public void SaveData(string filename, byte[] byteArray) => File.WriteAllBytes(PathOf(filename), byteArray);

        public Task SaveDataAsync(string filename, byte[] byteArray) => Task.Run(() => SaveData(filename, byteArray));

        public byte[] LoadData(string filename) => File.ReadAllBytes(PathOf(filename));

        public void ShowAuthorizationView(OAuth2Authenticator auth) => _ = HeadlessDevice.Browser.ShowAsync(auth, new Uri("lanritix://"));

        public string GetISOCurrencyCode()
        {
            try { return RegionInfo.CurrentRegion.ISOCurrencySymbol; }
            catch { return ""; }
        }

        public string GetISORegionName()
        {
            try { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
            catch { return ""; }
        }

        public string GetDataFormat() => "MM/dd/yyyy";

        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentCulture;

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.CurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
        }

        public void LogEvent(string name, string key, string value) => Events.Add(name + " " + key + "=" + value);

        public TimeZoneInfo GetTimeZoneFromSerializedString(string serializedString)
        {
            try { return TimeZoneInfo.FromSerializedString(serializedString); }
            catch { return TimeZoneInfo.Local; }
        }

        public DateTime ConvertTimeToUtc(DateTime dateTime, TimeZoneInfo timeZoneInfo) => TimeZoneInfo.ConvertTimeToUtc(dateTime, timeZoneInfo);

        public DateTime ConvertBeetwenTimeZones(DateTime dateTime, TimeZoneInfo sourceTimeZone, TimeZoneInfo destinationTimeZone) =>
            TimeZoneInfo.ConvertTime(dateTime, sourceTimeZone, destinationTimeZone);

        public void Rating() => Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.cg.android.lanritixtimetracker"));

        public Task StartLocationService() => Geolocator.StartListeningAsync(TimeSpan.Zero, 0);

        public void StopLocationService() => Geolocator.StopListeningAsync();

        public IGeolocator GetGeolocator() => Geolocator;

        public bool IsIphoneX() => false;

        public bool IsIos103OrGreater() => false;

        /// <summary>As on Android: registers again when a push token is stored.</summary>
        public async void AskPushNotificationPermissions()
        {
            if (!string.IsNullOrWhiteSpace(TimeTracker.Settings.IosPushToken))
                await Caliburn.Micro.IoC.Get<TimeTracker.API.ApiClient>().RegisterPushNotificationAsync();
        }
    }

    /// <summary>The device's position: the one the host sets; listeners hear each new one.</summary>
    public class HeadlessGeolocator : IGeolocator
    {
        private Position position;

        public bool IsListening { get; private set; }

        public event EventHandler<PositionEventArgs> PositionChanged;

        public Position Position
        {
            get => position;
            set
            {
                position = value;
                if (IsListening)
                    PositionChanged?.Invoke(this, new PositionEventArgs(value));
            }
        }

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null) => Task.FromResult(position);

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance) => Task.FromResult(IsListening = true);

        public Task<bool> StopListeningAsync() => Task.FromResult(!(IsListening = false));
    }
}
