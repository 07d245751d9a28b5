/*
 * Drives the time entry, break and time-off screens through the app's own pages and checks both
 * the view models and the rows held by the server's Store. Each test gets a new class instance,
 * whose constructor starts a fresh server and loads a new App signed out. OpenAsync signs in
 * through the login page, picks firm 101 when the firm choice appears, and opens a menu entry.
 * Tap, TapRow and PickAsync then act as a user would, and WaitFor polls until the page or data has
 * changed. Dispose puts back the IoC resolver and application captured by the field initializers,
 * because App replaces both.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using FormsHeadlessPlatform;
using Microsoft.Extensions.DependencyInjection;
using TimeTracker.API;
using TimeTracker.Controls;
using TimeTracker.Popups;
using TimeTracker.ViewModels;
using TimeTracker.Views;
using TimeTrackerApi;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>
    /// The time entry, break and time-off screens, through the app started as the host
    /// example starts it, signed in to firm 101 against the REST service stand-in; taps as a user makes them.
    /// </summary>
    [Collection("Service")]
    public sealed class TimeEntryScreensTests : IDisposable
    {
        private readonly ServiceFixture _service;
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the fixture's
        /// application and resolver from before LoadApplication replaces them.
        /// </summary>
        private readonly Application _fixtureApp = Application.Current;
        private readonly Func<Type, string, object> _fixtureIoC = IoC.GetInstance;

        public TimeEntryScreensTests(ServiceFixture service)
        {
            _service = service;
            // A new server for every test, so the three time entries in firm 101 and the other
            // rows the tests count start out the same each time.
            service.StartStandIn();
            // The settings are reset so the new App starts at the login page with no token and a
            // single timer.
            Settings.IsUserSignedIn = false;
            Settings.AccessToken = null;
            Settings.HasSeveralFirms = false;
            App.EnableMultiTimers = false;
            HeadlessPlatform.LoadApplication(new App());
        }

        /// <summary>The fixture's container and application again, the user signed out (as a new start finds it).</summary>
        public void Dispose()
        {
            // The user is signed out again, so a later start finds the same state as this one.
            Settings.IsUserSignedIn = false;
            IoC.GetInstance = _fixtureIoC;
            Application.Current = _fixtureApp;
        }

        /// <summary>
        /// The page in view: the flyout's Detail if there is one, then that navigation page's
        /// current page, else the page itself; unlike AppRun.CurrentPage it never casts.
        /// </summary>
        private static Page Top
        {
            get
            {
                var page = Application.Current.MainPage;
                page = (page as FlyoutPage)?.Detail ?? page;
                return (page as NavigationPage)?.CurrentPage ?? page;
            }
        }

        /// <summary>
        /// Depth-first search through logical children; it returns the first element of type T that
        /// passes match, or null when none does.
        /// </summary>
        private static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            root is T found && (match == null || match(found)) ? found
            : ((IElementController)root).LogicalChildren.Select(c => Find(c, match)).FirstOrDefault(c => c != null);

        /// <summary>
        /// Finds the first button whose Caliburn Message.Attach text starts with the action's name
        /// and clicks it; if no button matches, the call on null throws.
        /// </summary>
        private static void Tap(string action) => Find<Button>(Top, b => Message.GetAttach(b)?.StartsWith(action) == true).SendClicked();

        private static async Task WaitFor(Func<bool> condition)
        {
            // At most 100 checks 100 ms apart, so about 10 seconds.
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(100);
            // Asserted once more so a timeout fails here.
            Assert.True(condition());
        }

        /// <summary>Signs in as the user (Anna: firm 101) and opens the screen of the menu entry.</summary>
        private async Task<T> OpenAsync<T>(string email, string menu) where T : BaseViewModel
        {
            // The headless browser answers the sign-in with these credentials when the SignIn
            // button starts it.
            HeadlessDevice.Browser.UserName = email;
            HeadlessDevice.Browser.Password = "Secret123!";
            ((LoginView)Top).FindByName<Button>("SignIn").SendClicked();
            // Only the address prefix checked here gets the firm choice, and it waits until the
            // firm list has loaded before tapping firm 101.
            if (email.StartsWith("anna"))
            {
                await WaitFor(() => Top is FirmSelectView view && Find<ListView>(view).ItemsSource != null);
                TapRow(Find<ListView>(Top), i => i.Firm.FirmId == 101);
            }
            // The master page must be in place with no modal page left over from the sign-in
            // before the menu is tapped.
            await WaitFor(() => Application.Current.MainPage is MasterView && Top.Navigation.ModalStack.Count == 0);
            TapRow(Find<ListView>(((MasterView)Application.Current.MainPage).Flyout), i => i.Title == menu);
            // Ready once the menu's page is the root of the navigation stack with no modal on top.
            await WaitFor(() => Top.BindingContext is T && Top.Navigation.ModalStack.Count == 0 && Top.Navigation.NavigationStack.Count == 1);
            return (T)Top.BindingContext;
        }

        /// <summary>
        /// Taps the first item that matches; items are dynamic so one helper serves firm rows and
        /// menu rows. A list without a match gives index -1.
        /// </summary>
        private static void TapRow(ListView list, Func<dynamic, bool> match) =>
            list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().FindIndex(i => match(i)), null);

        /// <summary>Picks the item of a filter picker: the tap opens its action sheet, the user chooses the title.</summary>
        private static async Task PickAsync(BorderlessPickerControl picker, string title)
        {
            var sheets = HeadlessPlatform.Services.ActionSheets;
            var count = sheets.Count;
            // Not awaited, because OpenAsync only finishes once the sheet has been answered below.
            _ = picker.OpenAsync();
            await WaitFor(() => sheets.Count > count);
            sheets.Last().SetResult(title);
            await WaitFor(() => !picker.IsOpened);
        }

        /// <summary>
        /// TimeEntries holds one group per day, so two groups mean two days of entries; Listed
        /// flattens them to "title time".
        /// </summary>
        [Fact]
        public async Task My_time_entries_of_the_week_are_listed_by_day_and_filtered_by_status()
        {
            var list = await OpenAsync<TimeEntriesViewModel>("anna@example.com", "Manage My Time Entries");

            await WaitFor(() => list.TimeEntries.Count == 2);
            Assert.Equal(new[] { "Acme 3h 30m", "Acme 2h 30m" }, Listed(list));
            Assert.True(list.IsAllFilterSelected);
            // Filtering to pending leaves one entry, and only submit and delete fit that status.
            await PickAsync(Find<BorderlessPickerControl>(Top, p => p.DefaultLabel == "All Entries"), "Pending");
            Assert.Equal(new[] { "Acme 2h 30m" }, Listed(list));
            Assert.True(list.AllowSubmit && list.AllowDelete && !list.AllowApprove);
        }

        [Fact]
        public async Task A_new_entry_is_saved_with_client_activity_and_time_and_a_break_after_it()
        {
            var entry = await OpenAsync<TimeEntryViewModel>("anna@example.com", "Track Time");
            // The client picker groups its items; choosing one returns to the entry page.
            Tap("OpenClientPicker");
            await WaitFor(() => Top is SearchPickerGroupView);
            Find<ListView>(Top).SelectedItem = ((SearchPickerGroupViewModel)Top.BindingContext).Items.SelectMany(g => g).Single(i => i.Name == "Acme : Website");
            await WaitFor(() => Top is TimeEntryView);
            Tap("OpenActivityPicker");
            await WaitFor(() => Top is SearchPickerView);
            // Typing into the search box filters the activities down to the single one picked
            // next.
            Find<ExEntry>(Top).Text = "CONS";
            Find<ListView>(Top).SelectedItem = ((SearchPickerViewModel)Top.BindingContext).Items.Single();
            await WaitFor(() => Top is TimeEntryView);
            // The first ExEntry takes the hours; the minutes box is the first one whose Text is
            // still null.
            Find<ExEntry>(Top).Text = "1";
            Find<ExEntry>(Top, e => e.Text == null).Text = "45";
            Tap("SaveAsync");

            // The server holds three entries to begin with, so a fourth row means the save reached
            // it, with id 4.
            await WaitFor(() => Store.Firms[101].List("timeentries").Count == 4);
            var saved = Stored("timeentries", "TimeEntryId", 4);
            // The tuple compares client, project, activity, hours, minutes and status in one
            // assertion.
            Assert.Equal((1, 1, 1, 1, 45, 1), ((int)saved["ClientId"], (int)saved["ProjectId"], (int)saved["ActivityId"], (int)saved["TotalHour"], (int)saved["TotalMinute"], (int)saved["TimeEntryStatusId"]));

            // The break is taken from the entry page: choose a break rule, start it, then return
            // to work.
            Tap("TakeBreakAsync");
            await WaitFor(() => Top is ChooseBreakView);
            Tap("OnChooseButtonClick");
            await WaitFor(() => Top is BreakView);
            Assert.Equal("Coffee break", ((BreakViewModel)Top.BindingContext).ChoosedBreack.BreakRuleName);
            Tap("OnBackToWorkButtonClickAsync");
            await WaitFor(() => Top is TimeEntryView && Top.Navigation.NavigationStack.Count == 1);
            // The break is stored as its own entry with id 5, flagged as a break and named after
            // the rule.
            var taken = Stored("timeentries", "TimeEntryId", 5);
            Assert.Equal((true, "Coffee break", 1), ((bool)taken["IsBreakEntry"], (string)taken["ClientName"], (int)taken["TotalMinute"]));
        }

        [Fact]
        public async Task An_entry_is_edited_from_the_list()
        {
            var list = await OpenAsync<TimeEntriesViewModel>("anna@example.com", "Manage My Time Entries");
            await WaitFor(() => list.TimeEntries.Count == 2);

            // Taps row 0 of group 1, which is the entry with id 1; its hours box shows 2 before
            // the change.
            Find<ListView>(Top).NotifyRowTapped(1, 0, null);
            await WaitFor(() => Top is TimeEntryView);
            Assert.Equal("2", Find<ExEntry>(Top).Text);
            Find<ExEntry>(Top).Text = "4";
            Tap("SaveAsync");

            await WaitFor(() => Top is TimeEntriesView);
            // The edited entry now shows 4h 30m in the same place in the list.
            Assert.Equal(new[] { "Acme 3h 30m", "Acme 4h 30m" }, Listed(list));
            Assert.Equal(4, (int)Stored("timeentries", "TimeEntryId", 1)["TotalHour"]);
        }

        [Fact]
        public async Task An_entry_is_deleted_after_the_user_confirms()
        {
            var list = await OpenAsync<TimeEntriesViewModel>("anna@example.com", "Manage My Time Entries");
            await WaitFor(() => list.TimeEntries.Count == 2);

            Find<ListView>(Top).NotifyRowTapped(0, 0, null);
            await WaitFor(() => Top is TimeEntryView);
            // Delete asks for confirmation; the wait is for an alert still unanswered, which is
            // then answered yes.
            Tap("DeleteAsync");
            await WaitFor(() => HeadlessPlatform.Services.Alerts.Any(a => !a.Result.Task.IsCompleted));
            HeadlessPlatform.Services.Alerts.Last().SetResult(true);

            await WaitFor(() => Top is TimeEntriesView);
            Assert.Equal(new[] { "Acme 2h 30m" }, Listed(list));
            // The deleted row stays in the server's list with IsActive false.
            Assert.False((bool)Stored("timeentries", "TimeEntryId", 2)["IsActive"]);
        }

        [Fact]
        public async Task An_entry_without_its_client_is_refused_with_its_message()
        {
            // Only the hours are filled in, so the save is refused before anything is sent.
            await OpenAsync<TimeEntryViewModel>("anna@example.com", "Track Time");
            Find<ExEntry>(Top).Text = "1";

            Tap("SaveAsync");

            await WaitFor(() => Popup() != null);
            Assert.Equal("Client is required", Popup());
            // Still the three initial entries, so nothing reached the server.
            Assert.Equal(3, Store.Firms[101].List("timeentries").Count);
        }

        [Fact]
        public async Task A_manager_approves_the_submitted_entries_of_the_user_chosen()
        {
            // The team list opens with three day groups across the firm's users.
            var list = await OpenAsync<TimeEntriesViewModel>("anna@example.com", "Manage Team Time Entries");
            await WaitFor(() => list.TimeEntries.Count == 3);

            // Filtering by user narrows the entries to that user alone; the second filter switches
            // users and the third keeps submitted entries only.
            await PickAsync(Find<BorderlessPickerControl>(Top, p => p.DefaultLabel == "All Users"), "Ben Beispiel");
            Assert.Equal(new[] { "Ben Beispiel" }, list.TimeEntries.SelectMany(g => g).Select(e => e.EmployeeName));
            await PickAsync(Find<BorderlessPickerControl>(Top, p => p.DefaultLabel == "All Users"), "Anna Muster");
            await PickAsync(Find<BorderlessPickerControl>(Top, p => p.DefaultLabel == "All Entries"), "Submitted");
            // The group's checkbox is set and its command is run as a tap would, which enables
            // approve and reject.
            list.TimeEntries.Single().IsGroupChecked = true;
            list.GroupedCheckboxTapCommand.Execute(new Models.CheckedArgs { IsChecked = true });
            Assert.True(list.AllowApprove && list.AllowReject && !list.AllowSubmit);
            Tap("ApproveTimeEntriesAsync");

            // Once approved, no entry fits the submitted filter, so the list empties; status 4 is
            // what the server stored for entry 2.
            await WaitFor(() => list.TimeEntries.Count == 0);
            Assert.Equal(4, (int)Stored("timeentries", "TimeEntryId", 2)["TimeEntryStatusId"]);
        }

        [Fact]
        public async Task Time_off_is_requested_for_the_users_chosen_and_opened_from_the_list()
        {
            var timeOff = await OpenAsync<TimeOffViewModel>("anna@example.com", "Time Off");
            // The first CheckBoxControl on the page selects every employee at once.
            timeOff.AddNewCommand.Execute(null);
            await WaitFor(() => Top is SelectUsersView);
            var users = (SelectUsersViewModel)Top.BindingContext;
            ((CheckBox)Find<CheckBoxControl>(Top).Content).IsChecked = true;
            Assert.True(users.HasCheckedEmployees && users.Employees.All(e => e.IsSelected));
            Tap("GoNextAsync");
            await WaitFor(() => Top is TimeOffDetailView);
            var detail = (TimeOffDetailViewModel)Top.BindingContext;
            Find<Picker>(Top).SelectedItem = detail.TimeOffCodes.Single(c => c.Name == "Vacation");
            // A Saturday is refused with a message; moving the day to the following Monday lets
            // the save go through.
            detail.Items[0].Date = new DateTime(2026, 12, 12);
            Tap("SaveAsync");
            await WaitFor(() => Popup() != null);
            Assert.Equal("You cannot make a time off entry for a Saturday", Popup());
            detail.Items[0].Date = new DateTime(2026, 12, 14);
            // AddDay adds the next day, so the request covers two days for each of the two users:
            // four entries.
            Tap("AddDay");
            Tap("SaveAsync");

            await WaitFor(() => Top is TimeOffView);
            // AllButtonCommand shows all entries; the texts are sorted before the comparison so
            // their order does not matter.
            timeOff.AllButtonCommand.Execute(null);
            Assert.Equal(new[] { "Anna Muster Vacation 12-14 8h 00m", "Anna Muster Vacation 12-15 8h 00m", "Ben Beispiel Vacation 12-14 8h 00m", "Ben Beispiel Vacation 12-15 8h 00m" },
                timeOff.TimeOffEntries.Select(e => $"{e.EmployeeName} {e.TimeOffCodeName} {e.Date:MM-dd} {e.EntryTime}").OrderBy(x => x));
            Assert.Equal(4, Store.Firms[101].List("timeoffentries").Count);
            // Selecting an entry opens the detail page with that one day in it.
            Find<ListView>(Top).SelectedItem = timeOff.TimeOffEntries[0];
            await WaitFor(() => Top is TimeOffDetailView && ((TimeOffDetailViewModel)Top.BindingContext).Items.Count == 1);
            Assert.Equal("Vacation", ((TimeOffDetailViewModel)Top.BindingContext).SelectedTimeOffCode.Name);
        }

        [Fact]
        public async Task A_locked_day_refuses_the_change_with_the_services_message()
        {
            var list = await OpenAsync<TimeEntriesViewModel>("anna@example.com", "Manage My Time Entries");
            await WaitFor(() => list.TimeEntries.Count == 2);
            // The date of the first entry in group 1, which is the entry with id 1; locking it
            // makes the server refuse changes on that day.
            var monday = list.TimeEntries[1][0].Date;
            Store.Firms[101].Put("locks", new System.Text.Json.Nodes.JsonObject { ["Value"] = monday.ToString("yyyy-MM-dd") }, "Value");

            Find<ListView>(Top).NotifyRowTapped(1, 0, null);
            await WaitFor(() => Top is TimeEntryView);
            Find<ExEntry>(Top).Text = "5";
            Tap("SaveAsync");

            await WaitFor(() => Popup() != null);
            Assert.Equal("The day of this entry is locked.", Popup());
            // The server kept its 2 hours, so the change was not stored.
            Assert.Equal(2, (int)Stored("timeentries", "TimeEntryId", 1)["TotalHour"]);
        }

        [Fact]
        public async Task An_entry_needs_client_activity_and_a_time_above_zero()
        {
            // Validate is called directly, one field at a time, to show the order of its checks:
            // client, activity, parsed time, then a total above zero.
            var entry = await OpenAsync<TimeEntryViewModel>("anna@example.com", "Track Time");
            var data = IoC.Get<Services.DataService>();
            entry.Hours = "1";
            Assert.Equal("Client is required", entry.Validate());
            entry.SelectedClient = data.GetActiveClientProjects().First();
            Assert.Equal("Activity is required", entry.Validate());
            entry.SelectedActivity = data.GetActiveActivities().First();
            Assert.Null(entry.Validate());
            // 75 minutes is refused with the parse message, even though the rest of the entry is
            // valid.
            entry.Minutes = "75";
            Assert.Equal("Unable to save entry since the time was not parsed correctly.", entry.Validate());
            entry.Hours = entry.Minutes = "0";
            Assert.Equal("Total time must be greater than zero", entry.Validate());
        }

        [Fact]
        public async Task An_entry_saved_offline_stays_on_the_device_until_the_sync_sends_it()
        {
            var entry = await OpenAsync<TimeEntryViewModel>("anna@example.com", "Track Time");
            var data = IoC.Get<Services.DataService>();
            entry.SelectedClient = data.GetActiveClientProjects().First();
            entry.SelectedActivity = data.GetActiveActivities().First();
            entry.Hours = "2";
            // Network access is off only for the save; the finally block turns it back on even
            // when the wait fails, so later steps and tests are online.
            HeadlessDevice.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                Tap("SaveAsync");
                await WaitFor(() => Popup() != null);
            }
            finally
            {
                HeadlessDevice.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
            Assert.StartsWith("Your Entry was Successfully Saved On Your Device", Popup());
            // The entry is kept in local data marked offline, and the server still has only its
            // three rows.
            Assert.True(data.GetActiveTimeEntries().Single().IsOffline);
            Assert.Equal(3, Store.Firms[101].List("timeentries").Count);

            // The sync sends the entry, which the server stores as id 4; the local entry is then
            // found under that id and is no longer offline.
            await ((MasterViewModel)Application.Current.MainPage.BindingContext).SyncDataAsync();

            Assert.Equal(2, (int)Stored("timeentries", "TimeEntryId", 4)["TotalHour"]);
            Assert.False(data.GetTimeEntryById(4).IsOffline);
        }

        [Fact]
        public async Task An_entry_is_saved_with_the_task_code_and_payroll_picked()
        {
            var entry = await OpenAsync<TimeEntryViewModel>("anna@example.com", "Track Time");
            var data = IoC.Get<Services.DataService>();
            entry.SelectedClient = data.GetActiveClientProjects().First();
            entry.SelectedActivity = data.GetActiveActivities().First();
            entry.Hours = "1";
            // Each picker is opened in turn and its named item selected; the page returns to the
            // entry before the next picker.
            foreach (var (action, name) in new[] { ("OpenTaskCodePicker", "L120 Analysis/Strategy"), ("OpenPayrollPicker", "Overtime") })
            {
                Tap(action);
                await WaitFor(() => Top is SearchPickerView);
                Find<ListView>(Top).SelectedItem = ((SearchPickerViewModel)Top.BindingContext).Items.Single(i => i.Name == name);
                await WaitFor(() => Top is TimeEntryView);
            }
            Tap("SaveAsync");

            await WaitFor(() => Store.Firms[101].List("timeentries").Count == 4);
            var saved = Stored("timeentries", "TimeEntryId", 4);
            // The selected task code and payroll are both stored with id 2.
            Assert.Equal((2, 2), ((int)saved["TaskCodeId"], (int)saved["PayrollId"]));
        }

        /// <summary>Opens the choice of users of a new time-off request, ticks the users named and taps Next.</summary>
        private async Task ChooseUsersAsync(params string[] names)
        {
            var timeOff = await OpenAsync<TimeOffViewModel>("anna@example.com", "Time Off");
            timeOff.AddNewCommand.Execute(null);
            await WaitFor(() => Top is SelectUsersView);
            var users = (SelectUsersViewModel)Top.BindingContext;
            // IsSelected is set directly, and the command is then run as a single checkbox tap
            // would, so the view model takes in the selection before Next.
            users.Employees.Where(e => names.Contains(e.FullName)).ToList().ForEach(e => e.IsSelected = true);
            users.SingleCheckboxTapCommand.Execute(null);
            Tap("GoNextAsync");
        }

        [Fact]
        public async Task Time_off_of_a_user_offers_the_users_codes_and_is_saved_with_the_payroll_picked()
        {
            await ChooseUsersAsync("Ben Beispiel");
            // The wait is for the detail page with its two payrolls loaded.
            await WaitFor(() => Top is TimeOffDetailView && ((TimeOffDetailViewModel)Top.BindingContext).Payrolls.Count == 2);
            var detail = (TimeOffDetailViewModel)Top.BindingContext;
            // Only the codes of the chosen user are offered.
            Assert.Equal(new[] { "Vacation", "Sick leave" }, detail.TimeOffCodes.Select(c => c.Name));
            Find<Picker>(Top).SelectedItem = detail.TimeOffCodes[0];
            Find<Picker>(Top, p => p.Title == "Payroll").SelectedItem = detail.Payrolls[1];
            detail.Items[0].Date = new DateTime(2026, 12, 14);
            Tap("SaveAsync");

            await WaitFor(() => Top is TimeOffView);
            var saved = Stored("timeoffentries", "TimeOffId", 1);
            // The payroll comes back from the server as the string "2", the employee as the number
            // 2.
            Assert.Equal(("2", 2), ((string)saved["PayrollId"], (int)saved["EmployeeId"]));
        }

        [Fact]
        public async Task Users_who_share_no_time_off_code_get_its_message()
        {
            // Each time-off code is given a single employee: code 3 gets employee 2 and every
            // other code employee 1, so the two users chosen share no code.
            foreach (var row in Store.Firms[101].List("timeoffcodes"))
                row.Data["EmployeeIds"] = new System.Text.Json.Nodes.JsonArray((int)row.Data["TimeOffCodeId"] == 3 ? 2 : 1);
            await ChooseUsersAsync("Anna Muster", "Ben Beispiel");

            await WaitFor(() => Popup() != null);
            Assert.StartsWith("There are no Time Off Codes available for the combination of employees you have selected.", Popup());
            // The message stops the flow, and the user choice stays on screen.
            Assert.IsType<SelectUsersView>(Top);
        }

        /// <summary>
        /// The text of the last MessagePopup on the modal stack, or null while none is shown.
        /// </summary>
        private static string Popup() =>
            Top.Navigation.ModalStack.OfType<MessagePopup>().LastOrDefault()?.LblMessage.Text;

        /// <summary>
        /// The server's data store, read from its service provider so the tests can check and
        /// change rows directly.
        /// </summary>
        private Store Store => _service.StandIn.Services.GetRequiredService<Store>();

        /// <summary>
        /// The single row of firm 101's list whose field equals id; no match or several matches
        /// throw.
        /// </summary>
        private System.Text.Json.Nodes.JsonObject Stored(string list, string field, int id) =>
            Store.Firms[101].List(list).Select(r => r.Data).Single(r => (int)r[field] == id);

        /// <summary>
        /// One "title time" text per entry, with the groups flattened in day order.
        /// </summary>
        private static string[] Listed(TimeEntriesViewModel list) =>
            list.TimeEntries.SelectMany(g => g.Select(e => e.Title + " " + e.EntryTime)).ToArray();
    }
}
