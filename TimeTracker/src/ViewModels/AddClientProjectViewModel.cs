/*
 * Builds the labels for a screen that offers to add a client or, when the firm allows project
 * creation, a project. Each label joins a resource string with the firm's own client or project
 * label. Each command pushes the matching add page, animated.
 */
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.Res;

namespace TimeTracker.ViewModels
{
    public class AddClientProjectViewModel : BaseViewModel
    {
        public string TitleLabel
        {
            get
            {
                var lbl = Res.Res.Common_Add + " " + Settings.FirmModel.FirmResponse.ClientLabel;
                // The project part is added to the title only when the project button is shown, so
                // the title and the buttons agree.
                if (ShowAddProjectButton)
                {
                    lbl = lbl + "/" + Settings.FirmModel.FirmResponse.ProjectLabel;
                }
                return lbl;
            }
        }

        public string AddProjectLabel => Res.Res.AddClientProject_AddNew + " " + Settings.FirmModel.FirmResponse.ProjectLabel;

        public string AddClientLabel => Res.Res.AddClientProject_AddNew + " " + Settings.FirmModel.FirmResponse.ClientLabel;

        public bool ShowAddProjectButton => Settings.FirmModel.FirmResponse.IsCreateProject;

        public void CreateNewClient()
        {
            _navigationService.For<AddClientViewModel>().Navigate(true);
        }

        public void CreateNewProject()
        {
            _navigationService.For<AddProjectViewModel>().Navigate(true);
        }
    }
}
