using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.API;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.Popups;
using TimeTracker.Services;
using Xamarin.Forms;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// What every screen of the app shares: the services (taken from IoC, so the screens' constructors
    /// take no arguments), busy and message popups, connection check, the signed-in firm, sign-in of a
    /// firm and sign-out, and the values the pages' headers bind.
    /// </summary>
    public class BaseViewModel : Screen
    {
        // Taken from IoC on each use: after sign-in the navigation service is the main menu's.
        protected INavigationService _navigationService => IoC.Get<INavigationService>();
        protected NavigatedParamsService _navParamsService => IoC.Get<NavigatedParamsService>();
        protected DataService _dataService => IoC.Get<DataService>();
        protected IEventAggregator _eventAggregator => IoC.Get<IEventAggregator>();
        protected ApiClient _apiClient => IoC.Get<ApiClient>();
        protected IPlatformService _platformService => IoC.Get<IPlatformService>();

        private bool _isBusy;
        private string _pageTitle;
        private string _progresLabel;
        private double _progressValue;

        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set { _pageTitle = value; OnPropertyChanged(); }
        }

        public string ProgresLabel
        {
            get => _progresLabel;
            set { _progresLabel = value; OnPropertyChanged(); }
        }

        public double ProgressValue
        {
            get => _progressValue;
            set { _progressValue = value; OnPropertyChanged(); }
        }

        public bool IsTablet => Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop;

        /// <summary>Whether the side menu opens by swiping while this screen shows.</summary>
        public virtual bool ShowMainMenuBySwipe => true;

        /// <summary>Whether the status bar text is white on this screen (dark page top).</summary>
        public virtual bool HasWhiteBarTextColor => true;

        public FirmModelResponse FirmModel => Settings.FirmModel;

        public bool HasInternetConnection { get; private set; } = true;

        public bool IsInitialSyncCompleted => Settings.IsInitialSyncCompleted;

        /// <summary>The header's timers badge: set by the screens that run timers.</summary>
        public bool HasActiveTimers { get; set; }

        public int TimersBadgeCount { get; set; }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            if (Application.Current?.MainPage is FlyoutPage flyout)
                flyout.IsGestureEnabled = ShowMainMenuBySwipe;
            OnPropertyChanged(nameof(IsInitialSyncCompleted));
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            NotifyOfPropertyChange(propertyName);
        }

        public void ShowBusy()
        {
            ShowBusy(Common_Loading);
        }

        public void ShowBusy(string message)
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.ShowLoading(message));
        }

        public void HideBusy()
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.HideLoading());
        }

        public async void ShowMessagePopupAsync(string message, string okText = null)
        {
            HideBusy();
            await PopupHelper.ShowMessagePopupAsync(message, okText);
        }

        /// <summary>A question with two buttons: okAction runs on OK, cancelAction after the popup closed otherwise.</summary>
        public async void ShowDialogPopupAsync(string message, string okText, string cancelText, Func<Task> okAction, Func<Task> cancelAction = null)
        {
            HideBusy();
            var ok = false;
            await PopupHelper.ShowPopupAndWaitWhileClose(new DialogPopup(message, okText, cancelText, async () =>
            {
                ok = true;
                if (okAction != null)
                    await okAction();
            }));
            if (!ok && cancelAction != null)
                await cancelAction();
        }

        public void ShowToastMessage(string message, ToastStatus status)
        {
            UserDialogs.Instance.Toast(message);
        }

        /// <summary>Online, runs the service load under the loading page and shows its error; offline, tells the user.</summary>
        protected async Task LoadFromServiceAsync(Func<Task<string>> load)
        {
            CheckConnection();
            if (!HasInternetConnection)
                return;
            ShowBusy(Common_Loading);
            var error = await load();
            HideBusy();
            if (error != null)
                ShowMessagePopupAsync(error);
        }

        /// <summary>Sets HasInternetConnection; offline, the user is told so.</summary>
        public void CheckConnection()
        {
            HasInternetConnection = ConnectivityHelper.HasConnection();
            if (!HasInternetConnection)
                ShowMessagePopupAsync(Common_CannotActionWhileOffline);
        }

        public virtual async void GoBack()
        {
            await _navigationService.GoBackAsync(true);
        }

        /// <summary>
        /// Signs in the (first) firm of the response: loads the firm's settings, refuses a firm on hold
        /// or without a subscription, loads the firm's data and shows the main menu.
        /// </summary>
        public async Task CheckFirmAsync(GetUserResponse user)
        {
            var firm = user.Firms?.FirstOrDefault();
            if (firm == null)
            {
                HideBusy();
                return;
            }

            Settings.FirmId = firm.FirmId.ToString();
            Settings.UserId = firm.EmployeeId;
            _navParamsService.IsTrialPeriodExpired = false;

            ShowBusy(Base_GettingFirmSettings);
            var firmResponse = await _apiClient.GetFirmAsync(firm.FirmId);
            HideBusy();
            if (!firmResponse.Success)
            {
                // The expired trial has opened its own screen (ApiClient).
                if (!_navParamsService.IsTrialPeriodExpired)
                    ShowMessagePopupAsync(firmResponse.MessageError);
                return;
            }

            Settings.IsAdmin = firmResponse.IsAdmin;
            switch (firm.FirmStatusId)
            {
                case FirmStatus.TrialExpired:
                    ShowMessagePopupAsync(firmResponse.IsAdmin ? Base_TrialPeriodHasExpiredMessageForAdmin : Base_TrialPeriodHasExpiredMessageForUser);
                    return;
                case FirmStatus.Hold:
                    ShowMessagePopupAsync(firmResponse.IsAdmin ? Base_HoldStatusMessageForAdmin : Base_HoldStatusMessageForUser);
                    return;
                case FirmStatus.Inactive:
                case FirmStatus.Cancelled:
                    ShowMessagePopupAsync(Base_ProblemsChargingAccountMessage);
                    return;
            }

            Settings.FirmModel = new FirmModelResponse { Firm = firm, FirmResponse = firmResponse };
            Settings.FirmTimerRoundingHours = firmResponse.TimerRoundingHours;
            Settings.FirmTimerRoundingMinutes = firmResponse.TimerRoundingMinutes;

            // The firm's data is loaded from the start, not since another session's or firm's last sync.
            Settings.LastSyncDate = 0;
            ShowBusy(Base_GettingFirmData);
            var error = await _dataService.FullDataSync();
            HideBusy();
            if (!string.IsNullOrEmpty(error))
            {
                if (!_navParamsService.IsTrialPeriodExpired)
                    ShowMessagePopupAsync(error);
                return;
            }
            Settings.IsInitialSyncCompleted = true;
            Settings.IsUserSignedIn = true;

            await App.ShowMasterAsync();
        }

        /// <summary>
        /// Signs out: with askConfirmation the user confirms first (told when timers still run); the
        /// service is told, the stored sign-in and cache are dropped and the login screen is shown.
        /// </summary>
        public async Task LogOutAsync(bool askConfirmation)
        {
            if (askConfirmation)
            {
                var message = HasActiveTimers ? Base_TimersRunningMessage : Common_Logout + "?";
                if (!await UserDialogs.Instance.ConfirmAsync(message, Common_Logout, Common_Yes, Common_No))
                    return;
            }

            ShowBusy(Base_SigningOut);
            if (ConnectivityHelper.HasConnection() && !string.IsNullOrEmpty(Settings.AccessToken))
                await _apiClient.LogoutAsync();

            Settings.AccessToken = null;
            Settings.AccessTokenType = null;
            Settings.FirmId = null;
            Settings.FirmModel = null;
            Settings.IsUserSignedIn = false;
            Settings.IsInitialSyncCompleted = false;
            Settings.HasSeveralFirms = false;
            _apiClient.ClearHttpClientHeaders();
            _dataService.CleanCache();
            HideBusy();

            await App.ShowLoginAsync();
        }
    }
}
