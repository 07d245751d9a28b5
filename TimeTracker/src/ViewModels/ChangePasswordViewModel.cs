/*
 * Validates a password change in a fixed order: empty fields, then strength, then the match of the
 * two new fields. The first failure sets its attention flag and one message. Only after all three
 * checks pass does it check the connection and call the API. Success shows a toast and goes back.
 * Any refusal marks the current password field.
 */
using System.Threading.Tasks;
using TimeTracker.Helpers;
using static TimeTracker.Res.Res;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// Change of the user's password (from Settings, or after signing in with a temporary password):
    /// all three fields required, the new one strong enough and typed twice alike.
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel
    {
        public bool IsFromSignIn { get; set; }
        public string Logo => "imgLogo";
        public int LogoWidth => 280;

        public string InfoMessage { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string RetypePassword { get; set; }
        public bool CurrentPasswordAttention { get; set; }
        public bool NewPasswordAttention { get; set; }
        public bool RetypePasswordAttention { get; set; }

        /// <summary>
        /// When opened straight after sign-in, the side menu cannot be swiped open.
        /// </summary>
        public override bool ShowMainMenuBySwipe => !IsFromSignIn;

        public async Task ChangePasswordAsync()
        {
            // All three flags are recomputed on each attempt, so marks from an earlier attempt
            // clear once the fields are filled.
            CurrentPasswordAttention = string.IsNullOrEmpty(CurrentPassword);
            NewPasswordAttention = string.IsNullOrEmpty(NewPassword);
            RetypePasswordAttention = string.IsNullOrEmpty(RetypePassword);
            if (CurrentPasswordAttention || NewPasswordAttention || RetypePasswordAttention)
            {
                // Names only the first empty field in the order current, new, retype. For example,
                // with the current password filled and the new one empty, the message is the
                // new-password label followed by the "is required" text.
                InfoMessage = (CurrentPasswordAttention ? ChangePassword_CurrentPassword : NewPasswordAttention ? ChangePassword_NewPassword : Common_ReTypePassword)
                    + " " + ChangePassword_IsRequired;
                return;
            }
            // A true result from the helper is what rejects the new password here.
            if (PasswordValidationHelper.PasswordValidation(NewPassword))
            {
                NewPasswordAttention = true;
                InfoMessage = ChangePassword_NewPasswordNotCorrected;
                return;
            }
            if (NewPassword != RetypePassword)
            {
                RetypePasswordAttention = true;
                InfoMessage = Common_PasswordRe_PasswordNotMatch;
                return;
            }
            // Cleared before the connection check, so an offline attempt leaves no stale field
            // message under the popup.
            InfoMessage = null;

            CheckConnection();
            if (!HasInternetConnection)
                return;

            ShowBusy(ChangePassword_Processing);
            var response = await _apiClient.ChangePasswordAsync(CurrentPassword, NewPassword);
            HideBusy();
            // Both the call and its result must be true. Otherwise the service's own error is
            // shown, or a generic one when it gives none.
            if (response.Success && response.Result)
            {
                ShowToastMessage(ChangePassword_PasswordSuccessfullyChanged, API.ToastStatus.Success);
                await _navigationService.GoBackAsync(true);
            }
            else
            {
                CurrentPasswordAttention = true;
                InfoMessage = string.IsNullOrEmpty(response.MessageError) ? Common_PasswordNotCorrected : response.MessageError;
            }
        }

        public async Task CancelAsync()
        {
            await _navigationService.GoBackAsync(true);
        }
    }
}
