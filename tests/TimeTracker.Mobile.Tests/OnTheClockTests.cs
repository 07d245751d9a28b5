/*
 * Exercises the manager's on-the-clock screens. These are the clock-in list grouped per employee,
 * the timers list with its sorts, state filters and employee search, the exact query each choice
 * sends, and the map built from the positions passed to it. Most tests sign in one user to create
 * data, then sign in the manager and poll the view model until the answer has arrived, since
 * loading follows each command asynchronously. Dispose restores the app after every test, because
 * xUnit builds and disposes one instance per test.
 */
using System.Linq;
using System.Threading.Tasks;
using FormsHeadlessPlatform;
using Plugin.Geolocator.Abstractions;
using TimeTracker.API;
using TimeTracker.Models;
using TimeTracker.ViewModels;
using TimeTracker.Views;
using Xamarin.Forms;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    [Collection("Service")]
    public class OnTheClockTests : System.IDisposable
    {
        private readonly ServiceFixture _service;

        public OnTheClockTests(ServiceFixture service)
        {
            _service = service;
        }

        public void Dispose() => AppRun.Restore(_service);

        [Fact]
        public async Task On_the_clock_shows_the_team_by_state_and_the_map_their_clock_in_positions()
        {
            ((HeadlessPlatformService)DependencyService.Get<Services.IPlatformService>()).Geolocator.Position = new Position(52.52, 13.405);
            // The geolocator position set just above is recorded by this clock-in and later shown
            // as the map pin.
            var card = (TimeCardViewModel)(await AppRun.OpenAsync(_service, "ben@example.com", NavigationMenuPage.TimeCard)).BindingContext;
            await card.ClockInAsync();

            var page = (OnTheClockTimeCardView)await AppRun.OpenAsync(_service, "anna@example.com", NavigationMenuPage.ActiveTimeEntries, false);
            var list = (OnTheClockTimeCardViewModel)page.BindingContext;
            // The clocked-in employee's group comes first, and its single row reads "Clocked in".
            Assert.Equal(new[] { "Ben Beispiel", "Anna Muster" }, list.ExpandedGroups.Select(g => g.Name));
            Assert.Equal(new[] { "Clocked in" }, list.ExpandedGroups[0].Select(e => e.ClientName));
            // Choosing "Last Name" marks only the third of the four sort items. The check reads
            // each item's indicator visibility out of the frame's inner grid.
            list.ChooseSortByItemCommand.Execute(list.SortItems.Single(s => s.Name == "Last Name"));
            Assert.Equal(new[] { false, false, true, false }, page.Descendants().OfType<StackLayout>().Single(s => BindableLayout.GetItemsSource(s) == list.SortItems).Children.Select(f => ((Grid)((Grid)((Frame)f).Content).Children[1]).Children[0].IsVisible));

            // Showing only clocked-out users leaves just the manager's group and hides the map
            // button.
            list.ClockedOutCommand.Execute(null);
            await AppRun.UntilAsync(() => list.ExpandedGroups.Count == 1 && !list.IsMapButtonVisible);
            Assert.Equal("Anna Muster", list.ExpandedGroups[0].Name);

            list.AllButtonCommand.Execute(null);
            await AppRun.UntilAsync(() => list.ExpandedGroups.Count == 2);
            // The map opens with one pin at the clock-in position and centres its region on it.
            list.ShowMapForAllCommand.Execute(null);
            await AppRun.UntilAsync(() => AppRun.CurrentPage() is MapView);
            var map = (MapView)AppRun.CurrentPage();
            Assert.Equal(52.52, map.Map.Pins.Single().Position.Latitude, 6);
            Assert.Equal("Ben Beispiel", ((ExPin)map.Map.Pins.Single()).UserName);
            Assert.Equal(13.405, map.Map.VisibleRegion.Center.Longitude, 6);
        }

        [Fact]
        public async Task Team_timers_are_listed_by_the_chosen_sort_and_filtered_by_state()
        {
            await AppRun.OpenAsync(_service, "ben@example.com", NavigationMenuPage.TimeCard);
            var api = Caliburn.Micro.IoC.Get<ApiClient>();
            // Adds two timers: 600 s in state 2 and 7200 s in state 3. The paused filter below
            // returns the 600 s one, so state 2 is listed as paused and state 3 as stopped. The
            // manager has no timers and gets a "No Timers" row.
            await api.SaveTimerAsync(new ExTimerEntry { ClientName = "Acme", ActivityName = "Consulting", StartTime = System.DateTime.Now, TotalSeconds = 600, State = 2 });
            await api.SaveTimerAsync(new ExTimerEntry { ClientName = "Acme", ActivityName = "Support", StartTime = System.DateTime.Now, TotalSeconds = 7200, State = 3 });

            var page = (OnTheClockTimersView)await AppRun.OpenAsync(_service, "anna@example.com", NavigationMenuPage.ActiveClockTimers, false);
            var timers = (OnTheClockTimersViewModel)page.BindingContext;
            await AppRun.UntilAsync(() => timers.Entries.Count == 3);
            // The default status sort puts the no-timer row first, then stopped, then paused.
            Assert.Equal(new[] { "No Timers", "Stopped", "Paused" }, timers.Entries.Select(Describe));

            // Sorted by total time in the starting order, the 7200 s stopped timer leads.
            // Switching to ascending gives the no-timer row, then 600 s, then 7200 s.
            timers.ChooseSortByItemCommand.Execute(timers.SortItems.Single(s => s.Type == OnTheClockSortBy.TotalTime));
            await AppRun.UntilAsync(() => timers.CurrentSortByLabel == "Total Time" && Describe(timers.Entries[0]) == "Stopped");
            timers.OrderCommand.Execute(null);
            await AppRun.UntilAsync(() => timers.OrderLabel == "Ascending" && timers.Entries[0].IsNoTimers);
            Assert.Equal(new[] { "No Timers", "Paused", "Stopped" }, timers.Entries.Select(Describe));

            timers.PausedTimersButtonCommand.Execute(null);
            await AppRun.UntilAsync(() => timers.Entries.Count == 1);
            // 600 s reads as 0h 10m.
            Assert.Equal("0h 10m", timers.Entries[0].TotalTime);
            timers.NoTimersButtonCommand.Execute(null);
            await AppRun.UntilAsync(() => timers.Entries.Count == 1 && timers.Entries[0].IsNoTimers);
            Assert.Equal("Anna Muster", timers.Entries[0].Name);

            // Search: the employee chosen from the action sheet.
            HeadlessPlatform.Services.ActionSheets.Clear();
            // The search offers employees in an action sheet. Picking one leaves only that
            // person's two timers and unselects the All button, whose text turns black.
            timers.SearchButtonCommand.Execute(null);
            await AppRun.UntilAsync(() => HeadlessPlatform.Services.ActionSheets.Count == 1);
            HeadlessPlatform.Services.ActionSheets[0].SetResult("Ben Beispiel");
            await AppRun.UntilAsync(() => timers.Entries.Count == 2 && timers.Entries.All(e => e.Name == "Ben Beispiel"));
            Assert.Equal(Color.Black, timers.AllButtonTextColor);
        }

        [Fact]
        public async Task Sort_and_order_go_to_the_service_choosing_the_current_sort_again_only_closes_the_panel()
        {
            Settings.FirmId = "101";
            // The route answers with an empty timer list, so the test sees only the query strings
            // and the empty-state text.
            _service.Routes["ClockInOut/GetOnTheClockTimerData/101"] = r => (200, "{\"Success\":true,\"Timers\":[]}");
            var timers = new OnTheClockTimersViewModel();
            Assert.Equal("Status", timers.CurrentSortByLabel);
            timers.VisibilitySortByItemsCommand.Execute(null);
            Assert.True(timers.ShowSortItems);

            // Counts requests first, because choosing the sort that is already current must send
            // nothing.
            var asked = _service.Requests.Count;
            timers.ChooseSortByItemCommand.Execute(timers.SortItems[0]);
            Assert.False(timers.ShowSortItems);
            Assert.Equal(asked, _service.Requests.Count);

            timers.StoppedTimersButtonCommand.Execute(null);
            // Stopped is tab 3, the starting sort is 0 and the starting order is 1.
            await AppRun.UntilAsync(() => (_service.Requests.LastOrDefault() + "").EndsWith("?tab=3&sortBy=0&sortOrder=1&employeeId=0"));
            timers.ChooseSortByItemCommand.Execute(timers.SortItems[2]);
            await AppRun.UntilAsync(() => (_service.Requests.LastOrDefault() + "").EndsWith("?tab=3&sortBy=2&sortOrder=1&employeeId=0"));
            // One toggle of the order sends sortOrder 0. With no timers, the empty message shows
            // and the stopped button text is white, the selected colour.
            timers.OrderCommand.Execute(null);
            await AppRun.UntilAsync(() => (_service.Requests.LastOrDefault() + "").EndsWith("?tab=3&sortBy=2&sortOrder=0&employeeId=0") && !timers.HasItems);
            Assert.Equal("There are no timers.", timers.EmptyMessage);
            Assert.Equal(Color.White, timers.StoppedTimersButtonTextColor);

            // A picker's choice leaves every state button unselected and asks for all states.
            await timers.HandleAsync(new Messages.ItemSelectedFromPickerMessage(null), default);
            // The picker message resends with tab 0 and keeps the sort and the order.
            Assert.EndsWith("?tab=0&sortBy=2&sortOrder=0&employeeId=0", _service.Requests.Last());
            Assert.Equal(Color.Black, timers.AllButtonTextColor);
            Assert.Equal(Color.Black, timers.StoppedTimersButtonTextColor);
        }

        [Fact]
        public void Map_takes_the_positions_passed_skips_unreadable_ones_and_fits_its_region_around_them()
        {
            // Positions are passed through the navigation-parameter service, which the map clears
            // once it has read them.
            var parameters = Caliburn.Micro.IoC.Get<Services.NavigatedParamsService>();
            parameters.GeoLocations = new System.Collections.Generic.List<GeoLocationEvent>
            {
                new GeoLocationEvent
                {
                    // Comma decimals such as "10,5" are read as 10.5, while "far" and "north" are
                    // dropped. The dropped sub-position leaves this pin with one sub-pin.
                    Latitude = "10,5", Longitude = "20", UserName = "Ben",
                    SubGeoLocationEvents = new System.Collections.Generic.List<GeoLocationEvent>
                    {
                        new GeoLocationEvent { Latitude = "11,25", Longitude = "21" }, new GeoLocationEvent { Latitude = "north", Longitude = "21" },
                    },
                },
                new GeoLocationEvent { Latitude = "far", Longitude = "20" },
                new GeoLocationEvent { Latitude = "20,5", Longitude = "20" },
            };
            var map = new MapViewModel();

            Assert.Null(parameters.GeoLocations);
            // Pins and the route take only the readable top-level positions, in order.
            Assert.Equal(new[] { 10.5, 20.5 }, map.Pins.Select(p => p.Position.Latitude));
            Assert.Equal(new[] { 10.5, 20.5 }, map.RouteCoordinates.Select(p => p.Latitude));
            Assert.Equal(11.25, map.Pins[0].SubPins.Single().Position.Latitude);
            // A position without sub-events gets no sub-pin list at all.
            Assert.Null(map.Pins[1].SubPins);
            // The centre is the midpoint of 10.5 and 20.5.
            Assert.Equal(15.5, map.VisibleRegion.Center.Latitude, 6);
            // The radius is the whole 10 degrees between the points, so the region spans 20.
            Assert.Equal(20, map.VisibleRegion.LatitudeDegrees, 1);
        }

        /// <summary>
        /// Names a timer by its clock type with "Timer" removed, or "No Timers" for the row of an
        /// employee without timers.
        /// </summary>
        private static string Describe(OnTheClockTimer timer) =>
            timer.IsNoTimers ? "No Timers" : ((TimerClockType)timer.TimerClockType).ToString().Replace("Timer", "").Replace("Stopped", "Stopped");
    }
}
