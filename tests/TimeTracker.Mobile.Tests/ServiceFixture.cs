using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using FormsHeadlessPlatform;
using TimeTracker.API;
using TimeTracker.Services;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>
    /// What the app's start does, on this machine: the headless platform, settings in a temp
    /// file pointing the service address at a local HTTP server on 127.0.0.1, and the IoC
    /// container with the services the API client and the data service look up.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "tt-mobile-" + Guid.NewGuid().ToString("N"));

        /// <summary>Answers by path below the base address (without the query): status and JSON body.</summary>
        public ConcurrentDictionary<string, Func<HttpListenerRequest, (int Status, string Body)>> Routes { get; } =
            new ConcurrentDictionary<string, Func<HttpListenerRequest, (int, string)>>();

        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        public SimpleContainer Container { get; } = new SimpleContainer();
        public NavigationPage NavigationPage { get; }

        public ServiceFixture()
        {
            HeadlessPlatform.Init();
            Directory.CreateDirectory(Folder);
            Settings.FilePath = Path.Combine(Folder, "settings.json");
            Settings.Reload();
            Microsoft.AppCenter.AppCenterLog.FilePath = Path.Combine(Folder, "appcenter.log");

            var port = FreePort();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            Task.Run(ServeAsync);
            Settings.ApiBaseUrl = $"http://127.0.0.1:{port}/api/";

            NavigationPage = new NavigationPage(new ContentPage());
            new Application { MainPage = NavigationPage };

            Container.Instance(Container);
            Container.Singleton<IEventAggregator, EventAggregator>();
            Container.Singleton<ApiClient>();
            Container.Singleton<NavigatedParamsService>();
            Container.Instance<INavigationService>(new NavigationPageAdapter(NavigationPage));
            IoC.GetInstance = Container.GetInstance;
            IoC.GetAllInstances = type => Container.GetAllInstances(type, null);
            IoC.BuildUp = Container.BuildUp;
        }

        /// <summary>A data service on a new database file, registered as the one the helpers look up.</summary>
        public DataService NewDataService(out string databasePath)
        {
            databasePath = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".db3");
            var dataService = new DataService(IoC.Get<ApiClient>(), databasePath);
            Container.UnregisterHandler(typeof(DataService), null);
            Container.Instance(dataService);
            return dataService;
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch { return; }

                var path = context.Request.Url.AbsolutePath.Substring("/api/".Length);
                Requests.Enqueue(context.Request.HttpMethod + " " + path + context.Request.Url.Query);
                var (status, body) = Routes.TryGetValue(path, out var route) ? route(context.Request) : (404, "{\"Error\":\"Not found\"}");
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Stop();
            try { Directory.Delete(Folder, true); } catch { }
        }
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
