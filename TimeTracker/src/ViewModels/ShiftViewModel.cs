/*
 * Builds a new shift for the signed-in user from a date, title, start and end time and a picked
 * colour, and posts it to the API. The colours are fetched on activation. Choosing one repaints
 * every colour's background, so only the chosen one is highlighted.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeTracker.API;
using TimeTracker.Models;

namespace TimeTracker.ViewModels
{
    /// <summary>A new shift of the user on Date: its title, times and colour; a shift that ends at or before its start runs into the next day.</summary>
    public class ShiftViewModel : BaseViewModel
    {
        private List<ScheduleColorModel> _colors = new List<ScheduleColorModel>();
        private ScheduleColorModel _selectedColor;

        public DateTime Date { get; set; } = DateTime.Today;
        public string Title { get; set; }
        public TimeSpan From { get; set; } = TimeSpan.FromHours(9);
        public TimeSpan To { get; set; } = TimeSpan.FromHours(17);

        public List<ScheduleColorModel> Colors
        {
            get => _colors;
            set
            {
                _colors = value;
                OnPropertyChanged(nameof(Colors));
            }
        }

        public ScheduleColorModel SelectedColor
        {
            get => _selectedColor;
            set
            {
                _selectedColor = value;
                foreach (var color in Colors)
                    color.BackgroundColor = color == value ? Theme.COLOR_TEXT_GRAY : Xamarin.Forms.Color.Transparent;
                OnPropertyChanged(nameof(SelectedColor));
            }
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            var result = await _apiClient.GetScheduleColorsAsync();
            // A failed colour request leaves an empty palette and shows no message.
            Colors = result?.ScheduleColors ?? new List<ScheduleColorModel>();
        }

        public async Task SaveAsync()
        {
            if (string.IsNullOrWhiteSpace(Title))
            {
                ShowMessagePopupAsync("Please enter a title for the shift.");
                return;
            }
            // With no colour picked the id is 0, and ScheduleViewModel.Describe then falls back to
            // its default colour if no palette entry has that id. An end at or before the start
            // moves to the next day: From 22:00 and To 06:00 end at 06:00 the next day, and equal
            // times give a 24-hour shift.
            var shift = new ScheduleModel
            {
                EmployeeId = Settings.UserId,
                Title = Title.Trim(),
                ScheduleColorId = SelectedColor?.Id ?? 0,
                ShiftFrom = Date.Date + From,
                ShiftTo = Date.Date.AddDays(To <= From ? 1 : 0) + To,
            };
            ShowBusy();
            var result = await _apiClient.AddScheduleAsync(shift);
            HideBusy();
            if (result?.Success != true)
            {
                ShowMessagePopupAsync(result?.MessageError);
                return;
            }
            GoBack();
        }
    }
}
