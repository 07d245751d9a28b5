using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using FormsHeadlessPlatform;
using Rg.Plugins.Popup.Services;
using TimeTracker.API;
using TimeTracker.Popups;
using TimeTracker.ViewModels;
using TimeTrackerApi;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace TimeTracker.Mobile.Tests
{
    /// <summary>The time entry, break and time-off screens, through the app as the host example starts it.</summary>
    [Collection("Service")]
    public class TimeEntryScreensTests
    {
        private readonly ServiceFixture _service;
        private readonly ITestOutputHelper _out;

        public TimeEntryScreensTests(ServiceFixture service, ITestOutputHelper output)
        {
            _service = service;
            _out = new FileOut(output);
        }

        private class FileOut : ITestOutputHelper
        {
            private readonly ITestOutputHelper _inner;
            public FileOut(ITestOutputHelper inner) { _inner = inner; }
            public void WriteLine(string message) { System.IO.File.AppendAllText("/tmp/i14explore.log", message + "\n"); _inner.WriteLine(message); }
            public void WriteLine(string format, params object[] args) => WriteLine(string.Format(format, args));
        }

        /// <summary>The host's start: settings pointing at a fresh stand-in, new App(), sign-in, firm 101, the main menu.</summary>
        private async Task<App> StartAsync(string email)
        {
            var standIn = _service.StartStandIn();
            Settings.ApiBaseUrl = standIn + ApiHost.Api + "/";
            Settings.LoginApiBaseUrl = standIn + ApiHost.Login + "/";
            HeadlessDevice.Browser.UserName = email;
            HeadlessDevice.Browser.Password = "Secret123!";
            var app = new App();
            Application.Current = app;
            await Tap<Button>(Page(app), "SignInAsync");
            await Until(() => app.MainPage is FlyoutPage || (Page(app).BindingContext as FirmSelectViewModel)?.Firms != null);
            if (Page(app).BindingContext is FirmSelectViewModel)
            {
                var firms = Find<ListView>(Page(app)).Single();
                firms.SelectedItem = ((FirmSelectViewModel)Page(app).BindingContext).Firms.First(f => f.Firm.FirmId == 101);
                await ((FirmSelectViewModel)Page(app).BindingContext).SelectFirmAsync(firms);
            }
            await Until(() => app.MainPage is FlyoutPage);
            return app;
        }

        /// <summary>Waits (up to 10 s) for what the app does after an action returned.</summary>
        private static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        /// <summary>The page shown: the top of the detail's (or the app's) navigation.</summary>
        private static Page Page(Application app)
        {
            var page = app.MainPage;
            if (page is FlyoutPage flyout)
                page = flyout.Detail;
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }

        private static IEnumerable<T> Find<T>(Element root) where T : Element
        {
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                if (child is T match)
                    yield return match;
                foreach (var inner in Find<T>(child))
                    yield return inner;
            }
        }

        /// <summary>Taps the element whose cm:Message.Attach names the action, and waits for the action.</summary>
        private static async Task Tap<T>(Page page, string action) where T : Element
        {
            var element = Find<T>(page).First(e => (Message.GetAttach(e) ?? "").Contains(action));
            var result = Parser.Parse(element, Message.GetAttach(element)).Single(m => m.MethodName == action).Invoke();
            if (result is Task task)
                await task;
        }

        private static async Task OpenMenuAsync(App app, NavigationMenuPage entry)
        {
            var master = (MasterViewModel)app.MainPage.BindingContext;
            ((IFlyoutPageController)app.MainPage).CanChangeIsPresented = true;
            var list = Find<ListView>(((FlyoutPage)app.MainPage).Flyout).Single();
            list.SelectedItem = master.MenuItems.Single(i => i.Page == entry);
            await master.SelectedMenuItem(list);
        }

        private static string LastMessage() =>
            PopupNavigation.Instance.PopupStack.OfType<MessagePopup>().LastOrDefault()?.LblMessage.Text;

        private void Dump(Application app, string what)
        {
            var vm = Page(app).BindingContext as TimeEntriesViewModel;
            _out.WriteLine($"--- {what}: page {Page(app).GetType().Name} msg [{LastMessage()}]");
            if (vm != null)
                foreach (var g in vm.TimeEntries)
                    _out.WriteLine("  " + g.Key + " " + g.TotalTime + ": " + string.Join("; ", g.Select(e => $"{e.EmployeeName}|{e.Title}|{e.SubTitle}|{e.EntryTime}|{e.GetType().Name}|{(e as TimeEntry)?.TimeEntryStatusId}")));
        }

        [Fact]
        public async Task Explore()
        {
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Xamarin.Forms.Page.AlertSignalName, (p, a) => { _out.WriteLine("ALERT " + a.Message); a.SetResult(true); });
            var app = await StartAsync("anna@example.com");
            await OpenMenuAsync(app, NavigationMenuPage.ManageMyTimeEntries);
            Dump(app, "my list");

            await OpenMenuAsync(app, NavigationMenuPage.TrackTime);
            var entry = (TimeEntryViewModel)Page(app).BindingContext;
            await Tap<Button>(Page(app), "SaveAsync");
            Dump(app, "save empty");
            await Tap<Button>(Page(app), "OpenClientPicker");
            var pickerList = Find<ListView>(Page(app)).Single();
            _out.WriteLine("picker " + Page(app).GetType().Name + " items " + string.Join(",", ((System.Collections.IEnumerable)pickerList.ItemsSource).Cast<object>().Select(o => o.ToString())));
            pickerList.SelectedItem = ((SearchPickerGroupViewModel)Page(app).BindingContext).Items.SelectMany(g => g).Last();
            await Until(() => Page(app) is Views.TimeEntryView);
            await Tap<Button>(Page(app), "OpenActivityPicker");
            pickerList = Find<ListView>(Page(app)).Single();
            pickerList.SelectedItem = ((SearchPickerViewModel)Page(app).BindingContext).Items.First();
            await Until(() => Page(app) is Views.TimeEntryView);
            _out.WriteLine("chosen " + entry.ClientTitle + " / " + entry.ActivityTitle);
            await Tap<Button>(Page(app), "SaveAsync");
            Dump(app, "save no time");
            Find<Controls.ExEntry>(Page(app)).First().Text = "1";
            Find<Controls.ExEntry>(Page(app)).Last().Text = "45";
            Find<DatePicker>(Page(app)).First().Date = DateTime.Today.AddDays(-2);
            await Tap<Button>(Page(app), "SaveAsync");
            Dump(app, "saved");

            await Tap<Button>(Page(app), "TakeBreakAsync");
            var choose = (ChooseBreakViewModel)Page(app).BindingContext;
            _out.WriteLine("breaks " + string.Join(",", choose.Breaks.Select(b => b.BreakRuleName + " " + b.Details)));
            await Tap<Button>(Page(app), "OnChooseButtonClick");
            var brk = (BreakViewModel)Page(app).BindingContext;
            await Task.Delay(1100);
            _out.WriteLine($"break {brk.BreakMessage} {brk.TotalTimeTimerHHMM}:{brk.TotalTimeTimerSS} {brk.SpendedProgress:0.000} {brk.Details}");
            await Tap<Button>(Page(app), "OnBackToWorkButtonClickAsync");
            Dump(app, "back to work");

            await OpenMenuAsync(app, NavigationMenuPage.ManageMyTimeEntries);
            Dump(app, "my list 2");
            var list = (TimeEntriesViewModel)Page(app).BindingContext;
            var lv = Find<ListView>(Page(app)).First();
            lv.SelectedItem = list.TimeEntries.SelectMany(g => g).OfType<TimeEntry>().First(e => e.TotalHour == 1);
            await Tap<ListView>(Page(app), "GoToDetailsPage");
            _out.WriteLine("opened " + Page(app).GetType().Name + " " + ((TimeEntryViewModel)Page(app).BindingContext).Hours);
            Find<Controls.ExEntry>(Page(app)).First().Text = "2";
            await Tap<Button>(Page(app), "SaveAsync");
            Dump(app, "edited");
            lv = Find<ListView>(Page(app)).First();
            lv.SelectedItem = list.TimeEntries.SelectMany(g => g).OfType<TimeEntry>().First(e => e.IsBreakEntry);
            await Tap<ListView>(Page(app), "GoToDetailsPage");
            await Tap<Button>(Page(app), "DeleteAsync");
            Dump(app, "deleted");

            var status = Find<Controls.BorderlessPickerControl>(Page(app)).Last();
            status.SelectedItem = list.Statuses[1];
            Dump(app, "pending");
            _out.WriteLine($"all {list.IsAllFilterSelected} checked {list.HasCheckedItems}");
            list.TimeEntries[0].IsGroupChecked = true;
            list.GroupedCheckboxTapCommand.Execute(new Models.CheckedArgs { IsChecked = true });
            _out.WriteLine($"checked {list.HasCheckedItems} submit {list.AllowSubmit} delete {list.AllowDelete}");
            await Tap<Button>(Page(app), "SubmitTimeEntriesAsync");
            Dump(app, "submitted");
            status.SelectedItem = list.Statuses[2];
            Dump(app, "submitted filter");
        }
    }
}
