using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using TimeTracker.API;
using TimeTracker.Res;
using isCaliburn = Caliburn.Micro.Xamarin.Forms;

namespace TimeTracker.ViewModels
{
    /// <summary>
    /// Add-or-edit screen for a client project: Parameter chooses the mode, and the same save,
    /// cancel and delete actions serve both modes.
    /// </summary>
    public class AddOrEditProjectViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>Is used to know if we are in Edit Mode instead of "Add Project" Mode</summary>
        private bool _isEditMode;

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                this.OnPropertyChanged(nameof(IsEditMode));
                NotifyOfPropertyChange(() => IsEditMode);
            }
        }

        /// <summary>Here we will store passed value from EntriesOrProjectsView page</summary>
        private ClientProject _parameter;

        public ClientProject Parameter
        {
            get => _parameter;
            set
            {
                _parameter = value;
                this.OnPropertyChanged(nameof(Parameter));
            }
        }

        /// <summary>Page title</summary>
        private string _pageTitle;

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                this.OnPropertyChanged(nameof(PageTitle));
                NotifyOfPropertyChange(() => PageTitle);
            }
        }

        /// <summary>
        /// Here we will store new project or a copy of the selected project from the
        /// EntriesOrProjectsView page
        /// </summary>
        private ClientProject _project;

        public ClientProject Project
        {
            get => _project;
            set
            {
                _project = value;
                this.OnPropertyChanged(nameof(Project));
                NotifyOfPropertyChange(() => Project);
            }
        }

        #endregion

        public AddOrEditProjectViewModel() { }

        /// <summary>
        /// Parameter must be set before activation, because that is the only point where the mode
        /// and title are decided.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // if passed parameter is null then we are in Add New Project Mode
            if (Parameter == null)
            {
                // Add mode starts from a fresh project and clears any earlier edit mode.
                IsEditMode = false;
                Project = new ClientProject();
                PageTitle = Res.Res.AddOrEditProject_NewProject;

                return base.OnActivateAsync(cancellationToken);
            }

            // otherwise we are in Edit Mode
            IsEditMode = true;

            // Project is a copy of Parameter, so edits made through Project reach the passed item
            // only when SaveAsync copies them back, and Cancel drops them.
            Project = App.Mapper.Map<ClientProject>(Parameter);

            PageTitle = Project.Name;

            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>Confirm changes and go back</summary>
        public async void SaveAsync()
        {
            // The toast word depends on IsEditMode, so the mode has to be settled before SaveAsync
            // runs.
            Acr.UserDialogs.UserDialogs.Instance
                .Toast($"{Res.Res.AddOrEditProject_Successfully} {(IsEditMode ? Res.Res.AddOrEditProject_saved : Res.Res.AddOrEditProject_added)}");

            App.Mapper.Map(Project, Parameter);
            GoBack();
        }

        /// <summary>Cancel changes</summary>
        public void Cancel()
        {
            GoBack();
        }

        /// <summary>
        /// Confirm deletion and go back
        /// </summary>
        public async void DeleteAsync()
        {
            // Only the toast and the navigation back happen here; nothing else about the project
            // is changed in this method.
            Acr.UserDialogs.UserDialogs.Instance.Toast(Res.Res.Common_SuccessfullyDeleted);

            GoBack();
        }
    }
}
