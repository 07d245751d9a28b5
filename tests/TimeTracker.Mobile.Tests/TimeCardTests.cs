/*
 * Drives the app from launch to a screen of its menu and checks the time card's clock against the
 * HTTP server started by ServiceFixture. AppRun.OpenAsync starts that server and keeps its base
 * address in the static StandIn field, which every later HTTP call here prefixes. It then loads a
 * new App on the headless platform, which replaces IoC and Application.Current. Because of that,
 * each test's Dispose calls AppRun.Restore to put the fixture's container and application back.
 * TimeCardTests taps the page's buttons and polls the view model through UntilAsync until each
 * action has taken effect.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using FormsHeadlessPlatform;
using Plugin.Geolocator.Abstractions;
using Rg.Plugins.Popup.Services;
using TimeTracker.ViewModels;
using TimeTracker.Views;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>The app as the host starts it, signed in against the REST service stand-in, and a screen of Master's menu.</summary>
    public static class AppRun
    {
        /// <summary>
        /// Base address of the server run by the fixture, set by OpenAsync and used by ControlAsync
        /// and the sign-in post; it keeps the previous value when OpenAsync is called with
        /// freshStandIn false.
        /// </summary>
        public static string StandIn;

        /// <summary>The host's start: new App(), the user signs in on the login page, chooses firm 101 (Muster GmbH) and the menu entry.</summary>
        public static async Task<Page> OpenAsync(ServiceFixture service, string email, NavigationMenuPage menuEntry, bool freshStandIn = true)
        {
            // With freshStandIn false the server from an earlier call, and its data, is reused.
            if (freshStandIn)
                StandIn = service.StartStandIn();
            // The firm's settings are posted before the app starts, so the time card is enabled by
            // the time the menu is built.
            await ControlAsync("/stub/firms/101/settings", "{\"IsTimeCardEnabled\":true,\"GeoLocationSetting\":\"Y\"}");
            Settings.IsUserSignedIn = false;     // a new device: no user signed in
            var app = new App();
            HeadlessPlatform.LoadApplication(app);
            // The browser's leg of the sign-in (the code for the token) goes to the stand-in itself: the
            // fixture's server passes no redirects on. Then the app's own calls: token, user, firm.
            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                // Redirects are off so the 3xx answer stays in hand and its Location header
                // carries the code; for a Location ending in "?code=abc", Query is "?code=abc" and
                // the substring after the prefix is "abc".
                var answer = await http.PostAsync(StandIn + "/restservice/oauth2/authorize", new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string>
                {
                    ["Client_Id"] = API.ApiClient.CLIENT_ID ?? "", ["redirect_uri"] = "lanritix://", ["username"] = email, ["password"] = "Secret123!",
                }));
                // The code is exchanged through the app's own ApiClient, and the token is stored
                // in Settings, where the later API calls read it.
                var token = await IoC.Get<API.ApiClient>().GetOAuthTokenAsync(answer.Headers.Location.Query.Substring("?code=".Length));
                Settings.AccessToken = token.AccessToken;
                Settings.AccessTokenType = token.TokenType;
            }
            var user = await IoC.Get<API.ApiClient>().GetUserAsync();
            // Every firm except 101 is dropped, so CheckFirmAsync is handed a single firm to sign
            // in with.
            user.Firms.RemoveAll(f => f.FirmId != 101);
            await ((LoginViewModel)CurrentPage().BindingContext).CheckFirmAsync(user);
            // The firm check ends by putting a FlyoutPage in as MainPage; the master view model is
            // only read after that has happened.
            await UntilAsync(() => app.MainPage is FlyoutPage);
            var master = (MasterViewModel)app.MainPage.BindingContext;
            // A ListView is built only to carry the selected menu item, the shape in which
            // SelectedMenuItem takes it.
            await master.SelectedMenuItem(new ListView { SelectedItem = master.MenuItems.Single(i => i.Page == menuEntry) });
            // Returns once the opened page has no BaseViewModel or its view model is no longer
            // busy loading.
            await UntilAsync(() => !(CurrentPage().BindingContext is BaseViewModel vm) || !vm.IsBusy);
            return CurrentPage();
        }

        /// <summary>The fixture's container and application again, for the tests that use them.</summary>
        public static void Restore(ServiceFixture service)
        {
            // OpenAsync's new App replaced these IoC delegates; they are pointed back at the
            // fixture's container so later tests resolve from it.
            IoC.GetInstance = service.Container.GetInstance;
            IoC.GetAllInstances = type => service.Container.GetAllInstances(type, null);
            IoC.BuildUp = service.Container.BuildUp;
            // Constructing an Application makes it Application.Current in Xamarin.Forms, so the
            // fixture's navigation page is the main page again.
            new Application { MainPage = service.NavigationPage };
        }

        public static Page CurrentPage()
        {
            var main = Application.Current.MainPage;
            // With a flyout the visible page sits in its Detail, otherwise in MainPage itself; the
            // cast throws if neither is a NavigationPage.
            var navigation = main is FlyoutPage flyout ? flyout.Detail : main;
            return ((NavigationPage)navigation).CurrentPage;
        }

        /// <summary>The text of the message popup shown last, closed.</summary>
        public static async Task<string> PopupTextAsync()
        {
            // Waits until at least one popup is open, then reads the topmost one and pops it, so
            // the next check starts with one popup fewer.
            await UntilAsync(() => PopupNavigation.Instance.PopupStack.Any());
            var popup = PopupNavigation.Instance.PopupStack.Last();
            // Label texts are joined by single spaces in tree order and empty labels are skipped;
            // labels "You are not clocked in." and "" give "You are not clocked in.".
            var text = string.Join(" ", Labels(popup).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)));
            await PopupNavigation.Instance.PopAsync();
            return text;
        }

        /// <summary>
        /// Depth first: the element itself if it is a Label, then every label below it through its
        /// logical children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Label> Labels(Element element) =>
            (element is Label label ? new[] { label } : Enumerable.Empty<Label>())
                .Concat(((IElementController)element).LogicalChildren.SelectMany(Labels));

        public static async Task ControlAsync(string path, string json)
        {
            // Any answer outside the success range throws, which fails the test at the call that
            // set up the server.
            using (var http = new HttpClient())
                (await http.PostAsync(StandIn + path, new StringContent(json, Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
        }

        public static async Task UntilAsync(Func<bool> condition)
        {
            // At most 400 checks 25 ms apart, so about 10 seconds before it gives up.
            for (int i = 0; i < 400 && !condition(); i++)
                await Task.Delay(25);
            // The condition is asserted once more, so a timeout fails the test instead of letting
            // it go on in the wrong state.
            Assert.True(condition());
        }
    }

    /// <summary>
    /// xUnit shares the "Service" collection's fixture among its classes and runs their tests one
    /// after another, which the static StandIn and IoC state depend on.
    /// </summary>
    [Collection("Service")]
    public class TimeCardTests : IDisposable
    {
        private readonly ServiceFixture _service;

        public TimeCardTests(ServiceFixture service)
        {
            _service = service;
        }

        /// <summary>
        /// Runs after each test and puts back what OpenAsync replaced.
        /// </summary>
        public void Dispose() => AppRun.Restore(_service);

        /// <summary>
        /// The geolocator is given a position before the app opens, since the clock actions are
        /// taken with geolocation enabled by the firm settings.
        /// </summary>
        [Fact]
        public async Task Clock_in_break_and_clock_out_fill_the_time_card_and_its_summary()
        {
            ((HeadlessPlatformService)DependencyService.Get<Services.IPlatformService>()).Geolocator.Position = new Position(52.52, 13.405);
            var page = (TimeCardView)await AppRun.OpenAsync(_service, "ben@example.com", NavigationMenuPage.TimeCard);
            var card = (TimeCardViewModel)page.BindingContext;
            Assert.Equal("Clocked Out", card.StatusLabel);

            // Each tap waits on the state it should reach, because the button's action finishes
            // asynchronously.
            await TapAsync(page, "clockInButton", () => card.IsClockedIn);
            Assert.StartsWith("Clocked In since", card.StatusLabel);
            await TapAsync(page, "breakInButton", () => card.IsOnBreak);
            await TapAsync(page, "breakOutButton", () => !card.IsOnBreak);
            // Clocking out also fills the summary, so the wait covers both.
            await TapAsync(page, "clockOutButton", () => !card.IsClockedIn && card.SummaryLabel != null);

            // The break splits the day into a clocked-in item, the break and a second clocked-in
            // item.
            Assert.Equal(new[] { "Clocked in", "Break", "Clocked in" }, card.Items.Select(i => i.Name));
            // The taps follow each other within seconds, so every item and the summary show zero
            // hours and minutes.
            Assert.All(card.Items, i => Assert.Equal("0h 0m", i.TotalForDisplay));
            Assert.Equal("Clocked Out", card.StatusLabel);
            Assert.Equal("Today: 0h 0m worked, 0h 0m break", card.SummaryLabel);

            // The done check is true at once; the wait for the refusal lies in PopupTextAsync.
            await TapAsync(page, "clockOutButton", () => true);
            Assert.Equal("You are not clocked in.", await AppRun.PopupTextAsync());
            // A row is built from the list's item template and bound to the break item, to check
            // what the list would show for it.
            var row = (ViewCell)page.FindByName<ListView>("itemsList").ItemTemplate.CreateContent();
            row.BindingContext = card.Items[1];
            Assert.Contains(((Grid)row.View).Children.OfType<Label>(), l => l.Text == "Break");
        }

        [Fact]
        public void The_clock_refuses_actions_that_do_not_fit_its_state()
        {
            // CheckAction returns null when the action fits the current items and the refusal text
            // otherwise.
            var card = new TimeCardViewModel();
            Assert.Null(card.CheckAction(Models.GeolocationAction.ClockIn));
            Assert.Equal("You are not clocked in.", card.CheckAction(Models.GeolocationAction.BreakIn));

            // A single item with no End counts as clocked in.
            card.Items = new System.Collections.Generic.List<Models.TimeCardItem> { new Models.TimeCardItem { Start = DateTime.Now } };
            Assert.Equal("You are already clocked in.", card.CheckAction(Models.GeolocationAction.ClockIn));
            Assert.Equal("You are not on a break.", card.CheckAction(Models.GeolocationAction.BreakOut));
            Assert.Null(card.CheckAction(Models.GeolocationAction.BreakIn));

            // A closed work item followed by an open break item counts as being on a break;
            // clocking out is still allowed then.
            card.Items = new System.Collections.Generic.List<Models.TimeCardItem>
            {
                new Models.TimeCardItem { Start = DateTime.Today.AddHours(9), End = DateTime.Today.AddHours(12) },
                new Models.TimeCardItem { Start = DateTime.Today.AddHours(12).AddMinutes(5), IsBreak = true },
            };
            Assert.Equal("You are already on a break.", card.CheckAction(Models.GeolocationAction.BreakIn));
            Assert.Null(card.CheckAction(Models.GeolocationAction.ClockOut));
            // The status label shows the break's start in the current culture's "h:mmtt" format.
            Assert.Equal("On a Break since " + DateTime.Today.AddHours(12).AddMinutes(5).ToString("h:mmtt"), card.StatusLabel);
        }

        /// <summary>A tap on the page's button: its action message runs the view model's method.</summary>
        private static async Task TapAsync(Page page, string button, Func<bool> done)
        {
            ((IButtonController)page.FindByName<Button>(button)).SendClicked();
            // Waits for the action's effect, since SendClicked only starts the action message.
            await AppRun.UntilAsync(done);
        }
    }
}
