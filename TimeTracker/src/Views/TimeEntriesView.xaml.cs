/*
 * Builds the time-entries page entirely in code. It lays out a header, a grouped list whose rows
 * come from ten data templates held by one selector, filter pickers laid over a 46-high subheader
 * band, a footer of bulk action buttons, and a sync panel. Displayed values come from bindings to
 * the view model by property path. Taps and button clicks reach view-model actions through
 * Caliburn.Micro message strings. The helper builders give each button and picker its column,
 * bindings and style, and Translate supplies the localised labels.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.Controls;
using TimeTracker.Helpers.DataTemplateSelectors;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeEntriesView : ContentPage
    {
        public TimeEntriesView()
        {
            // This calls the private builder below, so the whole visual tree is rebuilt every time
            // the page is constructed.
            InitializeComponent();
        }

        /// <summary>
        /// Each template loader gets its template, the selector, the resources and the page before
        /// the selector is stored under "ItemSelector". The 46-unit list margin matches the 46-high
        /// subheader background so the filters overlay it.
        /// </summary>
        private void InitializeComponent()
        {
            var itemSelector = new EntriesItemTemplateSelector();
            var resources = new ResourceDictionary();

            var breakEntryLockedTeamLoader = new BreakEntryLockedTeamLoader { root = this };
            var breakEntryLockedTeamTemplate = new DataTemplate(breakEntryLockedTeamLoader.LoadDataTemplate);
            breakEntryLockedTeamLoader.parentValues = new object[] { breakEntryLockedTeamTemplate, itemSelector, resources, this };
            itemSelector.BreakEntryLockedTeamTemplate = breakEntryLockedTeamTemplate;

            var breakEntryLockedLoader = new BreakEntryLockedLoader { root = this };
            var breakEntryLockedTemplate = new DataTemplate(breakEntryLockedLoader.LoadDataTemplate);
            breakEntryLockedLoader.parentValues = new object[] { breakEntryLockedTemplate, itemSelector, resources, this };
            itemSelector.BreakEntryLockedTemplate = breakEntryLockedTemplate;

            var breakEntryTeamLoader = new BreakEntryTeamLoader { root = this };
            var breakEntryTeamTemplate = new DataTemplate(breakEntryTeamLoader.LoadDataTemplate);
            breakEntryTeamLoader.parentValues = new object[] { breakEntryTeamTemplate, itemSelector, resources, this };
            itemSelector.BreakEntryTeamTemplate = breakEntryTeamTemplate;

            var breakEntryLoader = new BreakEntryLoader { root = this };
            var breakEntryTemplate = new DataTemplate(breakEntryLoader.LoadDataTemplate);
            breakEntryLoader.parentValues = new object[] { breakEntryTemplate, itemSelector, resources, this };
            itemSelector.BreakEntryTemplate = breakEntryTemplate;

            var timeEntryLockedTeamLoader = new TimeEntryLockedTeamLoader { root = this };
            var timeEntryLockedTeamTemplate = new DataTemplate(timeEntryLockedTeamLoader.LoadDataTemplate);
            timeEntryLockedTeamLoader.parentValues = new object[] { timeEntryLockedTeamTemplate, itemSelector, resources, this };
            itemSelector.TimeEntryLockedTeamTemplate = timeEntryLockedTeamTemplate;

            var timeEntryLockedLoader = new TimeEntryLockedLoader { root = this };
            var timeEntryLockedTemplate = new DataTemplate(timeEntryLockedLoader.LoadDataTemplate);
            timeEntryLockedLoader.parentValues = new object[] { timeEntryLockedTemplate, itemSelector, resources, this };
            itemSelector.TimeEntryLockedTemplate = timeEntryLockedTemplate;

            var timeEntryTeamLoader = new TimeEntryTeamLoader { root = this };
            var timeEntryTeamTemplate = new DataTemplate(timeEntryTeamLoader.LoadDataTemplate);
            timeEntryTeamLoader.parentValues = new object[] { timeEntryTeamTemplate, itemSelector, resources, this };
            itemSelector.TimeEntryTeamTemplate = timeEntryTeamTemplate;

            var timeEntryLoader = new TimeEntryLoader { root = this };
            var timeEntryTemplate = new DataTemplate(timeEntryLoader.LoadDataTemplate);
            timeEntryLoader.parentValues = new object[] { timeEntryTemplate, itemSelector, resources, this };
            itemSelector.TimeEntryTemplate = timeEntryTemplate;

            var timeOffEntryTeamLoader = new TimeOffEntryTeamLoader { root = this };
            var timeOffEntryTeamTemplate = new DataTemplate(timeOffEntryTeamLoader.LoadDataTemplate);
            timeOffEntryTeamLoader.parentValues = new object[] { timeOffEntryTeamTemplate, itemSelector, resources, this };
            itemSelector.TimeOffEntryTeamTemplate = timeOffEntryTeamTemplate;

            var timeOffEntryLoader = new TimeOffEntryLoader { root = this };
            var timeOffEntryTemplate = new DataTemplate(timeOffEntryLoader.LoadDataTemplate);
            timeOffEntryLoader.parentValues = new object[] { timeOffEntryTemplate, itemSelector, resources, this };
            itemSelector.TimeOffEntryTemplate = timeOffEntryTemplate;

            resources.Add("ItemSelector", itemSelector);

            StyleId = "ManageTimeEntriesPage";
            ManageTimeEntriesPage = this;
            // The day headers (DayHeaderLoader) find the page by this name.
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("ManageTimeEntriesPage", this);
            BackgroundColor = Theme.COLOR_PAGE_HEADER;
            Resources = resources;

            var rootGrid = new Grid { ColumnSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new HeaderControl();
            header.SetBinding(HeaderControl.HasActiveTimersProperty, "HasActiveTimers");
            header.SetBinding(HeaderControl.TextProperty, "PageTitle");
            header.SetBinding(HeaderControl.TimersBadgeCountProperty, "TimersBadgeCount");
            rootGrid.Children.Add(header);

            var contentGrid = new Grid
            {
                Margin = new Thickness(0, -6, 0, 0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(contentGrid, 1);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var listGrid = new Grid
            {
                Margin = new Thickness(0, 46, 0, 0),
                RowSpacing = 0
            };
            Grid.SetRowSpan(listGrid, 2);
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var entriesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.White,
                IsGroupingEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };
            Grid.SetRowSpan(entriesList, 2);
            entriesList.SetValue(Message.AttachProperty, "[Event ItemTapped] = [Action GoToDetailsPage($source)];");
            entriesList.SetBinding(ListView.SelectedItemProperty, "SelectedEntry");
            entriesList.SetBinding(Element.ClassIdProperty, "IsTeamManaging");
            entriesList.ItemTemplate = itemSelector;
            entriesList.SetBinding(ListView.ItemsSourceProperty, "TimeEntries");
            entriesList.VerticalOptions = LayoutOptions.FillAndExpand;

            var groupHeaderLoader = new DayHeaderLoader { root = this };
            var groupHeaderTemplate = new DataTemplate(groupHeaderLoader.LoadDataTemplate);
            groupHeaderLoader.parentValues = new object[] { groupHeaderTemplate, entriesList, listGrid, contentGrid, rootGrid, this };
            entriesList.GroupHeaderTemplate = groupHeaderTemplate;
            listGrid.Children.Add(entriesList);

            var emptyPanel = new StackLayout
            {
                Margin = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRowSpan(emptyPanel, 2);
            emptyPanel.SetBinding(VisualElement.IsVisibleProperty, "IsNoEntries");

            var emptyLabel = new Label
            {
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Theme.COLOR_TEXT_GRAY
            };
            emptyLabel.SetBinding(Label.TextProperty, "EmptyListTitle");
            emptyPanel.Children.Add(emptyLabel);
            listGrid.Children.Add(emptyPanel);

            var actionsGrid = new Grid
            {
                BackgroundColor = Theme.COLOR_PAGE_FOOTER,
                ColumnSpacing = 0,
                HeightRequest = 50,
                RowSpacing = 0
            };
            Grid.SetRow(actionsGrid, 1);
            actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "HasCheckedItems");
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var deleteButton = CreateActionButton(0, "Delete", "AllowDelete", "buttonDarkGrayStyle");
            deleteButton.Image = Device.RuntimePlatform == Device.UWP ? "Images/ic_delete_white.png" : "ic_delete_white";
            deleteButton.WidthRequest = 45;
            actionsGrid.Children.Add(deleteButton);

            var submitButton = CreateActionButton(1, "SubmitTimeEntriesAsync", "AllowSubmit", "buttonBlueStyle");
            submitButton.Text = Translate("Common_Submit");
            actionsGrid.Children.Add(submitButton);

            var revertButton = CreateActionButton(1, "RevertTimeEntriesAsync", "AllowRevert", "buttonYellowStyle");
            revertButton.Text = Translate("Common_RevertToPending");
            actionsGrid.Children.Add(revertButton);

            var rejectButton = CreateActionButton(1, "RejectTimeEntriesAsync", "AllowReject", "buttonRedStyle");
            rejectButton.Text = Translate("Common_Reject");
            actionsGrid.Children.Add(rejectButton);

            var approveButton = CreateActionButton(2, "ApproveTimeEntriesAsync", "AllowApprove", "buttonGreenStyle");
            approveButton.Text = Translate("Common_Approve");
            actionsGrid.Children.Add(approveButton);

            listGrid.Children.Add(actionsGrid);
            contentGrid.Children.Add(listGrid);

            var subheaderBackground = new BoxView
            {
                HeightRequest = 46,
                VerticalOptions = LayoutOptions.Start,
                Color = Theme.COLOR_SUBHEADER_BACKGROUND
            };
            Grid.SetRow(subheaderBackground, 0);
            Grid.SetColumn(subheaderBackground, 0);
            contentGrid.Children.Add(subheaderBackground);

            var filterGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(filterGrid, 0);
            Grid.SetRowSpan(filterGrid, 2);
            filterGrid.SetBinding(Grid.ColumnDefinitionsProperty, "FilterPanelColumnDefinitions");

            var datePicker = CreateFilterPicker(0, "Common_Last30Days", "IsDatePickerOpened", "Dates", "SelectedDate");
            filterGrid.Children.Add(datePicker);

            var userPicker = CreateFilterPicker(1, "Common_AllUsers", "IsUserPickerOpened", "Employees", "SelectedEmployee");
            userPicker.SetBinding(VisualElement.IsVisibleProperty, "IsTeamManaging");
            filterGrid.Children.Add(userPicker);

            var statusPicker = CreateFilterPicker(2, "Common_AllEntries", "IsStatusPickerOpened", "Statuses", "SelectedStatus");
            statusPicker.SetBinding(VisualElement.IsVisibleProperty, "ShowStatusPicker");
            filterGrid.Children.Add(statusPicker);

            contentGrid.Children.Add(filterGrid);
            rootGrid.Children.Add(contentGrid);

            var inverseBoolConverter = (IValueConverter)Application.Current.Resources["inverseBoolConverter"];

            var syncGrid = new Grid
            {
                Margin = new Thickness(0, -6, 0, 0),
                BackgroundColor = Color.White
            };
            Grid.SetRow(syncGrid, 1);
            syncGrid.SetBinding(VisualElement.IsVisibleProperty, "IsInitialSyncCompleted", converter: inverseBoolConverter);

            var syncPanel = new StackLayout
            {
                Margin = new Thickness(15, 0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center
            };

            var progressLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Theme.COLOR_TEXT_GRAY,
                VerticalOptions = LayoutOptions.Center
            };
            progressLabel.SetBinding(Label.TextProperty, "ProgresLabel");
            syncPanel.Children.Add(progressLabel);

            var progressBar = new ProgressBar { StyleId = "progress" };
            progress = progressBar;
            progressBar.SetBinding(VisualElement.IsVisibleProperty, "IsInitialSyncCompleted", converter: inverseBoolConverter);
            progressBar.SetBinding(ProgressBar.ProgressProperty, "ProgressValue");
            syncPanel.Children.Add(progressBar);

            syncGrid.Children.Add(syncPanel);
            rootGrid.Children.Add(syncGrid);

            Content = rootGrid;
        }

        /// <summary>
        /// Several buttons share one column, so their visibility bindings must decide which one
        /// shows.
        /// </summary>
        private static BorderlessButton CreateActionButton(int column, string action, string visibilityPath, string styleKey)
        {
            var button = new BorderlessButton
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Column 0 is the Auto-width delete column, and columns 1 and 2 are the two star-width
            // columns of actionsGrid.
            Grid.SetColumn(button, column);
            // The string is a Caliburn.Micro message, so the action runs on the bound view model.
            button.SetValue(Message.AttachProperty, action);
            button.SetValue(Button.BorderRadiusProperty, 0);
            button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            // The ResourceDictionary indexer throws if the style key is absent from the
            // application resources.
            button.Style = (Style)Application.Current.Resources[styleKey];
            return button;
        }

        private static BorderlessPickerControl CreateFilterPicker(int column, string defaultLabelKey, string isOpenedPath, string itemsSourcePath, string selectedItemPath)
        {
            // The colour has alpha 0, so the subheader BoxView behind the filter row shows
            // through.
            var picker = new BorderlessPickerControl
            {
                BackgroundColor = new Color(1, 1, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            // This index refers to the column definitions bound from FilterPanelColumnDefinitions,
            // which are not fixed in code.
            Grid.SetColumn(picker, column);
            // The label is set as a plain string, so it is resolved only once, when the picker is
            // built.
            picker.SetValue(BorderlessPickerControl.DefaultLabelProperty, Translate(defaultLabelKey));
            // TwoWay binding lets the view model both open and close the picker.
            picker.SetBinding(BorderlessPickerControl.IsOpenedProperty, isOpenedPath, BindingMode.TwoWay);
            picker.SetBinding(BorderlessPickerControl.ItemsSourceProperty, itemsSourcePath);
            // TwoWay mode lets a choice made in the picker write back to the view model's
            // selection property.
            picker.SetBinding(BorderlessPickerControl.SelectedItemProperty, selectedItemPath, BindingMode.TwoWay);
            return picker;
        }

        private static string Translate(string key)
        {
            // The translation is resolved once, with no service provider, and must yield a string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
