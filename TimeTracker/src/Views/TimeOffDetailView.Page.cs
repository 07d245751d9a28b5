/*
 * Builds the time-off detail page entirely in code. Every control binds by property name to the
 * page's binding context, and the Add and Save buttons call methods by name through
 * Caliburn.Micro's Message.Attach. One flag, IsAllowEdit, enables the pickers and the note and
 * also shows Save, so read-only records have no way to submit. Day rows come from a bindable
 * StackLayout over Items, and TimeOffItemTemplate builds each row.
 */
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.Controls;
using Xamarin.Forms;

namespace TimeTracker.Views
{
    /// <summary>
    /// The plainest page around the day rows of TimeOffDetailView: the employees, the time-off code,
    /// the payroll, one row per day (the item template), adding a day, the total, the note and Save.
    /// </summary>
    public partial class TimeOffDetailView
    {
        public TimeOffDetailView()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            // Header text follows PageTitle, so the same page can show different titles for
            // different records.
            var header = new HeaderControl { ShowAllTimersIcon = false };
            header.SetBinding(HeaderControl.TextProperty, "PageTitle");

            var employees = new Label { FontSize = 16, TextColor = Theme.COLOR_TEXT_BLACK };
            employees.SetBinding(Label.TextProperty, "EmployeeNames");

            var code = new Picker { Title = "Time Off Code", ItemDisplayBinding = new Binding("Name") };
            code.SetBinding(Picker.ItemsSourceProperty, "TimeOffCodes");
            // Two-way, so a pick writes SelectedTimeOffCode back to the view model, not only
            // displays it.
            code.SetBinding(Picker.SelectedItemProperty, "SelectedTimeOffCode", BindingMode.TwoWay);
            code.SetBinding(IsEnabledProperty, "IsAllowEdit");

            var payroll = new Picker { Title = Res.Res.TimeEntry_Payroll, ItemDisplayBinding = new Binding("Name") };
            payroll.SetBinding(Picker.ItemsSourceProperty, "Payrolls");
            payroll.SetBinding(Picker.SelectedItemProperty, "SelectedPayroll", BindingMode.TwoWay);
            payroll.SetBinding(IsEnabledProperty, "IsAllowEdit");
            // The picker shows only when the nested firm flag is true, which hides payroll for
            // firms without payroll.
            payroll.SetBinding(IsVisibleProperty, "FirmModel.FirmResponse.IsPayroll");

            var rows = new StackLayout { Spacing = 8 };
            // The template starts empty. Its LoadTemplate is then pointed at the loader, so every
            // item in Items gets a row built by TimeOffItemTemplate.
            var rowTemplate = new DataTemplate();
            var loader = new TimeOffItemTemplate { root = this };
            // Holds the template, the row layout and the page, in that order, for the loader to
            // use.
            loader.parentValues = new object[] { rowTemplate, rows, this };
            ((Xamarin.Forms.Internals.IDataTemplate)rowTemplate).LoadTemplate = loader.LoadDataTemplate;
            // A bindable StackLayout creates one row per item and does not virtualize, so every
            // day's row exists at once.
            BindableLayout.SetItemTemplate(rows, rowTemplate);
            rows.SetBinding(BindableLayout.ItemsSourceProperty, "Items");

            var addDay = new Button { Text = Res.Res.Common_Add };
            // Message.Attach calls the view model's AddDay when the button is clicked.
            addDay.SetValue(Message.AttachProperty, "AddDay");
            addDay.SetBinding(IsVisibleProperty, "CanAddDay");

            var total = new Label { FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Theme.COLOR_TEXT_BLACK };
            total.SetBinding(Label.TextProperty, "TotalTime");

            var note = new Editor { Placeholder = Res.Res.Common_Description, HeightRequest = 80 };
            note.SetBinding(Editor.TextProperty, "Note", BindingMode.TwoWay);
            note.SetBinding(IsEnabledProperty, "IsAllowEdit");

            // Indexing Resources throws if "buttonGreenStyle" is missing from the application
            // resources.
            var save = new BorderlessButton { Text = Res.Res.Common_Save, Style = (Style)Application.Current.Resources["buttonGreenStyle"] };
            // Save calls the view model's SaveAsync through Caliburn.Micro.
            save.SetValue(Message.AttachProperty, "SaveAsync");
            save.SetBinding(IsVisibleProperty, "IsAllowEdit");

            // The header and Save stay fixed while the middle scrolls; FillAndExpand gives the
            // scroll view the remaining height, which keeps Save at the bottom.
            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    header,
                    new ScrollView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Content = new StackLayout { Padding = 16, Spacing = 12, Children = { employees, code, payroll, rows, addDay, total, note } }
                    },
                    save
                }
            };
        }

        private sealed partial class TimeOffItemTemplate
        {
            internal TimeOffDetailView root;
            internal object[] parentValues;
        }
    }
}
