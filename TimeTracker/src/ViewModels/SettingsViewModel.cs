/*
 * Backs the settings page: the app version (with currency appended), a web link, the
 * ask-before-delete toggle, and a timer rounding value picked as hours "0 Hr"–"5 Hr" plus minutes
 * "0 Min"–"59 Min". The constructor builds the picker strings and selects values from the cached
 * firm in Settings. The first activation reloads the firm from the API, caches it back into
 * Settings.FirmModel and selects again. Each change to either picker runs ValidationHrMin.
 * SaveChangesAsync parses the two strings back to integers, sends them, and on success writes them
 * to Settings.
 */
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TimeTracker.API;
using TimeTracker.API.Responses;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using TimeTracker.Models;
using TimeTracker.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace TimeTracker.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private bool _isDataLoaded;
        private string _appVersion;
        private FirmResponse _firm;
        private ObservableCollection<string> _hrTime;
        private string _selectedHrTime;
        private ObservableCollection<string> _minTime;
        private string _selectedMinTime;
        private ICommand _linkCommand;

        public string AppVersion
        {
            get => _appVersion;
            set
            {
                _appVersion = value;
                OnPropertyChanged(nameof(AppVersion));
                NotifyOfPropertyChange(() => AppVersion);
            }
        }

        public FirmResponse Firm
        {
            get => _firm;
            set
            {
                _firm = value;
                OnPropertyChanged(nameof(Firm));
                NotifyOfPropertyChange(() => Firm);
            }
        }

        public ObservableCollection<string> HrTime
        {
            get => _hrTime;
            set
            {
                _hrTime = value;
                NotifyOfPropertyChange(() => HrTime);
                OnPropertyChanged(nameof(HrTime));
            }
        }

        public string SelectedHrTime
        {
            get => _selectedHrTime;
            set
            {
                _selectedHrTime = value;
                OnPropertyChanged(nameof(SelectedHrTime));
                NotifyOfPropertyChange(() => SelectedHrTime);

                ValidationHrMin();
            }
        }

        public ObservableCollection<string> MinTime
        {
            get => _minTime;
            set
            {
                _minTime = value;
                NotifyOfPropertyChange(() => MinTime);
                OnPropertyChanged(nameof(MinTime));
            }
        }

        public string SelectedMinTime
        {
            get => _selectedMinTime;
            set
            {
                _selectedMinTime = value;
                OnPropertyChanged(nameof(SelectedMinTime));
                NotifyOfPropertyChange(() => SelectedMinTime);

                ValidationHrMin();
            }
        }

        public string WebLink => "www.timesheets.example";

        /// <summary>
        /// The rounding controls show only for admins and only when App.EnableMultiTimers is set.
        /// </summary>
        public bool ShowRounding => Settings.IsAdmin && App.EnableMultiTimers;

        public ICommand LinkCommand
        {
            get => _linkCommand;
            set
            {
                _linkCommand = value;
                OnPropertyChanged(nameof(LinkCommand));
            }
        }

        private void ValidationHrMin()
        {
            if (SelectedMinTime == HrTime.FirstOrDefault() && SelectedMinTime == MinTime[0])
            {
                SelectedMinTime = MinTime[1];
                NotifyOfPropertyChange(() => SelectedMinTime);
            }

            // When the pair reads "0 Hr" and "0 Min", a task waits 10 ms and then sets minutes to
            // "1 Min". That setter runs this check again, and it finds nothing more to do. The
            // check relies on HrTime and MinTime being filled, which the constructor does before
            // its first selection.
            if (SelectedMinTime == MinTime.FirstOrDefault() && SelectedHrTime == HrTime.FirstOrDefault())
            {
                Task.Factory.StartNew(() =>
                {
                    Task.Delay(10).Wait();
                    SelectedMinTime = MinTime[1];
                });
            }
        }

        public bool AskBeforeDelete
        {
            get => Settings.AskBeforeDelete;
            set
            {
                Settings.AskBeforeDelete = value;
                NotifyOfPropertyChange(() => AskBeforeDelete);
                OnPropertyChanged(nameof(AskBeforeDelete));
            }
        }

        public SettingsViewModel()
        {
            // The navigation message for the Settings page is published on construction and again
            // on every activation.
            _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.Settings));

            LinkCommand = new Command(async () =>
            {
                try
                {
                    await Browser.OpenAsync("https://" + WebLink, BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception)
                {
                    // No browser may be installed on the device.
                }
            });

            AppVersion = AppInfo.VersionString;

            // The currency name is appended to the version text only when all three firm objects
            // exist, ProductId is not 6, and a currency name is present.
            if (FirmModel != null && FirmModel.Firm != null && FirmModel.FirmResponse != null)
            {
                if (FirmModel.Firm.ProductId != 6 && !string.IsNullOrEmpty(FirmModel.FirmResponse.CurrencyName))
                {
                    AppVersion += Res.Res.Settings_Currency + FirmModel.FirmResponse.CurrencyName;
                }
            }

            // AskBeforeDelete reads and writes Settings directly, so assigning it its own value
            // only raises change notifications.
            AskBeforeDelete = Settings.AskBeforeDelete;

            var minTime = new ObservableCollection<string>();
            // The " Min" and " Hr" suffixes built here are what SaveChangesAsync strips before
            // parsing, so the two formats must stay the same.
            for (var i = 0; i < 60; i++)
            {
                minTime.Add($"{i} Min");
            }

            MinTime = minTime;

            var hrTime = new ObservableCollection<string>();
            for (var i = 0; i < 6; i++)
            {
                hrTime.Add($"{i} Hr");
            }

            HrTime = hrTime;

            // The initial selection comes from the cached firm. LoadDataAsync later replaces it
            // with fresh data.
            SetSelectedHrMinTime(Settings.FirmModel.FirmResponse);
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            await _eventAggregator.PublishOnUIThreadAsync(new PageNavigatedMessage(NavigationMenuPage.Settings));

            // _isDataLoaded is set even when there is no connection or the request fails. The
            // subscription and the load therefore run at most once per instance, and later
            // activations only republish the message.
            if (_isDataLoaded)
            {
                return;
            }

            _eventAggregator.SubscribeOnPublishedThread(this);

            await LoadDataAsync();

            _isDataLoaded = true;
        }

        private async Task LoadDataAsync()
        {
            if (!ConnectivityHelper.HasConnection())
            {
                return;
            }

            ShowBusy(Res.Res.Common_Loading);
            // Settings.FirmId is kept as a string. int.Parse throws FormatException if it is not
            // numeric.
            var response = await _apiClient.GetFirmAsync(int.Parse(Settings.FirmId));
            HideBusy();

            if (response.Success)
            {
                // The model is read, its FirmResponse is replaced, and it is assigned back through
                // the Settings setter rather than only being changed in place.
                var fm = Settings.FirmModel;
                fm.FirmResponse = response;
                Settings.FirmModel = fm;

                Firm = response;

                SetSelectedHrMinTime(Firm);
            }
            else
            {
                ShowToastMessage($"{Res.Res.Common_Error} {response.MessageError}", ToastStatus.Error);
            }
        }

        private void SetSelectedHrMinTime(FirmResponse firm)
        {
            if (firm != null)
            {
                var hr = firm.TimerRoundingHours;
                var min = firm.TimerRoundingMinutes;

                // A stored 60 minutes is carried into the hour, so 1 Hr 60 Min becomes "2 Hr" and
                // "0 Min". A carry from 5 hours gives "6 Hr", which is not one of HrTime's
                // entries.
                if (min == 60)
                {
                    hr++;
                    min = 0;
                }

                // Hours are set before minutes, and each setter runs ValidationHrMin. A firm with
                // 0 and 0 therefore ends up showing "1 Min" after the delayed correction.
                SelectedHrTime = $"{hr} Hr";
                SelectedMinTime = $"{min} Min";
            }
            else
            {
                // Without firm data the picker starts at "0 Hr" and "0 Min", which ValidationHrMin
                // then moves to "1 Min".
                SelectedHrTime = HrTime.FirstOrDefault();
                SelectedMinTime = MinTime.FirstOrDefault();
            }
        }

        private void ChangePassword()
        {
            _navigationService.For<ChangePasswordViewModel>().Navigate(true);
        }

        public async void SaveChangesAsync()
        {
            CheckConnection();

            // Nothing is sent when HasInternetConnection is false after CheckConnection runs.
            if (!HasInternetConnection)
            {
                return;
            }

            // For example, "1 Hr" and "15 Min" become 1 and 15.
            var hr = int.Parse(SelectedHrTime.Replace(" Hr", ""));
            var min = int.Parse(SelectedMinTime.Replace(" Min", ""));

            ShowBusy(Res.Res.Common_Saving);
            var response = await _apiClient.TimerAsync(new TimerArgs()
            {
                TimerRoundingHours = hr,
                TimerRoundingMinutes = min
            });

            // Either flag counts as saved. Only then are the local Settings values updated, so a
            // failed save leaves the previous rounding in Settings while the pickers keep the new
            // choice.
            if (response.Success || response.Result)
            {
                Settings.FirmTimerRoundingHours = hr;
                Settings.FirmTimerRoundingMinutes = min;

                ShowToastMessage(Res.Res.Settings_RoundinTimeChanged, ToastStatus.Success);
            }
            else
            {
                ShowToastMessage(response.MessageError, ToastStatus.Error);
            }
            HideBusy();
        }

        public async void CancelAsync()
        {
            await _navigationService.GoBackAsync(true);
        }
    }
}
