// Stand-in for the device part of Xamarin.Essentials (what its platform builds do on a phone): the
// package's netstandard build runs its shared code and throws in the Platform* members, so those
// members are replaced at run time (Harmony) by the headless device's: an app name and version from
// the app's assembly, preferences in a JSON file, a network the host switches, a phone dialer,
// browser and launcher that record what they open, device info of this machine, and sign-in through
// the HeadlessBrowser. The app's code stays as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using HarmonyLib;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FormsHeadlessPlatform
{
    public static class HeadlessDevice
    {
        private static readonly object Gate = new object();
        private static bool installed;

        /// <summary>Folder of the device's preferences (VersionTracking keeps its history there).</summary>
        public static string DataFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HeadlessDevice");

        /// <summary>The device's network; the host switches it off to be offline.</summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;

        /// <summary>Numbers the phone dialer was opened with (the browser and launcher add to HeadlessPlatform.Services.OpenedUris).</summary>
        public static List<string> DialedNumbers { get; } = new List<string>();

        public static HeadlessBrowser Browser { get; } = new HeadlessBrowser();

        /// <summary>Replaces the Platform* members of Xamarin.Essentials once.</summary>
        public static void Install()
        {
            if (installed)
                return;
            installed = true;
            var harmony = new Harmony("FormsHeadlessPlatform.Essentials");
            void Patch(Type type, string name, string prefix, params Type[] generic)
            {
                var method = type.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (generic.Length > 0)
                    method = method.MakeGenericMethod(generic);
                harmony.Patch(method, prefix: new HarmonyMethod(typeof(HeadlessDevice).GetMethod(prefix, BindingFlags.Static | BindingFlags.NonPublic)));
            }
            Patch(typeof(AppInfo), "PlatformGetPackageName", nameof(PackageName));
            Patch(typeof(AppInfo), "PlatformGetName", nameof(AppName));
            Patch(typeof(AppInfo), "PlatformGetVersionString", nameof(VersionString));
            Patch(typeof(AppInfo), "PlatformGetBuild", nameof(Build));
            Patch(typeof(Preferences), "PlatformContainsKey", nameof(ContainsKey));
            Patch(typeof(Preferences), "PlatformRemove", nameof(Remove));
            Patch(typeof(Preferences), "PlatformClear", nameof(Clear));
            Patch(typeof(Preferences), "PlatformGet", nameof(Get), typeof(string));
            Patch(typeof(Preferences), "PlatformSet", nameof(Set), typeof(string));
            Patch(typeof(Connectivity), "get_PlatformNetworkAccess", nameof(Network));
            Patch(typeof(PhoneDialer), "get_IsSupported", nameof(True));
            Patch(typeof(PhoneDialer), "PlatformOpen", nameof(Dial));
            Patch(typeof(Xamarin.Essentials.Browser), "PlatformOpenAsync", nameof(OpenBrowser));
            Patch(typeof(Launcher), "PlatformTryOpenAsync", nameof(OpenBrowser));
            Patch(typeof(WebAuthenticator), "PlatformAuthenticateAsync", nameof(Authenticate));
            Patch(typeof(DeviceInfo), "GetManufacturer", nameof(Manufacturer));
            Patch(typeof(DeviceInfo), "GetModel", nameof(Model));
            Patch(typeof(DeviceInfo), "GetDeviceName", nameof(DeviceName));
            Patch(typeof(DeviceInfo), "GetVersionString", nameof(OSVersion));
            Patch(typeof(DeviceInfo), "GetPlatform", nameof(Platform));
        }

        private static Assembly AppAssembly => Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();

        private static bool PackageName(ref string __result) => Return(ref __result, AppAssembly.GetName().Name);
        private static bool AppName(ref string __result) => Return(ref __result, AppAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? AppAssembly.GetName().Name);
        private static bool VersionString(ref string __result) => Return(ref __result, AppAssembly.GetName().Version.ToString(3));
        private static bool Build(ref string __result) => Return(ref __result, AppAssembly.GetName().Version.Revision.ToString());
        private static bool Network(ref NetworkAccess __result) => Return(ref __result, NetworkAccess);
        private static bool True(ref bool __result) => Return(ref __result, true);
        private static bool Manufacturer(ref string __result) => Return(ref __result, "Headless");
        private static bool Model(ref string __result) => Return(ref __result, "Headless");
        private static bool DeviceName(ref string __result) => Return(ref __result, Environment.MachineName);
        private static bool OSVersion(ref string __result) => Return(ref __result, Environment.OSVersion.Version.ToString());
        private static bool Platform(ref DevicePlatform __result) => Return(ref __result, DevicePlatform.Create(Device.RuntimePlatform));

        private static bool Dial(string number)
        {
            DialedNumbers.Add(number);
            return false;
        }

        private static bool OpenBrowser(Uri uri, ref Task<bool> __result)
        {
            HeadlessPlatform.Services.OpenedUris.Add(uri);
            return Return(ref __result, Task.FromResult(true));
        }

        private static bool Authenticate(WebAuthenticatorOptions webAuthenticatorOptions, ref Task<WebAuthenticatorResult> __result)
        {
            return Return(ref __result, AuthenticateAsync(webAuthenticatorOptions));
        }

        private static async Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions options)
        {
            var callback = await Browser.SignInAsync(options.Url, options.CallbackUrl);
            if (callback == null)
                throw new TaskCanceledException("The user closed the browser.");
            return new WebAuthenticatorResult(callback);
        }

        private static bool ContainsKey(string key, string sharedName, ref bool __result) => Return(ref __result, Load(sharedName).ContainsKey(key));

        private static bool Get(string key, string defaultValue, string sharedName, ref string __result) =>
            Return(ref __result, Load(sharedName).TryGetValue(key, out var value) ? value : defaultValue);

        private static bool Set(string key, string value, string sharedName) => Save(sharedName, values => values[key] = value);
        private static bool Remove(string key, string sharedName) => Save(sharedName, values => values.Remove(key));
        private static bool Clear(string sharedName) => Save(sharedName, values => values.Clear());

        private static string PreferencesFile(string sharedName) => Path.Combine(DataFolder, (sharedName ?? "preferences") + ".json");

        private static Dictionary<string, string> Load(string sharedName)
        {
            lock (Gate)
            {
                var file = PreferencesFile(sharedName);
                return File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
                    : new Dictionary<string, string>();
            }
        }

        private static bool Save(string sharedName, Action<Dictionary<string, string>> change)
        {
            lock (Gate)
            {
                var values = Load(sharedName);
                change(values);
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(PreferencesFile(sharedName), JsonConvert.SerializeObject(values));
            }
            return false;
        }

        /// <summary>A prefix's answer in place of the original member.</summary>
        private static bool Return<T>(ref T result, T value)
        {
            result = value;
            return false;
        }
    }
}
