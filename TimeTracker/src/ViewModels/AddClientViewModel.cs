/*
 * Takes a client name, checks it locally and creates the client through the API. On success it
 * updates the local client/project data, publishes the new client as a picker selection and
 * unwinds the navigation stack to the page that started the flow. Any failure shows a popup and
 * leaves the user on this page.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.Messages;
using TimeTracker.Res;

namespace TimeTracker.ViewModels
{
    public class AddClientViewModel : BaseViewModel
    {
        public override bool ShowMainMenuBySwipe => IsTablet;

        public string TitleLabel => Res.Res.Common_Add + " " + Settings.FirmModel.FirmResponse.ClientLabel;

        public string ClientLabel => Settings.FirmModel.FirmResponse.ClientLabel + " " + Res.Res.Common_Name;

        public string _clientName;
        public string ClientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                _clientName = value;
                OnPropertyChanged();
                NotifyOfPropertyChange(() => ClientName);
            }
        }

        public AddClientViewModel()
        {
        }

        public async Task CancelAsync()
        {
            await _navigationService.GoBackAsync(animated: true);
        }

        public async Task AddClientAsync()
        {
            // Both local checks run before the busy indicator is shown, so their early returns
            // need no HideBusy.
            if (string.IsNullOrWhiteSpace(ClientName))
            {
                ShowMessagePopupAsync(ClientLabel + " " + Res.Res.AddClient_FieldCannotEmpty, null);
                return;
            }

            if (!ClientName.IsClientNameValid())
            {
                ShowMessagePopupAsync(ClientLabel + " " + Res.Res.Common_NotValidCharacter, null);
                return;
            }

            ShowBusy(Res.Res.Common_Adding);

            // The busy indicator is already up at this point, so it is hidden before the offline
            // popup is shown.
            if (!ConnectivityHelper.HasConnection())
            {
                HideBusy();
                var messageErrorCanNotAddClient = string.Format(Res.Res.Common_InternetConnectionRequiredMessage, Environment.NewLine);
                ShowMessagePopupAsync(messageErrorCanNotAddClient, null);
                return;
            }

            AddClientResponse response = await _apiClient.AddClientAsync(ClientName);
            HideBusy();
            if (response.Success)
            {
                // Local data is updated before the message is published, so a listener that reads
                // client data already finds the new client.
                _dataService.CleanClientProjectsCache();
                _dataService.AddClientProject(response.Client);

                // AddInvoiceViewModel is one handler of this message, and it makes the new client
                // its selection.
                await _eventAggregator.PublishOnUIThreadAsync(new ItemSelectedFromPickerMessage(response.Client));
                // The picker and the add-client/project chooser below (where there are) are
                // removed and then this one is popped, returning to the page that asked.
                (_navigationService as TimeTrackerNavigationPageAdapter).RemovePrevPages(typeof(AddClientProjectViewModel), typeof(BaseSearchPickerViewModel));
                await _navigationService.GoBackAsync(animated: true);
            }
            else
            {
                // On failure the page stays open with the entered name, so the user can try again.
                ShowMessagePopupAsync(response.MessageError, null);
            }
        }
    }
}
