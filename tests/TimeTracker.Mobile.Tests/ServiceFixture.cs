/*
 * Sets up on this machine what the app's start would: the headless platform, settings in a
 * per-fixture temp folder, a local HTTP server on a free loopback port, and a Caliburn.Micro
 * container with the services the app resolves. Requests to "/api/" paths are answered from Routes
 * when a handler is registered. All other requests are forwarded to the ApiHost server once
 * StartStandIn has run, and get a JSON 404 before that. Every request is logged to Requests.
 * NewDataService swaps in a fresh database, and StartStandIn restarts the backing server and
 * empties Routes. One instance is shared by the "Service" collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using FormsHeadlessPlatform;
using Microsoft.AspNetCore.Builder;
using TimeTracker.API;
using TimeTracker.Services;
using Xamarin.Forms;
using TimeTrackerApi;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>
    /// What the app's start does, on this machine: the headless platform, settings in a temp
    /// file pointing the service and login addresses at a local HTTP server on 127.0.0.1, and the
    /// IoC container with the services the API client and the data service look up. The server
    /// answers from Routes, else passes the call on to the REST service stand-in once started.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// The name is unique per fixture, so the settings, log and database files of separate runs
        /// never share a folder.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "tt-mobile-" + Guid.NewGuid().ToString("N"));

        /// <summary>Answers by path below the base address (without the query): status and JSON body.</summary>
        public ConcurrentDictionary<string, Func<HttpListenerRequest, (int Status, string Body)>> Routes { get; } =
            new ConcurrentDictionary<string, Func<HttpListenerRequest, (int, string)>>();

        /// <summary>
        /// Each entry is the method, the path with any "/api/" prefix removed, and the raw query,
        /// for example "GET projects?page=1".
        /// </summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        /// <summary>The REST service stand-in (stubs/TimeTrackerApi), fresh from StartStandIn.</summary>
        public WebApplication StandIn { get; private set; }

        /// <summary>
        /// Redirects are not followed, so a 3xx from the login server reaches the app with its
        /// Location header.
        /// </summary>
        private static readonly HttpClient Forwarder = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        public SimpleContainer Container { get; } = new SimpleContainer();
        public NavigationPage NavigationPage { get; }

        public ServiceFixture()
        {
            // The headless platform has to be initialised before any Xamarin.Forms page or
            // Application is created below.
            HeadlessPlatform.Init();
            Directory.CreateDirectory(Folder);
            // The settings path is set before Reload so that values load from, and save to, the
            // temp file rather than the app's own.
            Settings.FilePath = Path.Combine(Folder, "settings.json");
            Settings.Reload();
            Microsoft.AppCenter.AppCenterLog.FilePath = Path.Combine(Folder, "appcenter.log");

            var port = FreePort();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            // The serve loop runs in the background until Dispose stops the listener.
            Task.Run(ServeAsync);
            Settings.ApiBaseUrl = $"http://127.0.0.1:{port}/api/";
            Settings.LoginApiBaseUrl = $"http://127.0.0.1:{port}/oauth2/";

            NavigationPage = new NavigationPage(new ContentPage());
            // The Application is created for its side effect of becoming the current Forms
            // application with this navigation page as its main page.
            new Application { MainPage = NavigationPage };

            Container.Instance(Container);
            Container.Singleton<IEventAggregator, EventAggregator>();
            Container.Singleton<ApiClient>();
            Container.Singleton<NavigatedParamsService>();
            Container.Instance<INavigationService>(new NavigationPageAdapter(NavigationPage));
            // Caliburn.Micro's static IoC is routed to this container, so IoC.Get calls in app
            // code resolve the registrations above.
            IoC.GetInstance = Container.GetInstance;
            IoC.GetAllInstances = type => Container.GetAllInstances(type, null);
            IoC.BuildUp = Container.BuildUp;
        }

        /// <summary>A data service on a new database file, registered as the one the helpers look up.</summary>
        public DataService NewDataService(out string databasePath)
        {
            databasePath = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".db3");
            var dataService = new DataService(IoC.Get<ApiClient>(), databasePath);
            // The previous DataService registration is removed first, so the container holds only
            // the new instance.
            Container.UnregisterHandler(typeof(DataService), null);
            Container.Instance(dataService);
            return dataService;
        }

        /// <summary>Starts a stand-in with its seed data and clears Routes, so every call reaches it.</summary>
        public string StartStandIn()
        {
            // Any earlier server is stopped before a new one is created, so each call starts from
            // seed data.
            StandIn?.StopAsync().GetAwaiter().GetResult();
            // Port 0 lets the OS choose the port, and the address actually bound is read back from
            // Urls.
            StandIn = ApiHost.Create("http://127.0.0.1:0");
            StandIn.StartAsync().GetAwaiter().GetResult();
            Routes.Clear();
            return StandIn.Urls.First();
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose stops the listener, GetContextAsync throws, and returning here ends
                // the loop.
                try { context = await _listener.GetContextAsync(); }
                catch { return; }

                var api = context.Request.Url.AbsolutePath.StartsWith("/api/");
                // Example: "/api/projects" gives "projects" with api true, while "/oauth2/token"
                // gives "oauth2/token" with api false.
                var path = context.Request.Url.AbsolutePath.Substring(api ? "/api/".Length : 1);
                Requests.Enqueue(context.Request.HttpMethod + " " + path + context.Request.Url.Query);
                // Routes applies only to "/api/" paths. Other paths, and api paths with no route,
                // go to the server under ApiHost.Api or "/restservice/", so "/oauth2/token" is
                // sent to "/restservice/oauth2/token".
                var (status, body) = api && Routes.TryGetValue(path, out var route) ? route(context.Request)
                    : StandIn != null ? await ForwardAsync(context.Request, (api ? ApiHost.Api + "/" : "/restservice/") + path + context.Request.Url.Query, context.Response)
                    : (404, "{\"Error\":\"Not found\"}");
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                // The reply is always labelled JSON and written as UTF-8, including forwarded
                // bodies.
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private async Task<(int, string)> ForwardAsync(HttpListenerRequest request, string pathAndQuery, HttpListenerResponse reply)
        {
            var message = new HttpRequestMessage(new HttpMethod(request.HttpMethod), StandIn.Urls.First() + pathAndQuery);
            if (request.Headers["Authorization"] != null)
                message.Headers.TryAddWithoutValidation("Authorization", request.Headers["Authorization"]);
            if (request.HasEntityBody)
            {
                message.Content = new StreamContent(request.InputStream);
                // A request body is streamed through unread, together with its content type.
                message.Content.Headers.TryAddWithoutValidation("Content-Type", request.ContentType);
            }
            using (var response = await Forwarder.SendAsync(message))
            {
                // The login server's redirect to the app's callback address.
                reply.RedirectLocation = response.Headers.Location?.OriginalString;
                return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
            }
        }

        private static int FreePort()
        {
            // Binding to port 0 makes the OS assign a free port, which is read and then released
            // for the HttpListener to use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Stop();
            StandIn?.StopAsync().GetAwaiter().GetResult();
            // A failure to delete the folder, for example because a file is still open, is
            // ignored.
            try { Directory.Delete(Folder, true); } catch { }
        }
    }

    /// <summary>
    /// xUnit creates one ServiceFixture for every test class in the "Service" collection and runs
    /// those classes one after another.
    /// </summary>
    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
