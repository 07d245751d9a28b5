using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Messages;
using TimeTracker.Models;
using TimeTracker.Models.Schedule;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The firm's schedule of a month: the month's days with their shifts, the shifts of the tapped day
    /// (each opens its shift info), and the month's shifts grouped by day; a shift is added on the shift page.
    /// </summary>
    public class ScheduleViewModel : BaseViewModel, IHandle<CalendarDayTappedMessage>
    {
        private List<ScheduleModel> _schedules = new List<ScheduleModel>();
        private DateTime _month = DateTime.Today.AddDays(1 - DateTime.Today.Day);
        private DateTime _selectedDate = DateTime.Today;

        public List<DayModel> MonthDays { get; private set; }
        public List<ScheduleModel> SelectedDayShifts { get; private set; }
        public List<ScheduleDayGroup> MonthGroups { get; private set; }
        public string MonthLabel => _month.ToString("MMMM yyyy");
        public double WeekDayWidth => 50;

        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                _selectedDate = value.Date;
                _month = _selectedDate.AddDays(1 - _selectedDate.Day);
                Build();
            }
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            _eventAggregator.SubscribeOnUIThread(this);
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.Schedule));
            await LoadAsync();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            _eventAggregator.Unsubscribe(this);
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        public async Task LoadAsync()
        {
            ShowBusy();
            var colors = await _apiClient.GetScheduleColorsAsync();
            var result = await _apiClient.GetSchedulesAsync();
            HideBusy();
            if (result?.Success != true)
            {
                ShowMessagePopupAsync(result?.MessageError);
                return;
            }
            _schedules = result.Schedules ?? new List<ScheduleModel>();
            foreach (var shift in _schedules)
                Describe(shift, colors?.ScheduleColors?.FirstOrDefault(c => c.Id == shift.ScheduleColorId));
            Build();
        }

        /// <summary>The labels and colours a shift is shown with.</summary>
        public static void Describe(ScheduleModel shift, ScheduleColorModel color)
        {
            shift.IsDurationMoreThanDay = shift.ShiftTo.Date > shift.ShiftFrom.Date;
            shift.DurationLabel = shift.IsDurationMoreThanDay
                ? $"{shift.ShiftFrom:ddd h:mmtt} - {shift.ShiftTo:ddd h:mmtt}"
                : $"{shift.ShiftFrom:h:mmtt} - {shift.ShiftTo:h:mmtt}";
            shift.ShiftTitleForMonthTab = $"{shift.ShiftFrom:h:mmtt} {shift.Title}";
            shift.ScheduleColor = color?.ColorValue ?? Theme.COLOR_TEXT_BLUE;
            shift.ScheduleBorderColor = shift.ScheduleColor;
            shift.ScheduleTextColor = Color.White;
        }

        /// <summary>The month's six weeks from the Monday on or before the 1st, the tapped day and the month's groups.</summary>
        private void Build()
        {
            var first = _month.AddDays(-(((int)_month.DayOfWeek + 6) % 7));
            MonthDays = Enumerable.Range(0, 42).Select(i => first.AddDays(i)).Select(d => new DayModel
            {
                Date = d,
                IsThisMonth = d.Month == _month.Month,
                IsSelected = d == _selectedDate,
                MonthTabEvents = ShiftsOn(d),
            }).ToList();
            SelectedDayShifts = ShiftsOn(_selectedDate);
            MonthGroups = _schedules.Where(s => s.ShiftFrom.Year == _month.Year && s.ShiftFrom.Month == _month.Month)
                .OrderBy(s => s.ShiftFrom).GroupBy(s => s.ShiftFrom.Date)
                .Select(g => new ScheduleDayGroup(g.Key.ToString("dddd, MMMM dd"), g.Select(DescribeDates))).ToList();
            foreach (var name in new[] { nameof(MonthDays), nameof(SelectedDayShifts), nameof(MonthGroups), nameof(MonthLabel), nameof(SelectedDate) })
                OnPropertyChanged(name);
        }

        /// <summary>
        /// A row of the month list: the weekday and day of the shift's start and end (coloured as the
        /// calendar colours a day, today highlighted), the start's box on the day's first shift only.
        /// </summary>
        private static ScheduleModel DescribeDates(ScheduleModel shift, int indexInDay)
        {
            var start = new CalendarDayModel { Date = shift.ShiftFrom };
            var end = new CalendarDayModel { Date = shift.ShiftTo };
            shift.NameOfStartDay = start.NameOfDay;
            shift.StartDay = start.Day;
            shift.NameOfEndDay = end.NameOfDay;
            shift.EndDay = end.Day;
            shift.IsNotFirstSchedulePerDay = indexInDay > 0;
            shift.DateBackgroundColor = start.BackgroundColor;
            shift.DateTextColor = start.TextColor;
            shift.ShiftInfoRowSpan = shift.IsDurationMoreThanDay ? 1 : 2;
            shift.ShiftInfoVerticalOptions = LayoutOptions.Center;
            return shift;
        }

        /// <summary>The shifts that start on the date or run into it from an earlier day.</summary>
        private List<ScheduleModel> ShiftsOn(DateTime date) =>
            _schedules.Where(s => s.ShiftFrom.Date == date || (s.ShiftFrom.Date < date && s.ShiftTo > date)).OrderBy(s => s.ShiftFrom).ToList();

        public Task HandleAsync(CalendarDayTappedMessage message, CancellationToken cancellationToken)
        {
            SelectedDate = message.Date;
            return Task.CompletedTask;
        }

        public void NextMonth() => SelectedDate = _month.AddMonths(1);

        public void PreviousMonth() => SelectedDate = _month.AddMonths(-1);

        public void AddShift()
        {
            _navigationService.For<ShiftViewModel>().WithParam(v => v.Date, _selectedDate).Navigate(true);
        }

        /// <summary>A shift card's button: the shift's info page.</summary>
        public void GoToDetailsPage(Button source)
        {
            if (!(source.BindingContext is ScheduleModel shift))
                return;
            _navParamsService.SelectedShift = shift;
            _navigationService.For<ShiftInfoViewModel>().Navigate(true);
        }
    }

    /// <summary>The shifts of one day; Key is the day's heading.</summary>
    public class ScheduleDayGroup : List<ScheduleModel>
    {
        public ScheduleDayGroup(string key, IEnumerable<ScheduleModel> shifts) : base(shifts)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
