/*
 * Drives the sign-in screen: it picks a logo and width for the current build, offers commands to
 * change the UI language and dial a help line, and runs OAuth sign-in. SignInAsync is guarded by
 * IsBusy and a connectivity check. On Android it hands an OAuth2Authenticator to the platform
 * service and continues in its Completed event. Elsewhere it awaits WebAuthenticator and exchanges
 * the returned code for a token through the API client. Both paths end in LoadUserData, which
 * stores the token, loads the user and either opens firm selection or calls CheckFirmAsync.
 */
using Acr.UserDialogs;
using Caliburn.Micro;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using TimeTracker.API;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.Services;
using TimeTracker.Views;
using Xamarin.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string _infoMessage;
        private string _helpLabel;
        private string _logo;
        private int _logoWidth;

        public override bool HasWhiteBarTextColor => false;

        /// <summary>
        /// The main menu can be opened by swiping only on tablets.
        /// </summary>
        public override bool ShowMainMenuBySwipe => IsTablet;

        /// <summary>
        /// Each setter here calls both OnPropertyChanged and NotifyOfPropertyChange; HelpLabel,
        /// Logo and LogoWidth repeat the same pattern.
        /// </summary>
        public string InfoMessage
        {
            get => _infoMessage;
            set
            {
                _infoMessage = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => InfoMessage);
            }
        }

        /// <summary>
        /// The same constant is shown as HelpLabel and turned into the dial string in OnHelpCall,
        /// so changing it updates both.
        /// </summary>
        private const string _helpPhoneNumber = "1-800-555-0100";
        public string HelpLabel
        {
            get => _helpLabel;
            set
            {
                _helpLabel = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => HelpLabel);
            }
        }

        public string Logo
        {
            get => _logo;
            set
            {
                _logo = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => Logo);
            }
        }
        public int LogoWidth
        {
            get => _logoWidth;
            set
            {
                _logoWidth = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => LogoWidth);
            }
        }

        private ICommand _changeLanguageCommand;
        public ICommand ChangeLanguageCommand => _changeLanguageCommand;

        private ICommand _helpCallCommand;
        public ICommand HelpCallCommand => _helpCallCommand;

        /// <summary>
        /// True only when App.Build is the TT build.
        /// </summary>
        public bool IsTTBuild
        {
            get
            {
                return App.Build == BuildModel.TT;
            }
        }

        public LoginViewModel()
        {
            _changeLanguageCommand = new Command(OnChangeLanguageAsync);
            _helpCallCommand = new Command(OnHelpCall);

            // If App.Build matches none of the three cases, logo keeps its initial value and
            // LogoWidth stays at its default of 0.
            string logo = String.Empty;

            switch (App.Build)
            {
                case BuildModel.TB:
                    {
                        LogoWidth = 220;
                        logo = "imgLogoTB";
                        break;
                    }
                case BuildModel.TT:
                    {
                        LogoWidth = 280;
                        logo = "imgLogo";
                        break;
                    }
                case BuildModel.Lawbillity:
                    {
                        LogoWidth = 150;
                        logo = "imgLogoLB";
                        break;
                    }
            }

            // UWP gets a folder path with an extension, for example "imgLogoTB" becomes
            // "Images/imgLogoTB.png"; other platforms use the bare name.
            Logo = (Device.RuntimePlatform == Device.UWP) ? "Images/" + logo + ".png" : logo;
            HelpLabel = _helpPhoneNumber;
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            // The status bar colour is reset on every activation, not only the first.
            IoC.Get<IPlatformService>().SetStatusBarColor(Theme.COLOR_PAGE_BACKGROUND);

            if (Settings.IsUserSignedIn)
            {
                // A signed-in user is logged out the first time a new build or version runs, so
                // they must sign in again after an update.
                if (VersionTracking.IsFirstLaunchForCurrentBuild || VersionTracking.IsFirstLaunchForCurrentVersion)
                {
                    await LogOutAsync(false);
                }
            }
        }

        public async Task SignInAsync()
        {
            // Re-entry guard: a second tap while a sign-in is running returns at once.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // HasInternetConnection is read straight after CheckConnection, so the check must run
            // first; IsBusy is cleared on this early exit so later taps still work.
            CheckConnection();
            if (!HasInternetConnection)
            {
                IsBusy = false;
                return;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // Устройтсво на платформе Android не корректно обрабатывает код в Current WebAuthenticator,
                // поэтому используется Xamarin.Auth для аутентификации на устройствах под Android.

                OAuth2Authenticator auth = new OAuth2Authenticator(ApiClient.CLIENT_ID, ApiClient.CLIENT_SECRET, "",
                    new Uri(ApiClient.LOGIN_API_BASE_URL + "authorize"),
                    new Uri("lanritix://"),
                    new Uri(ApiClient.LOGIN_API_BASE_URL + "token"),
                    null,
                    false);

                // This handler runs after SignInAsync has already returned, so IsBusy stays true
                // until Completed or Error clears it. If the flow did not authenticate, nothing is
                // shown and only IsBusy is reset. A missing "access_token" or "token_type" key
                // throws, and the catch below shows that message.
                auth.Completed += async (sender, args) =>
                {
                    try
                    {
                        if (args.IsAuthenticated)
                        {
                            Account account = args.Account;
                            await LoadUserData(account.Properties["access_token"], account.Properties["token_type"]);
                        }
                    }
                    catch (Exception e)
                    {
                        HideBusy();
                        ShowMessagePopupAsync(e.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                };

                // An error only clears IsBusy; no message is shown to the user.
                auth.Error += (sender, e) =>
                {
                    IsBusy = false;
                };
                // The platform service presents the authorization UI; the outcome arrives through
                // the Completed and Error handlers above.
                _platformService.ShowAuthorizationView(auth);
            }
            else
            {
                try
                {
                    WebAuthenticatorOptions options = new WebAuthenticatorOptions()
                    {
                        // UTL для авторизации пользователей.
                        Url = new Uri(ApiClient.LOGIN_URL),

                        // URL для перенаправления после авторизации.
                        // Если UL сервиса тот же, что и URL приложения, то необходимо указать разные endpoints.
                        CallbackUrl = new Uri("lanritix://"),

                        // Для Xamarin на IOS авторизация выполняется в отдельном временном браузере.
                        // Значение true запрещает использовать Cookies.
                        // Необходимо в случае, если авторизация может пройти под различными пользователями.
                        PrefersEphemeralWebBrowserSession = true
                    };

                    // A TaskCanceledException raised by this flow is caught below and ignored, so
                    // the screen stays as it was.
                    WebAuthenticatorResult result = await WebAuthenticator.AuthenticateAsync(options);

                    // Without a "code" entry there is nothing to exchange; the return still runs
                    // the finally block, which clears IsBusy.
                    if (!result.Properties.ContainsKey("code"))
                    {
                        return;
                    }

                    // The busy overlay appears only once there is a code to exchange for a token.
                    ShowBusy(Common_Authorization);

                    string code = result.Properties["code"];
                    GetOAuthTokenResponse response = await _apiClient.GetOAuthTokenAsync(code);

                    // On failure the overlay is hidden and the server's error text is shown.
                    if (response.Success)
                    {
                        await LoadUserData(response.AccessToken, response.TokenType);
                    }
                    else
                    {
                        HideBusy();
                        ShowMessagePopupAsync(response.MessageError);
                    }
                }
                catch (TaskCanceledException) { }
                catch (Exception e)
                {
                    HideBusy();
                    ShowMessagePopupAsync(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Writes the token to Settings before GetUserAsync, then loads the user. On success the
        /// busy overlay is not hidden here; the next step takes over. On failure both token
        /// settings are cleared.
        /// </summary>
        private async Task LoadUserData(string accessToken, string tokenType)
        {
            // Запись токена авторизации.
            Settings.AccessToken = accessToken;
            Settings.AccessTokenType = tokenType;

            ShowBusy(Common_GettingUserData);
            GetUserResponse response = await _apiClient.GetUserAsync();

            if (response.Success)
            {
                // With a null Firms list the comparison is false, so null, zero or one firm go to
                // CheckFirmAsync; for example, two firms open FirmSelectViewModel instead.
                if (response.Firms?.Count > 1)
                {
                    // Если у пользователя несколько фирм, необходимо выбрать одну из них.
                    // Firm ID по-умолчанию не записывается в настройки, чтобы при каждой авторизации был вопрос о выборе фирмы.
                    _navigationService.For<FirmSelectViewModel>().Navigate();
                }
                else
                {
                    await CheckFirmAsync(response);
                }
            }
            else
            {
                // Clearing both values means a failed user load leaves no token stored.
                Settings.AccessToken = null;
                Settings.AccessTokenType = null;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // The HTTP client headers are cleared only on Android.
                    _apiClient.ClearHttpClientHeaders();
                }

                HideBusy();
                ShowMessagePopupAsync(response.MessageError);
            }
        }

        /// <summary>
        /// The method is async void because it is the handler for a Xamarin.Forms Command.
        /// ActionSheetAsync returns the chosen title, which is looked up as a key in AllLanguages.
        /// The new language is only saved; the alert asks the user to restart for it to take
        /// effect.
        /// </summary>
        public async void OnChangeLanguageAsync()
        {
            string language = await UserDialogs.Instance.ActionSheetAsync(Common_ChangeLanguage, Common_Cancel, null, null, LanguagesHelper.GetAvailbleLanguages());

            if (language != Common_Cancel)
            {
                Settings.Language = LanguagesHelper.AllLanguages[language];
                await UserDialogs.Instance.AlertAsync("To apply new language please restart application.", AppInfo.Name, Common_Ok);
            }
        }

        private void OnHelpCall()
        {
            // The dashes are removed to form a dial string, for example 1-800-555-0100 becomes
            // 18005550100.
            string number = _helpPhoneNumber.Replace("-", "");
            // Every exception from PhoneDialer.Open is caught and ignored, so on a device that
            // cannot dial the tap does nothing.
            try
            {
                PhoneDialer.Open(number);
            }
            catch (ArgumentNullException)
            {

            }
            catch (FeatureNotSupportedException)
            {

            }
            catch (Exception)
            {

            }
        }
    }
}
