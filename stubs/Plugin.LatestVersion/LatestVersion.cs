// Stand-in for Plugin.LatestVersion: the installed version (the entry assembly's) is compared with
// the latest one published as plain text at LookupUrl; OpenAppInStore opens StoreUrl through
// Xamarin.Forms. Without a LookupUrl there is no store to ask and IsSupported is false.
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;
using Xamarin.Forms;

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }
        Task<string> GetLatestVersionNumber();
        Task<bool> IsUsingLatestVersion();
        Task OpenAppInStore();
    }
}

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();

        public static bool IsSupported => Current.LookupUrl != null;
    }

    public class LatestVersionImplementation : ILatestVersion
    {
        public Uri LookupUrl { get; set; }
        public Uri StoreUrl { get; set; }

        public string InstalledVersionNumber { get; set; } =
            (Assembly.GetEntryAssembly() ?? typeof(LatestVersionImplementation).Assembly).GetName().Version.ToString();

        public async Task<string> GetLatestVersionNumber()
        {
            using (var client = new HttpClient())
                return (await client.GetStringAsync(LookupUrl)).Trim();
        }

        public async Task<bool> IsUsingLatestVersion()
        {
            var latest = Version.Parse(await GetLatestVersionNumber());
            return Version.Parse(InstalledVersionNumber) >= latest;
        }

        public Task OpenAppInStore()
        {
            return Device.InvokeOnMainThreadAsync(() => Device.OpenUri(StoreUrl));
        }
    }
}
