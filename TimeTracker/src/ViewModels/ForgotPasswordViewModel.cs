/*
 * Checks the entered address, asks the service to email a temporary password, and goes back on
 * success while showing failures under the field.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>Request of a temporary password, sent by email to the address entered.</summary>
    public class ForgotPasswordViewModel : BaseViewModel
    {
        public string Email { get; set; }
        public bool EmailAttention { get; set; }
        public string InfoMessage { get; set; }

        public override bool ShowMainMenuBySwipe => false;

        public async Task OkAsync()
        {
            // The field is flagged before the checks and cleared only once both checks pass.
            EmailAttention = true;
            if (string.IsNullOrWhiteSpace(Email))
            {
                InfoMessage = Common_EmailRequired;
                return;
            }
            if (!Regex.IsMatch(Email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                InfoMessage = Login_EmailNotValid;
                return;
            }
            EmailAttention = false;
            InfoMessage = null;

            CheckConnection();
            // IsBusy blocks a second request while one is running.
            if (!HasInternetConnection || IsBusy)
                return;

            IsBusy = true;
            ShowBusy(Login_VerifyingEmailAddress);
            var response = await _apiClient.ForgotPasswordAsync(Email.Trim());
            HideBusy();
            IsBusy = false;
            if (response.Success)
            {
                ShowMessagePopupAsync(Login_SuccesfullyPleaseCheckEmail);
                await _navigationService.GoBackAsync(true);
            }
            else
            {
                // The service's error is shown in the form rather than in a popup.
                InfoMessage = response.MessageError;
            }
        }

        public async Task CancelAsync()
        {
            await _navigationService.GoBackAsync(true);
        }
    }
}
