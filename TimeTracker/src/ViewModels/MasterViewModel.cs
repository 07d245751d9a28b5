/*
 * Builds the flyout menu from the firm's flags and the user's role, opens the screen tied to each
 * entry, runs manual syncs and highlights the current page's entry. Entries whose title resolves
 * to null are dropped, so a flag hides an entry rather than disabling it. A selection first checks
 * the special cases (the team lists with IsTeamManaging set, logout and firm switch), then looks
 * the page up in Screens. OpenScreenAsync trims the detail stack so that the opened screen becomes
 * its only page. Screens such as the expense list publish PageNavigatedMessage on activation, and
 * the handler here recolors the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using TimeTracker.Views;
using Xamarin.Forms;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The main menu beside the screens (MasterView, a FlyoutPage): the menu entries whose screens
    /// exist, the last sync and the sync button. A screen chosen in the menu becomes the detail's
    /// first page; the current one is highlighted.
    /// </summary>
    public class MasterViewModel : BaseViewModel, IHandle<PageNavigatedMessage>
    {
        /// <summary>One entry of the menu.</summary>
        public class MenuItem : PropertyChangedBase
        {
            public NavigationMenuPage Page { get; set; }
            public string Title { get; set; }
            public string IconImage { get; set; }
            /// <summary>
            /// The default size for every entry; the constructor does not change it.
            /// </summary>
            public double FontSize { get; set; } = 16;
            /// <summary>
            /// Transparent means not highlighted; HandleAsync sets the highlight color.
            /// </summary>
            public Color Color { get; set; } = Color.Transparent;
        }

        /// <summary>The screens the menu opens; entries without one (their screens come later) open nothing yet.</summary>
        public static readonly Dictionary<NavigationMenuPage, Type> Screens = new Dictionary<NavigationMenuPage, Type>
        {
            [NavigationMenuPage.Expense] = typeof(ExpenseViewModel),
            [NavigationMenuPage.ManageMyExpenses] = typeof(ExpensesViewModel),
            [NavigationMenuPage.Projects] = typeof(ProjectsViewModel),
            [NavigationMenuPage.Invoices] = typeof(InvoicesViewModel),
            [NavigationMenuPage.Settings] = typeof(SettingsViewModel),
            [NavigationMenuPage.Debug] = typeof(DebugLogViewModel),
            [NavigationMenuPage.TrackTime] = typeof(TimeEntryViewModel),
            [NavigationMenuPage.ManageMyTimeEntries] = typeof(TimeEntriesViewModel),
            [NavigationMenuPage.TimeOff] = typeof(TimeOffViewModel),
            [NavigationMenuPage.TimeCard] = typeof(TimeCardViewModel),
            [NavigationMenuPage.OnTheClock] = typeof(OnTheClockTimeCardViewModel),
            [NavigationMenuPage.ActiveTimeEntries] = typeof(OnTheClockTimeCardViewModel),
            [NavigationMenuPage.OnTheClockTimers] = typeof(OnTheClockTimersViewModel),
            [NavigationMenuPage.ActiveClockTimers] = typeof(OnTheClockTimersViewModel),
            [NavigationMenuPage.Schedule] = typeof(ScheduleViewModel),
        };

        /// <summary>
        /// Built once in the constructor from the settings at that time.
        /// </summary>
        public List<MenuItem> MenuItems { get; private set; }

        public string Logo => "imgLogo";
        public int LogoWidth => 280;

        /// <summary>
        /// A stored value of 0 means never synced and shows as null; any other value is a Unix
        /// timestamp.
        /// </summary>
        public DateTime? LastSyncData => Settings.LastSyncDate == 0 ? (DateTime?)null : DateTimeHelper.UnixTimeStampToDateTime(Settings.LastSyncDate);

        public MasterViewModel()
        {
            // With no firm loaded, team is false and every entry gated by a firm flag is hidden.
            var firm = Settings.FirmModel?.FirmResponse;
            // The team entries are offered to admins and managers.
            var team = firm != null && (firm.IsAdmin || firm.IsManager);
            // The order here is the menu's order, and a null title hides the entry.
            var items = new List<(NavigationMenuPage, string)>
            {
                (NavigationMenuPage.TrackTime, Master_TrackTime),
                (NavigationMenuPage.ManageMyTimeEntries, Master_ManageMyTimeEntries),
                (NavigationMenuPage.ManageTeamTimeEntries, team ? Master_ManageTeamTimeEntries : null),
                (NavigationMenuPage.Expense, Master_AddExpense),
                (NavigationMenuPage.ManageMyExpenses, Master_ManageMyExpenses),
                (NavigationMenuPage.ManageTeamExpenses, team ? Master_ManageTeamExpenses : null),
                (NavigationMenuPage.TimeOff, firm?.IsTimeOffEnabled == true ? "Time Off" : null),
                (NavigationMenuPage.Invoices, firm?.IsViewInvoice == true ? Master_ViewCreateInvoices : null),
                (NavigationMenuPage.Projects, Common_Projects),
                (NavigationMenuPage.TimeCard, firm?.IsTimeCardEnabled == true ? Master_TimeCard : null),
                (NavigationMenuPage.ActiveTimeEntries, team && firm.IsTimeCardEnabled ? "On the Clock" : null),
                (NavigationMenuPage.ActiveClockTimers, team ? "Team Timers" : null),
                (NavigationMenuPage.Schedule, "Schedule"),
                (NavigationMenuPage.Settings, Common_Settings),
                (NavigationMenuPage.SwitchFirm, Settings.HasSeveralFirms ? Master_SwitchFirms : null),
                (NavigationMenuPage.Debug, "Debug"),
                (NavigationMenuPage.Logout, Common_Logout),
            };
            // Keeps only entries with a title; the icon is left unset.
            MenuItems = items.Where(i => i.Item2 != null).Select(i => new MenuItem { Page = i.Item1, Title = i.Item2 }).ToList();
            // For as long as the menu is shown (the screens it opens deactivate it).
            _eventAggregator.SubscribeOnPublishedThread(this);
        }

        /// <summary>The logo banner covers the menu until the firm's data is loaded.</summary>
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // Until the first sync finishes, the banner stays over the menu.
            if (IsInitialSyncCompleted)
                ((MasterView)view).HideLeftBanner();
        }

        public async Task SelectedMenuItem(ListView list)
        {
            var item = list.SelectedItem as MenuItem;
            // The selection is cleared so the same entry can be chosen again; a null selection
            // returns.
            list.SelectedItem = null;
            if (item == null)
                return;
            // A menu shown beside the screens (split) stays; one shown over them closes.
            if (Application.Current.MainPage is IFlyoutPageController flyout && flyout.CanChangeIsPresented)
                ((FlyoutPage)flyout).IsPresented = false;

            // These pages are missing from Screens or need a parameter, so each one returns before
            // the lookup.
            switch (item.Page)
            {
                case NavigationMenuPage.ManageTeamExpenses:
                    // The team list uses the same view model as the own list, with IsTeamManaging
                    // passed as a named parameter.
                    await OpenScreenAsync(typeof(ExpensesViewModel), new Dictionary<string, object> { [nameof(ExpensesViewModel.IsTeamManaging)] = true });
                    return;
                case NavigationMenuPage.Logout:
                    await LogOutAsync(true);
                    return;
                case NavigationMenuPage.SwitchFirm:
                    await App.ShowFirmSelectAsync();
                    return;
                case NavigationMenuPage.ManageTeamTimeEntries:
                    await OpenScreenAsync(typeof(TimeEntriesViewModel), new Dictionary<string, object> { [nameof(TimeEntriesViewModel.IsTeamManaging)] = true });
                    return;
            }
            // An entry missing from Screens does nothing.
            if (Screens.TryGetValue(item.Page, out var screen))
                await OpenScreenAsync(screen);
        }

        /// <summary>Opens the screen as the detail's first page (the pages before it are dropped).</summary>
        public async Task OpenScreenAsync(Type viewModelType, object parameter = null)
        {
            var navigation = (TimeTrackerNavigationPageAdapter)_navigationService;
            await navigation.NavigateToViewModelAsync(viewModelType, parameter);
            // Counts the stack once, after navigating. For example, with two old pages plus the
            // new one the count is 3, the loop runs for 3 and 2, and two pages are removed,
            // leaving the new screen alone.
            for (var count = ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count; count > 1; count--)
                navigation.RemovePrevPage();
        }

        public async Task SyncDataAsync()
        {
            CheckConnection();
            if (!HasInternetConnection)
                return;
            var error = await _dataService.SyncAsync();
            // A non-empty error shows a popup and a null one shows the toast and reloads
            // listeners. An empty string does neither.
            if (!string.IsNullOrEmpty(error))
                ShowMessagePopupAsync(error);
            else if (error == null)
            {
                ShowToastMessage(Common_Synced, API.ToastStatus.Success);
                await _eventAggregator.PublishOnUIThreadAsync(new DataSyncedMessage());
            }
            // The last-sync label is refreshed whatever the outcome.
            OnPropertyChanged(nameof(LastSyncData));
        }

        public Task HandleAsync(PageNavigatedMessage message, CancellationToken cancellationToken)
        {
            foreach (var item in MenuItems)
            {
                // Only the entry whose page matches is highlighted; a page not in the menu leaves
                // every entry plain.
                item.Color = item.Page == message.Page ? Theme.COLOR_LEFT_BAR_BACKGROUND_GREEN : Color.Transparent;
                // Color is a plain auto-property, so the change is raised here.
                item.NotifyOfPropertyChange(nameof(MenuItem.Color));
            }
            return Task.CompletedTask;
        }
    }
}
