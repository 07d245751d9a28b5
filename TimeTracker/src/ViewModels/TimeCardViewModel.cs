/*
 * Drives the user's clock-in, break and clock-out from the time card the API returns. CheckAction
 * checks every action against the loaded segments; the action is then saved through the API, the
 * card is reloaded, and the device position is sent with the same action. The open segment, the
 * last one with its buttons visible, decides IsClockedIn, IsOnBreak and StatusLabel. All three are
 * raised together whenever Items is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Xamarin.Forms;
using TimeTracker.API;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using TimeTracker.Models;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// The user's own time card: clock in, break, clock out (each saved as a GeolocationAction with the
    /// device's position), today's segments and the day's summary.
    /// </summary>
    public class TimeCardViewModel : BaseViewModel
    {
        private List<TimeCardItem> _items = new List<TimeCardItem>();
        private string _summaryLabel;

        public int TimeCardId { get; private set; }

        public List<TimeCardItem> Items
        {
            get => _items;
            set
            {
                // Null becomes an empty list, so OpenItem and the state properties can always
                // query Items.
                _items = value ?? new List<TimeCardItem>();
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(IsClockedIn));
                OnPropertyChanged(nameof(IsOnBreak));
                OnPropertyChanged(nameof(StatusLabel));
            }
        }

        /// <summary>The running segment (End not set), if any.</summary>
        private TimeCardItem OpenItem => Items.LastOrDefault(i => i.IsButtonsVisible);

        /// <summary>
        /// This is true during a break as well, because a break is itself the open segment.
        /// </summary>
        public bool IsClockedIn => OpenItem != null;

        public bool IsOnBreak => OpenItem?.IsBreak == true;

        /// <summary>
        /// Reads, for example, "On a Break since " followed by the open segment's StartForDisplay.
        /// </summary>
        public string StatusLabel => OpenItem == null ? "Clocked Out"
            : (IsOnBreak ? "On a Break since " : "Clocked In since ") + OpenItem.StartForDisplay;

        public string SummaryLabel
        {
            get => _summaryLabel;
            set
            {
                _summaryLabel = value;
                OnPropertyChanged(nameof(SummaryLabel));
            }
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.TimeCard));
            await LoadAsync();
        }

        public Task ClockInAsync() => SaveAsync(GeolocationAction.ClockIn);

        public Task StartBreakAsync() => SaveAsync(GeolocationAction.BreakIn);

        public Task EndBreakAsync() => SaveAsync(GeolocationAction.BreakOut);

        public Task ClockOutAsync() => SaveAsync(GeolocationAction.ClockOut);

        /// <summary>The message when the action does not fit the clock's state; null when it does.</summary>
        public string CheckAction(string action)
        {
            // ClockIn is refused only when already clocked in. Every other action needs a
            // clock-in: BreakIn is refused during a break, BreakOut outside one, and ClockOut is
            // allowed with or without a break running.
            if (action == GeolocationAction.ClockIn)
                return IsClockedIn ? "You are already clocked in." : null;
            if (!IsClockedIn)
                return "You are not clocked in.";
            if (action == GeolocationAction.BreakIn && IsOnBreak)
                return "You are already on a break.";
            if (action == GeolocationAction.BreakOut && !IsOnBreak)
                return "You are not on a break.";
            return null;
        }

        private async Task SaveAsync(string action)
        {
            // The check uses the items from the last load, before anything is sent.
            var mistake = CheckAction(action);
            if (mistake != null)
            {
                ShowMessagePopupAsync(mistake);
                return;
            }

            ShowBusy();
            var result = await _apiClient.SaveTimeCardAsync(new TimeCardResponse { TimeCardId = TimeCardId, Action = action });
            if (result?.Success != true)
            {
                ShowMessagePopupAsync(result?.MessageError);
                return;
            }
            // Reloading first updates TimeCardId from the server, so the position event carries
            // the id of the freshly loaded card.
            await LoadAsync();
            await SendPositionAsync(action);
            HideBusy();
        }

        /// <summary>The device's position goes with each clock event unless the firm has geolocation off.</summary>
        private async Task SendPositionAsync(string action)
        {
            // Only an explicit Off stops it; a missing firm model or setting still sends the
            // position.
            if (FirmModel?.FirmResponse?.GeoLocationSetting == GeolocationSetting.Off)
                return;
            // Waits at most ten seconds for a fix; no position means no event and no message.
            var position = await _platformService.GetGeolocator().GetPositionAsync(TimeSpan.FromSeconds(10));
            if (position == null)
                return;
            // Coordinates are written in invariant culture, and LocationTime is local time as
            // hour, minutes and AM/PM, e.g. 2:05PM.
            await _apiClient.SendGeoposionAsync(new GeoLocationEventTimeCard
            {
                TimeCardId = TimeCardId,
                Latitude = position.Latitude.ToString(CultureInfo.InvariantCulture),
                Longitude = position.Longitude.ToString(CultureInfo.InvariantCulture),
                TimerAction = action,
                LocationTime = DateTimeHelper.GetNowDateTime(true).ToString("h:mmtt"),
            });
        }

        public async Task LoadAsync()
        {
            var card = await _apiClient.GetTimeCardAsync();
            // On failure the previous Items and summary stay, and no summary is requested.
            if (card?.Success != true)
            {
                ShowMessagePopupAsync(card?.MessageError);
                return;
            }
            TimeCardId = card.TimeCardId;
            Items = card.Items;

            var today = DateTimeHelper.GetNowDateTime(true).Date;
            // Today's range runs from local midnight to the next midnight, both as Unix
            // timestamps.
            var summary = await _apiClient.GetTimeCardSummaryAsync(Settings.UserId, today.DateTimeToUnixTimestamp(),
                today.AddDays(1).DateTimeToUnixTimestamp(), true);
            // Minutes are split by integer division: 135 worked minutes give "2h 15m". A failed
            // summary leaves the previous label.
            if (summary?.Success == true)
                SummaryLabel = $"Today: {summary.WorkedMinutes / 60}h {summary.WorkedMinutes % 60}m worked, {summary.BreakMinutes / 60}h {summary.BreakMinutes % 60}m break";
        }

        public void OpenDetailsPage(Button source)
        {
            // Shows the tapped segment's name, its start and end, and its total in a popup.
            if (source.BindingContext is TimeCardItem item)
                ShowMessagePopupAsync($"{item.Name}{Environment.NewLine}{item.StartForDisplay} - {item.EndForDisplay}{Environment.NewLine}{item.TotalForDisplay}");
        }

        public void OnEditorClickAsync(ImageButton source)
        {
            if (source.BindingContext is TimeCardItem item)
                ShowMessagePopupAsync(item.Description);
        }
    }
}
