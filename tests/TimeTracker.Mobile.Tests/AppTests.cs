using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using FormsHeadlessPlatform;
using Microsoft.Extensions.DependencyInjection;
using Plugin.LatestVersion;
using TimeTracker.Controls;
using TimeTracker.ViewModels;
using TimeTracker.Views;
using TimeTrackerApi;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>
    /// The app started as the README's host example starts it (headless platform, new App(), the
    /// pages rendered), against the REST service stand-in; taps as a user makes them.
    /// </summary>
    [Collection("Service")]
    public sealed class AppTests : IDisposable
    {
        private readonly ServiceFixture _service;
        /// <summary>
        /// Both field initializers run before the constructor loads a new App, so they hold the
        /// previous application and container for Dispose to restore.
        /// </summary>
        private readonly Application _fixtureApp = Application.Current;
        private readonly Func<Type, string, object> _fixtureIoC = IoC.GetInstance;
        private readonly string _standIn;

        /// <summary>
        /// The Settings resets come before LoadApplication, so every test begins signed out, with
        /// no access token and a single firm, whatever the previous test left.
        /// </summary>
        public AppTests(ServiceFixture service)
        {
            _service = service;
            // The base address StartStandIn returns, used to post stub setup such as a firm's
            // trial end.
            _standIn = service.StartStandIn();
            HeadlessDevice.DataFolder = service.Folder;
            Settings.IsUserSignedIn = false;
            Settings.AccessToken = null;
            Settings.HasSeveralFirms = false;
            App.EnableMultiTimers = false;
            HeadlessPlatform.LoadApplication(new App());
        }

        public void Dispose()
        {
            IoC.GetInstance = _fixtureIoC;
            Application.Current = _fixtureApp;
        }

        /// <summary>
        /// A modal page wins over everything else; otherwise a flyout's detail is used, and then a
        /// navigation page's current page. For example, a MasterView whose detail is a
        /// NavigationPage showing SettingsView yields SettingsView.
        /// </summary>
        private static Page Top
        {
            get
            {
                var page = Application.Current.MainPage;
                if (page.Navigation.ModalStack.LastOrDefault() is Page modal)
                    return modal;
                page = (page as FlyoutPage)?.Detail ?? page;
                return (page as NavigationPage)?.CurrentPage ?? page;
            }
        }

        /// <summary>
        /// Depth-first and pre-order: the root itself is tested before its logical children, and
        /// the first match is returned. With no predicate any T matches, and null comes back when
        /// nothing does.
        /// </summary>
        private static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            root is T found && (match == null || match(found)) ? found
            : ((IElementController)root).LogicalChildren.Select(c => Find(c, match)).FirstOrDefault(c => c != null);

        /// <summary>
        /// Matches on the start of the cm:Message.Attach text, so "OkAsync" finds the button whose
        /// attached action begins with that method name; null if there is none.
        /// </summary>
        private static Button Button(Page page, string action) => Find<Button>(page, b => Message.GetAttach(b)?.StartsWith(action) == true);

        /// <summary>
        /// The row index is that of the first ItemsSource item the predicate accepts. The dynamic
        /// parameter lets the lambda read item members such as Firm or Title without a cast; with
        /// no match FindIndex gives -1.
        /// </summary>
        private static void TapRow(ListView list, Func<dynamic, bool> match) =>
            list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().FindIndex(i => match(i)), null);

        /// <summary>
        /// Polls up to 100 times with 100 ms pauses, roughly ten seconds, then asserts one last
        /// check so a timeout fails the test rather than passing silently.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(100);
            Assert.True(condition());
        }

        /// <summary>The user types name and password in the login server's form the sign-in opens.</summary>
        private static async Task SignInAsync(string email, string password, string firm = null)
        {
            // Set before the click, so the headless browser has the credentials ready when sign-in
            // opens the login form.
            HeadlessDevice.Browser.UserName = email;
            HeadlessDevice.Browser.Password = password;
            ((LoginView)Top).FindByName<Button>("SignIn").SendClicked();
            // Only users with several firms get the firm selection. The wait for ItemsSource
            // matters because TapRow casts ItemsSource and would fail while it is still null.
            if (firm != null)
            {
                await WaitFor(() => Top is FirmSelectView view && Find<ListView>(view).ItemsSource != null);
                TapRow(Find<ListView>(Top), i => i.Firm.FirmName == firm);
            }
        }

        /// <summary>
        /// Waits for the MasterView with no modal left, because the flyout list is only reachable
        /// then. It taps the row whose Title matches and does not wait for the page to open.
        /// </summary>
        private static async Task OpenMenuAsync(string title)
        {
            await WaitFor(() => Application.Current.MainPage is MasterView && Top.Navigation.ModalStack.Count == 0);
            TapRow(Find<ListView>(((MasterView)Application.Current.MainPage).Flyout), i => i.Title == title);
        }

        [Fact]
        public async Task A_wrong_password_is_refused_on_the_login_page()
        {
            await SignInAsync("anna@example.com", "wrong");

            // The refusal is seen as the login server's page text containing Auth.WrongLogin,
            // while the app stays on LoginView with no token stored.
            await WaitFor(() => HeadlessDevice.Browser.PageText?.Contains(Auth.WrongLogin) == true);
            Assert.IsType<LoginView>(Top);
            Assert.Null(Settings.AccessToken);
            // the help line under the form opens the dialer with its number
            ((LoginViewModel)Top.BindingContext).HelpCallCommand.Execute(null);
            Assert.Equal("18005550100", HeadlessDevice.DialedNumbers.Last());
        }

        [Fact]
        public async Task A_user_of_two_firms_chooses_one_and_gets_its_menu_and_data()
        {
            // The firm is picked by name on the firm selection list that appears because this user
            // has two firms.
            await SignInAsync("anna@example.com", "Secret123!", "Beispiel AG");

            await WaitFor(() => Application.Current.MainPage is MasterView);
            Assert.Equal("102", Settings.FirmId);
            Assert.True(Settings.IsInitialSyncCompleted);
            Assert.False(Application.Current.MainPage.FindByName<Grid>("leftBanner").IsVisible);
            // With several firms the menu offers switching firms, while the team time entries
            // entry is absent for this user.
            var menu = ((MasterViewModel)Application.Current.MainPage.BindingContext).MenuItems.Select(i => i.Page).ToList();
            Assert.Contains(NavigationMenuPage.SwitchFirm, menu);
            Assert.DoesNotContain(NavigationMenuPage.ManageTeamTimeEntries, menu);
        }

        /// <summary>The full sync loads the whole of the firm's data, whatever was synced before on the device.</summary>
        [Fact]
        public async Task Another_firm_and_a_new_sign_in_get_all_their_clients()
        {
            await Task.Delay(1000);
            await SignInAsync("anna@example.com", "Secret123!", "Muster GmbH");
            // Switching firms through the menu brings back the firm selection; tapping the other
            // firm starts a full sync for it.
            await OpenMenuAsync(Res.Res.Master_SwitchFirms);
            await WaitFor(() => Top is FirmSelectView view && Find<ListView>(view).ItemsSource != null);
            TapRow(Find<ListView>(Top), i => i.Firm.FirmName == "Beispiel AG");
            await WaitFor(() => Application.Current.MainPage is MasterView && Settings.FirmId == "102");
            // Only the second firm's single client remains, so the first firm's cached clients
            // were replaced, not merged.
            Assert.Equal(new[] { "Contoso" }, Clients());

            await OpenMenuAsync(Res.Res.Common_Logout);
            // Logout first asks for confirmation. The wait looks for a still-pending alert with
            // that title, and answering it true confirms.
            await WaitFor(() => HeadlessPlatform.Services.Alerts.Any(a => a.Title == Res.Res.Common_Logout && !a.Result.Task.IsCompleted));
            HeadlessPlatform.Services.Alerts.Last().SetResult(true);
            await WaitFor(() => Top is LoginView);
            // This user belongs to one firm, so no firm is chosen and the app goes straight to the
            // menu.
            await SignInAsync("ben@example.com", "Secret123!");
            await WaitFor(() => Application.Current.MainPage is MasterView);
            Assert.Contains("Acme", Clients());
        }

        /// <summary>
        /// Reads from the DataService the current app's IoC resolves, giving the distinct names of
        /// the clients in the active client-project list.
        /// </summary>
        private static string[] Clients() => IoC.Get<Services.DataService>().GetActiveClientProjects().Select(c => c.ClientName).Distinct().ToArray();

        [Fact]
        public async Task The_menu_opens_settings_and_the_debug_log_and_syncs()
        {
            await SignInAsync("anna@example.com", "Secret123!", "Muster GmbH");
            await OpenMenuAsync("Settings");
            await WaitFor(() => Top is SettingsView);
            var settings = Top;
            // The version label reads the app's version, which the test expects to begin with
            // 1.0.0.
            Assert.StartsWith("1.0.0", settings.FindByName<Label>("Version").Text);
            // Toggling the switch writes through to Settings at once, which the next assertion
            // checks without any save step.
            settings.FindByName<Switch>("AskBeforeDelete").IsToggled = !Settings.AskBeforeDelete;
            Assert.Equal(settings.FindByName<Switch>("AskBeforeDelete").IsToggled, Settings.AskBeforeDelete);
            Assert.Equal(Theme.COLOR_LEFT_BAR_BACKGROUND_GREEN, ((MasterViewModel)Application.Current.MainPage.BindingContext).MenuItems.Single(i => i.Page == NavigationMenuPage.Settings).Color);

            await OpenMenuAsync("Debug");
            await WaitFor(() => Top is DebugLogView);
            // Opening an entry from the menu leaves a single page on the detail stack rather than
            // pushing onto the previous one.
            Assert.Single(Top.Navigation.NavigationStack);

            var synced = Settings.LastSyncDate;
            await Task.Delay(1000);
            (Find<ImageButton>(((MasterView)Application.Current.MainPage).Flyout)).SendClicked();
            await WaitFor(() => Settings.LastSyncDate > synced);
        }

        [Fact]
        public async Task Changing_the_password_needs_the_new_one_twice_alike()
        {
            await SignInAsync("anna@example.com", "Secret123!", "Muster GmbH");
            await OpenMenuAsync("Settings");
            await WaitFor(() => Top is SettingsView);
            Top.FindByName<Button>("ChangePassword").SendClicked();
            await WaitFor(() => Top is ChangePasswordView);
            var page = Top;
            // Zip pairs the texts with the entries in tree order: current password, new password,
            // then its repetition, which deliberately differs here.
            var fields = new[] { "Secret123!", "Better456!", "Better457!" }.Zip(Fields(page)).ToList();
            fields.ForEach(f => f.Second.Text = f.First);

            Button(page, "ChangePasswordAsync").SendClicked();
            // The mismatch is reported in InfoMessage right after the click, with the page still
            // shown and nothing sent.
            Assert.Equal(Res.Res.Common_PasswordRe_PasswordNotMatch, ((ChangePasswordViewModel)page.BindingContext).InfoMessage);

            fields[2].Second.Text = "Better456!";
            Button(page, "ChangePasswordAsync").SendClicked();
            await WaitFor(() => Top is SettingsView);
            Assert.Equal("Better456!", _service.StandIn.Services.GetRequiredService<Store>().FindUser("anna@example.com").Password);
        }

        /// <summary>
        /// Collects every ExEntryControl in tree order and does not search inside one, since an
        /// entry returns only itself.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<ExEntryControl> Fields(Element element) =>
            element is ExEntryControl entry ? new[] { entry } : ((IElementController)element).LogicalChildren.SelectMany(Fields);

        [Fact]
        public async Task Logging_out_after_confirming_returns_to_the_login()
        {
            await SignInAsync("ben@example.com", "Secret123!");
            await OpenMenuAsync("Logout");
            await WaitFor(() => HeadlessPlatform.Services.Alerts.Any(a => a.Title == Res.Res.Common_Logout && !a.Result.Task.IsCompleted));
            HeadlessPlatform.Services.Alerts.Last().SetResult(true);

            await WaitFor(() => Top is LoginView);
            Assert.Null(Settings.AccessToken);
            Assert.False(Settings.IsUserSignedIn);
            // An empty token list in the Store shows that logging out also ended the session at
            // the service, not only in Settings.
            Assert.Empty(_service.StandIn.Services.GetRequiredService<Store>().Tokens);
        }

        [Fact]
        public async Task A_firm_whose_trial_has_ended_shows_the_trial_screen()
        {
            using (var http = new HttpClient())
                (await http.PostAsJsonAsync(_standIn + "/stub/firms/101/trialend", new { date = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") })).EnsureSuccessStatusCode();

            await SignInAsync("ben@example.com", "Secret123!");

            await WaitFor(() => Top is TrialPeriodExpiredView);
            Assert.IsNotType<MasterView>(Application.Current.MainPage);
        }

        [Fact]
        public async Task A_forgotten_password_is_replaced_by_a_temporary_one()
        {
            // Opens the screen straight through the navigation service, with no sign-in.
            await IoC.Get<INavigationService>().For<ForgotPasswordViewModel>().Navigate();
            var page = Top;
            var email = Find<ExEntryControl>(page);
            // "ben@" fails the email check, so InfoMessage is set and no request is made.
            email.Text = "ben@";
            Button(page, "OkAsync").SendClicked();
            Assert.Equal(Res.Res.Login_EmailNotValid, ((ForgotPasswordViewModel)page.BindingContext).InfoMessage);

            email.Text = "ben@example.com";
            Button(page, "OkAsync").SendClicked();
            await WaitFor(() => Top is Popups.MessagePopup);
            Assert.StartsWith("Tmp-", _service.StandIn.Services.GetRequiredService<Store>().FindUser("ben@example.com").Password);
        }

        [Fact]
        public async Task A_newer_version_in_the_store_opens_the_update_screen()
        {
            _service.Routes["latest"] = request => (200, "99.0");
            CrossLatestVersion.Current.LookupUrl = new Uri(Settings.ApiBaseUrl + "latest");
            CrossLatestVersion.Current.StoreUrl = new Uri("market://details?id=timetracker");
            try
            {
                // SendStart raises the app's start event; the update screen then shows the
                // looked-up version.
                Application.Current.SendStart();
                await WaitFor(() => Top is Views.Common.UpdateAppView && ((ViewModels.Common.UpdateAppViewModel)Top.BindingContext).LatestVer == "99.0");
                ((ViewModels.Common.UpdateAppViewModel)Top.BindingContext).UpdateCommand.Execute(null);
                await WaitFor(() => HeadlessPlatform.Services.OpenedUris.Contains(CrossLatestVersion.Current.StoreUrl));
            }
            finally
            {
                // Runs even when the test fails, so later tests that start the app do not look up
                // versions against this route.
                CrossLatestVersion.Current.LookupUrl = null;
            }
        }
    }
}
