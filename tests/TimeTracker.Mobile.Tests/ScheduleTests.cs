/*
 * Covers the schedule screens: the month calendar with per-day shift titles, selecting a day,
 * adding a shift and opening its info, and the month list's start and end date boxes. It also
 * covers how a shift whose end is not after its start is saved and labelled. Shifts are added
 * through the API client, and the view model is reloaded before the page is read. Dispose restores
 * the app after each test.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Controls;
using TimeTracker.Models;
using TimeTracker.ViewModels;
using TimeTracker.Views;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Controls;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    [Collection("Service")]
    public class ScheduleTests : IDisposable
    {
        private readonly ServiceFixture _service;

        public ScheduleTests(ServiceFixture service)
        {
            _service = service;
        }

        public void Dispose() => AppRun.Restore(_service);

        [Fact]
        public async Task Schedule_month_shows_its_shifts_a_shift_is_added_and_its_info_opened()
        {
            var page = (ScheduleView)await AppRun.OpenAsync(_service, "ben@example.com", NavigationMenuPage.Schedule);
            var schedule = (ScheduleViewModel)page.BindingContext;
            var today = DateTime.Today;
            // An early shift from 6:00 to 14:00, and a night shift from 22:00 to 6:00 the next
            // day, so the night shift belongs to both days.
            await IoC.Get<ApiClient>().AddScheduleAsync(new ScheduleModel { Title = "Early", ShiftFrom = today.AddHours(6), ShiftTo = today.AddHours(14), ScheduleColorId = 2 });
            await IoC.Get<ApiClient>().AddScheduleAsync(new ScheduleModel { Title = "Night", ShiftFrom = today.AddHours(22), ShiftTo = today.AddHours(30) });
            await schedule.LoadAsync();

            var days = ((Grid)page.FindByName<Calendar>("calendar").Content).Children.Cast<DayView>().ToList();
            // The calendar lays out six weeks of seven days, which is 42 cells.
            Assert.Equal(42, days.Count);
            Assert.Equal(new[] { "6:00AM Early", "10:00PM Night" }, Titles(days.Single(d => d.BindingContext is Xamarin.Plugin.Calendar.Models.DayModel m && m.Date == today)));
            ((TapGestureRecognizer)((Grid)days.Single(d => ((Xamarin.Plugin.Calendar.Models.DayModel)d.BindingContext).Date == today.AddDays(1)).Content).GestureRecognizers[0]).SendTapped(days[0]);
            // Tapping tomorrow's cell selects it, and only the night shift reaches into that day.
            await AppRun.UntilAsync(() => schedule.SelectedDate == today.AddDays(1));
            Assert.Equal(new[] { "Night" }, schedule.SelectedDayShifts.Select(s => s.Title));

            // The new shift lands on the selected day, next to the night shift.
            schedule.AddShift();
            await AppRun.UntilAsync(() => AppRun.CurrentPage() is ShiftView);
            var shift = (ShiftViewModel)AppRun.CurrentPage().BindingContext;
            // Waits for the three shift colours to load before saving.
            await AppRun.UntilAsync(() => shift.Colors.Count == 3);
            await shift.SaveAsync();
            Assert.Equal("Please enter a title for the shift.", await AppRun.PopupTextAsync());
            shift.Title = "Late";
            // The third colour is the one checked below as the card's colour.
            shift.SelectedColor = shift.Colors[2];
            await shift.SaveAsync();
            await AppRun.UntilAsync(() => AppRun.CurrentPage() is ScheduleView && schedule.SelectedDayShifts.Count == 2);
            Assert.Equal(new[] { "Night", "Late" }, schedule.SelectedDayShifts.Select(s => s.Title));
            Assert.Equal(Color.FromHex("#F5A623"), schedule.SelectedDayShifts[1].ScheduleColor);

            // The first card on the selected day is the night shift, and its button opens the info
            // page.
            var card = page.FindByName<StackLayout>("dayShifts").Children.OfType<ShiftControl>().First();
            ((IButtonController)((Grid)card.Content).Children.OfType<Button>().Single()).SendClicked();
            await AppRun.UntilAsync(() => AppRun.CurrentPage() is ShiftInfoView);
            var info = (ShiftInfoViewModel)AppRun.CurrentPage().BindingContext;
            Assert.Equal("Ben Beispiel", info.EmployeeName);
            Assert.False(info.HasClientProject);
            // The label names two weekdays because the shift ends the next morning.
            Assert.Equal($"{today:ddd} 10:00PM - {today.AddDays(1):ddd} 6:00AM", info.DurationLabel);
        }

        [Fact]
        public async Task The_month_list_shows_the_start_date_on_a_days_first_shift_and_a_night_shifts_end_date()
        {
            var page = (ScheduleView)await AppRun.OpenAsync(_service, "ben@example.com", NavigationMenuPage.Schedule);
            var today = DateTime.Today;
            await IoC.Get<ApiClient>().AddScheduleAsync(new ScheduleModel { Title = "Early", ShiftFrom = today.AddHours(6), ShiftTo = today.AddHours(14) });
            await IoC.Get<ApiClient>().AddScheduleAsync(new ScheduleModel { Title = "Night", ShiftFrom = today.AddHours(22), ShiftTo = today.AddHours(30) });
            await ((ScheduleViewModel)page.BindingContext).LoadAsync();

            // Each row of the first group exposes two boxes: the first shows a start date and the
            // second an end date.
            var rows = ((ITemplatedItemsView<Cell>)page.FindByName<ListView>("monthList")).TemplatedItems.GetGroup(0).Cast<ViewCell>()
                .Select(c => ((Grid)c.View).Children.OfType<Frame>().Take(2).ToList()).ToList();
            // A box counts as shown only when it is visible and not transparent; its text is its
            // labels joined.
            string Box(Frame box) => box.IsVisible && box.Opacity > 0 ? string.Join(" ", ((StackLayout)box.Content).Children.Cast<Label>().Select(l => l.Text)) : "";
            string Day(DateTime date) => date.ToString("ddd").ToUpper() + " " + date.Day;
            // The early row shows only today's start box. The night row, a later shift on the same
            // day, shows no start box but shows the next day as its end.
            Assert.Equal(new[] { (Day(today), ""), ("", Day(today.AddDays(1))) }, rows.Select(r => (Box(r[0]), Box(r[1]))));
            Assert.Equal((Color.FromHex("#3A99FC"), Color.White), (rows[0][0].BackgroundColor, ((Label)((StackLayout)rows[0][0].Content).Children[1]).TextColor));
        }

        [Fact]
        public async Task A_shift_ending_at_or_before_its_start_runs_into_the_next_day_and_is_shown_so()
        {
            Settings.FirmId = "101";
            string posted = null;
            // Captures the body that the shift posts and answers with success.
            _service.Routes["101/schedule"] = r => { posted = new System.IO.StreamReader(r.InputStream).ReadToEnd(); return (200, "{\"Success\":true}"); };
            await _service.NavigationPage.PushAsync(new ContentPage());
            // Only the day of Date is used; the shift's times come from From and To. Since To
            // (6:00) is not after From (22:00), the end moves to the next day, and the title is
            // trimmed.
            var shift = new ShiftViewModel { Date = new DateTime(2026, 3, 4, 15, 0, 0), Title = " Night ", From = TimeSpan.FromHours(22), To = TimeSpan.FromHours(6) };
            await shift.SaveAsync();
            Assert.Contains("\"Title\":\"Night\"", posted);
            Assert.Contains("\"ShiftFrom\":\"2026-03-04T22:00:00\",\"ShiftTo\":\"2026-03-05T06:00:00\"", posted);

            var night = new ScheduleModel { Title = "Night", ShiftFrom = new DateTime(2026, 3, 4, 22, 0, 0), ShiftTo = new DateTime(2026, 3, 5, 6, 0, 0) };
            // Without a colour, the shift gets the theme's blue.
            ScheduleViewModel.Describe(night, null);
            Assert.True(night.IsDurationMoreThanDay);
            Assert.Equal("Wed 10:00PM - Thu 6:00AM", night.DurationLabel);
            Assert.Equal("10:00PM Night", night.ShiftTitleForMonthTab);
            Assert.Null(night.ClientProjectName);
            Assert.Equal(Theme.COLOR_TEXT_BLUE, night.ScheduleColor);

            var early = new ScheduleModel { Title = "Early", ShiftFrom = new DateTime(2026, 3, 4, 6, 0, 0), ShiftTo = new DateTime(2026, 3, 4, 14, 0, 0) };
            // A given colour code becomes the border colour, and a shift within one day gets a
            // label without weekdays.
            ScheduleViewModel.Describe(early, new ScheduleColorModel { ColorCode = "#7ED321" });
            Assert.Equal("6:00AM - 2:00PM", early.DurationLabel);
            Assert.Equal(Color.FromHex("#7ED321"), early.ScheduleBorderColor);
            // The info view model reads the shift selected in the parameter service, and its label
            // puts the full date on its own line above the times.
            _service.NewDataService(out _);
            Caliburn.Micro.IoC.Get<Services.NavigatedParamsService>().SelectedShift = early;
            Assert.Equal("Wednesday, March 04, 2026" + Environment.NewLine + "6:00AM - 2:00PM", new ShiftInfoViewModel().DurationLabel);
        }

        /// <summary>
        /// Reads the month-tab titles of the shifts attached to a calendar day.
        /// </summary>
        private static string[] Titles(DayView day) =>
            ((Xamarin.Plugin.Calendar.Models.DayModel)day.BindingContext).MonthTabEvents.Cast<ScheduleModel>().Select(s => s.ShiftTitleForMonthTab).ToArray();
    }
}
