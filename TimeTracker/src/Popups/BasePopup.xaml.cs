/*
 * Base popup page that exposes its XAML message label, one-line and multi-line inputs and
 * OK/Cancel buttons through public fields so that callers can configure them. The OK and Cancel
 * handlers both close the topmost popup on the shared popup stack, with animation.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using TimeTracker.Res;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePopup : PopupPage
    {
        public Button BtnOK;
        public Button BtnCancel;
        public Label LblMessage;
        public Entry InputText;
        public Editor MultiInputText;

        public BasePopup()
        {
            InitializeComponent();

            // Desktop stretches the frame to the available width; other idioms center it.
            frame.HorizontalOptions = Device.Idiom == TargetIdiom.Desktop ? LayoutOptions.FillAndExpand : LayoutOptions.Center;

            // These fields alias the generated XAML controls, so they are set only after
            // InitializeComponent runs.
            BtnOK = btnOk;
            BtnCancel = btnCancel;
            LblMessage = lblMessage;
            InputText = oneLineInputText;
            MultiInputText = multiLineInputText;

            btnOk.Text = Res.Res.Common_Ok;
            btnCancel.Text = Res.Res.Common_Cancel;
        }

        /// <summary>
        /// This is an async void event handler that awaits the Task-returning helper; it is
        /// virtual, so derived popups can override it.
        /// </summary>
        public virtual async void ApplyAsync(object sender, EventArgs args)
        {
            await ApplyInternalAsync();
        }

        public virtual async void CancelAsync(object sender, EventArgs args)
        {
            await CancelInternalAsync();
        }

        protected async Task ApplyInternalAsync()
        {
            try
            {
                // A pop is attempted only while at least one popup is open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch { }
        }

        protected async Task CancelInternalAsync()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch { }
        }
    }
}
