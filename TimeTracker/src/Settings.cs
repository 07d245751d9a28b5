using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TimeTracker.Models;

namespace TimeTracker
{
    /// <summary>
    /// The app's settings, kept in a JSON file in the app's local data folder (FilePath), which
    /// each platform maps to the app's private storage.
    /// </summary>
    public static class Settings
    {
        private static readonly object Gate = new object();
        private static JObject _values;

        public static string FilePath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TimeTracker", "settings.json");

        /// <summary>Base address of the mobile REST service; empty keeps the build's own address.</summary>
        public static string ApiBaseUrl { get => Get<string>(); set => Set(value); }

        /// <summary>Base address of the login server (authorize, token); empty keeps the build's own address.</summary>
        public static string LoginApiBaseUrl { get => Get<string>(); set => Set(value); }

        public static string FirmId { get => Get<string>(); set => Set(value); }
        public static int UserId { get => Get<int>(); set => Set(value); }
        public static string UserEmail { get => Get<string>(); set => Set(value); }
        public static string AccessToken { get => Get<string>(); set => Set(value); }
        public static string AccessTokenType { get => Get<string>(); set => Set(value); }
        public static string IosPushToken { get => Get<string>(); set => Set(value); }
        public static string ServerDateTime { get => Get<string>(); set => Set(value); }
        public static long LastSyncDate { get => Get<long>(); set => Set(value); }
        public static bool IsInitialSyncCompleted { get => Get<bool>(); set => Set(value); }
        public static bool IsBilling { get => Get<bool>(); set => Set(value); }
        public static int FirmTimerRoundingHours { get => Get<int>(); set => Set(value); }
        public static int FirmTimerRoundingMinutes { get => Get<int>(); set => Set(value); }
        public static DateTime LastDateShowRating { get => Get<DateTime>(); set => Set(value); }
        public static int ShowRatingPopupCount { get => Get<int>(); set => Set(value); }
        public static bool IsUserAlreadyLeaveReview { get => Get<bool>(); set => Set(value); }
        public static FirmModelResponse FirmModel { get => Get<FirmModelResponse>(); set => Set(value); }
        public static bool IsUserSignedIn { get => Get<bool>(); set => Set(value); }
        public static bool IsAdmin { get => Get<bool>(); set => Set(value); }
        public static bool AskBeforeDelete { get => Get<bool>(); set => Set(value); }
        public static bool HasSeveralFirms { get => Get<bool>(); set => Set(value); }

        /// <summary>Two-letter code of the language the user chose ("en", "de"); empty for the device's.</summary>
        public static string Language { get => Get<string>(); set => Set(value); }

        private static T Get<T>([CallerMemberName] string name = null)
        {
            lock (Gate)
            {
                var token = Load()[name];
                return token == null || token.Type == JTokenType.Null ? default(T) : token.ToObject<T>();
            }
        }

        private static void Set<T>(T value, [CallerMemberName] string name = null)
        {
            lock (Gate)
            {
                var values = Load();
                values[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, values.ToString());
            }
        }

        private static JObject Load()
        {
            if (_values == null)
                _values = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
            return _values;
        }

        /// <summary>Forgets the values read, so the next read loads FilePath again.</summary>
        public static void Reload()
        {
            lock (Gate)
                _values = null;
        }
    }
}
