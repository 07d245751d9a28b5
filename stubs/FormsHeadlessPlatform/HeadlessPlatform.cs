// Stand-in for the device platform that Forms.Init sets up on a phone: Xamarin.Forms' platform
// services for a process without a screen. The calling thread is the main thread; timers and the
// animation ticker run on thread-pool timers; opened URIs, alerts and action sheets are recorded,
// not shown, for the host to answer. Init also does the
// time tracker head's part: its IPlatformService and the device part of Xamarin.Essentials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHeadlessPlatform
{
    public static class HeadlessPlatform
    {
        private static bool initialized;

        public static HeadlessPlatformServices Services { get; private set; }

        /// <summary>Installs the platform services once; later calls only return them.</summary>
        public static HeadlessPlatformServices Init(string runtimePlatform = "Headless")
        {
            if (initialized)
                return Services;
            initialized = true;
            Services = new HeadlessPlatformServices(runtimePlatform);
            Device.PlatformServices = Services;
            Device.Info = new HeadlessDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, HeadlessResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Services, Page.AlertSignalName, (page, alert) => Services.Alerts.Add(alert));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Services, Page.ActionSheetSignalName, (page, sheet) => Services.ActionSheets.Add(sheet));
            DependencyService.RegisterSingleton<TimeTracker.Services.IPlatformService>(new HeadlessPlatformService());
            HeadlessDevice.Install();
            return Services;
        }

        /// <summary>
        /// What a phone head's LoadApplication does: every element the app shows gets its (here
        /// empty) renderer, so pages can show alerts, and the app is started (OnStart).
        /// </summary>
        public static void LoadApplication(Application application)
        {
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Render(application.MainPage);
            };
            application.ModalPushing += (s, e) => Render(e.Modal);
            Render(application.MainPage);
            application.SendStart();
        }

        private static void Render(Page page)
        {
            if (page == null)
                return;
            page.DescendantAdded += (s, e) => Enable(e.Element);
            Enable(page);
        }

        private static void Enable(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren)
                Enable(child);
        }
    }

    public class HeadlessPlatformServices : IPlatformServices
    {
        private readonly int mainThreadId = Thread.CurrentThread.ManagedThreadId;

        public HeadlessPlatformServices(string runtimePlatform)
        {
            RuntimePlatform = runtimePlatform;
        }

        public List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>The alerts and action sheets the pages show; the user answers one with its SetResult.</summary>
        public List<AlertArguments> Alerts { get; } = new List<AlertArguments>();
        public List<ActionSheetArguments> ActionSheets { get; } = new List<ActionSheetArguments>();

        public bool IsInvokeRequired => false;

        public string RuntimePlatform { get; }

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 17;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var client = new HttpClient();
            var response = await client.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on the headless platform.");

        public void OpenUriAction(Uri uri) => OpenedUris.Add(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>No native controls: every view measures as its explicit size requests, else zero.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(Math.Max(0, view.WidthRequest), Math.Max(0, view.HeightRequest)));
        }
    }

    internal class HeadlessTicker : Ticker
    {
        private Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => SendSignals(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    internal class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    internal class HeadlessResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
