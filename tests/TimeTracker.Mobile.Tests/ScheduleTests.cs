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
            await IoC.Get<ApiClient>().AddScheduleAsync(new ScheduleModel { Title = "Early", ShiftFrom = today.AddHours(6), ShiftTo = today.AddHours(14), ScheduleColorId = 2 });
            await IoC.Get<ApiClient>().AddScheduleAsync(new ScheduleModel { Title = "Night", ShiftFrom = today.AddHours(22), ShiftTo = today.AddHours(30) });
            await schedule.LoadAsync();

            var days = ((Grid)page.FindByName<Calendar>("calendar").Content).Children.Cast<DayView>().ToList();
            Assert.Equal(42, days.Count);
            Assert.Equal(new[] { "6:00AM Early", "10:00PM Night" }, Titles(days.Single(d => d.BindingContext is Xamarin.Plugin.Calendar.Models.DayModel m && m.Date == today)));
            ((TapGestureRecognizer)((Grid)days.Single(d => ((Xamarin.Plugin.Calendar.Models.DayModel)d.BindingContext).Date == today.AddDays(1)).Content).GestureRecognizers[0]).SendTapped(days[0]);
            await AppRun.UntilAsync(() => schedule.SelectedDate == today.AddDays(1));
            Assert.Equal(new[] { "Night" }, schedule.SelectedDayShifts.Select(s => s.Title));

            schedule.AddShift();
            await AppRun.UntilAsync(() => AppRun.CurrentPage() is ShiftView);
            var shift = (ShiftViewModel)AppRun.CurrentPage().BindingContext;
            await AppRun.UntilAsync(() => shift.Colors.Count == 3);
            await shift.SaveAsync();
            Assert.Equal("Please enter a title for the shift.", await AppRun.PopupTextAsync());
            shift.Title = "Late";
            shift.SelectedColor = shift.Colors[2];
            await shift.SaveAsync();
            await AppRun.UntilAsync(() => AppRun.CurrentPage() is ScheduleView && schedule.SelectedDayShifts.Count == 2);
            Assert.Equal(new[] { "Night", "Late" }, schedule.SelectedDayShifts.Select(s => s.Title));
            Assert.Equal(Color.FromHex("#F5A623"), schedule.SelectedDayShifts[1].ScheduleColor);

            var card = page.FindByName<StackLayout>("dayShifts").Children.OfType<ShiftControl>().First();
            ((IButtonController)((Grid)card.Content).Children.OfType<Button>().Single()).SendClicked();
            await AppRun.UntilAsync(() => AppRun.CurrentPage() is ShiftInfoView);
            var info = (ShiftInfoViewModel)AppRun.CurrentPage().BindingContext;
            Assert.Equal("Ben Beispiel", info.EmployeeName);
            Assert.Equal($"{today:ddd} 10:00PM - {today.AddDays(1):ddd} 6:00AM", info.DurationLabel);
        }

        private static string[] Titles(DayView day) =>
            ((Xamarin.Plugin.Calendar.Models.DayModel)day.BindingContext).MonthTabEvents.Cast<ScheduleModel>().Select(s => s.ShiftTitleForMonthTab).ToArray();
    }
}
