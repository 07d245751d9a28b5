/*
 * Declares what each platform must supply to shared code: the SQLite connection, file storage,
 * status bar colour, OAuth views, culture and currency lookups, time zone conversion, location
 * services, event logging and device checks.
 */
using Plugin.Geolocator.Abstractions;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;

namespace TimeTracker.Services
{
    public interface IPlatformService
    {
        SQLite.SQLiteConnection GetSQLiteConnection();

        void SetStatusBarColor(Color color);

        /// <summary>
        /// Saving comes in a blocking form here and a Task-returning form, SaveDataAsync; LoadData
        /// has only the blocking form.
        /// </summary>
        void SaveData(string filename, byte[] byteArray);

        byte[] LoadData(string filename);

        void ShowAuthorizationView(OAuth2Authenticator auth);

        string GetISOCurrencyCode();

        string GetISORegionName();

        string GetDataFormat();

        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);

        void LogEvent(string name, string key, string value);

        TimeZoneInfo GetTimeZoneFromSerializedString(string serializedString);

        DateTime ConvertTimeToUtc(DateTime dateTime, TimeZoneInfo timeZoneInfo);

        DateTime ConvertBeetwenTimeZones(DateTime dateTime, TimeZoneInfo sourceTimeZone, TimeZoneInfo destinationTimeZone);

        void Rating();

        Task StartLocationService();

        void StopLocationService();

        Task SaveDataAsync(string filename, byte[] byteArray);

        IGeolocator GetGeolocator();

        bool IsIphoneX();

        bool IsIos103OrGreater();

        void AskPushNotificationPermissions();
    }
}
