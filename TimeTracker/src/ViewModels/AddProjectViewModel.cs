/*
 * Collects a client and a new project name, checks them, and asks the server to create the project
 * under that client. LoadData fills Clients from the data service on first activation. The client
 * is chosen on a separate picker page, and its ItemSelectedFromPickerMessage reaches HandleAsync,
 * which sets SelectedClient. AddProjectAsync validates the input, needs a network connection and
 * calls the API. On success it updates the local client-project cache, broadcasts the new item and
 * goes back past the picker pages.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using TimeTracker.Messages;
using TimeTracker.Res;
using static TimeTracker.Controls.TimeTrackerMessagePopupView;
using isCaliburn = Caliburn.Micro.Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    public class AddProjectViewModel : BaseViewModel, IHandle<ItemSelectedFromPickerMessage>
    {
        public override bool ShowMainMenuBySwipe => IsTablet;

        #region Properties

        /// <summary>
        /// Both labels are built from the firm's own project label in Settings, so the wording
        /// follows that firm's term, e.g. Common_Add, a space, then the label.
        /// </summary>
        public string TitleLabel => Res.Res.Common_Add + " " + Settings.FirmModel.FirmResponse.ProjectLabel;

        public string ProjectLabel => Settings.FirmModel.FirmResponse.ProjectLabel + " " + Res.Res.Common_Name;

        public string _projectName;
        public string ProjectName
        {
            get => _projectName;
            set
            {
                _projectName = value;
                this.OnPropertyChanged(nameof(ProjectName));
                NotifyOfPropertyChange(() => ProjectName);
            }
        }

        private System.Collections.Generic.List<ClientProject> _clients;

        public System.Collections.Generic.List<ClientProject> Clients
        {
            get => _clients;
            set
            {
                _clients = value;
                NotifyOfPropertyChange(() => Clients);
                this.OnPropertyChanged(nameof(Clients));
            }
        }

        private ClientProject _selectedClient;

        public ClientProject SelectedClient
        {
            get => _selectedClient;
            set
            {
                _selectedClient = value;
                this.OnPropertyChanged(nameof(SelectedClient));
                NotifyOfPropertyChange(() => SelectedClient);
            }
        }

        #endregion

        public AddProjectViewModel()
        {
            // The busy indicator shown here stays up until the first LoadData run hides it.
            ShowBusy();
            _eventAggregator.SubscribeOnPublishedThread(this);
        }
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            LoadData();
            return base.OnActivateAsync(cancellationToken);
        }
        public void LoadData()
        {
            // Clients is loaded once per instance; later activations keep the existing list and
            // SelectedClient untouched.
            if (Clients != null) return;
            ShowBusy();
            var projects = _dataService.GetActiveClientProjects();
            foreach (var project in projects)
            {
                // Each item returned gets this flag before the cache is cleared and the list is
                // filtered.
                project.CorrectNameToRemoveProjectNameForNewProject = true;
            }
            _dataService.CleanClientProjectsCache();
            // Keeps only items whose ProjectId is 0 or null (the first clause reduces to ProjectId
            // == 0): items with 0 and with null stay, one with 7 is dropped.
            Clients = projects.Where(x => x.ProjectId != null && x.ProjectId == 0 || x.ProjectId == null).ToList();
            HideBusy();
        }

        public async Task CancelAsync()
        {
            await _navigationService.GoBackAsync(true);
        }

        public async Task AddProjectAsync()
        {
            // The checks run in this order and stop at the first failure, each with one popup: no
            // client, empty or whitespace name, then a name that IsClientNameValid rejects.
            if (SelectedClient == null)
            {
                ShowMessagePopupAsync(Settings.FirmModel.FirmResponse.ClientLabel + " " + Res.Res.AddProject_FieldCannotBeEmpty);  
                return;
            }
            if (string.IsNullOrWhiteSpace(ProjectName))
            {
                ShowMessagePopupAsync(ProjectLabel + " " + Res.Res.AddProject_FieldCannotBeEmpty);
                return;
            }

            if(!ProjectName.IsClientNameValid()) 
            {
                ShowMessagePopupAsync(ProjectLabel + " " + Res.Res.Common_NotValidCharacter);
                return;
            }

            ShowBusy(Res.Res.Common_Adding);

            AddProjectResponse response;
            // When offline, the busy indicator is hidden before the popup and no request is sent;
            // the message text gets a newline as its format argument.
            if (!ConnectivityHelper.HasConnection())
            {
                HideBusy();

                var message = string.Format(Res.Res.Common_InternetConnectionRequiredMessage, System.Environment.NewLine);
                ShowMessagePopupAsync(message);
                return;
            }
            response = await _apiClient.AddProjectAsync(SelectedClient.ClientId, ProjectName);
            HideBusy();
            

            // On success the cache is cleared before the new client-project is added, then the
            // item is published so listening pages can pick it up.
            if (response.Success)
            {
                _dataService.CleanClientProjectsCache();
                _dataService.AddClientProject(response.Client);
                await _eventAggregator.PublishOnUIThreadAsync(new ItemSelectedFromPickerMessage(response.Client));
                // The picker and the chooser below (where there are) are removed first, so this
                // back step skips past them to the page beneath.
                (_navigationService as TimeTrackerNavigationPageAdapter).RemovePrevPages(typeof(AddClientProjectViewModel), typeof(BaseSearchPickerViewModel));
                await _navigationService.GoBackAsync(true);
            }
            else
            {
                ShowMessagePopupAsync(response.MessageError);
            }
        }
        public Task HandleAsync(ItemSelectedFromPickerMessage message, CancellationToken cancellationToken)
        {
            // Only ClientProject items are taken; any other picker item leaves SelectedClient as
            // it was.
            if(message.Item is ClientProject)
            {
                var client = message.Item as ClientProject;
                SelectedClient = client;
            }
            return Task.CompletedTask;
        }
    }
}
