/*
 * Builds the expenses page in code: a header, a grouped list of expense rows, two filter pickers
 * over a sub-header strip, a footer of bulk-action buttons shown while items are checked, and a
 * sync overlay shown until the initial sync completes. Controls are registered in a name scope and
 * wired to the view model by string bindings and Caliburn.Micro message attachments. Row and
 * group-header templates come from loader objects that get this page as root.
 */
using Caliburn.Micro;
using TimeTracker.Controls;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    public partial class ExpensesView : ContentPage
    {
        private ExpensesView ManageExpensesPage;
        private ListView lvExpenses;
        private ProgressBar progress;

        public ExpensesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// FindResource throws on a missing key, so inverseBoolConverter and the four button styles
        /// must exist in page or application resources before this runs.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            var rootGrid = new Grid();
            var contentGrid = new Grid();
            var listGrid = new Grid();
            var footerGrid = new Grid();
            var syncGrid = new Grid();

            ManageExpensesPage = this;
            lvExpenses = new ListView(ListViewCachingStrategy.RecycleElement);
            progress = new ProgressBar();

            nameScope.RegisterName("ManageExpensesPage", ManageExpensesPage);
            if (StyleId == null)
            {
                StyleId = "ManageExpensesPage";
            }
            nameScope.RegisterName("lvExpenses", lvExpenses);
            if (lvExpenses.StyleId == null)
            {
                lvExpenses.StyleId = "lvExpenses";
            }
            nameScope.RegisterName("progress", progress);
            if (progress.StyleId == null)
            {
                progress.StyleId = "progress";
            }

            BackgroundColor = Theme.COLOR_PAGE_HEADER;

            rootGrid.ColumnSpacing = 0;
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var header = new HeaderControl();
            header.SetBinding(HeaderControl.HasActiveTimersProperty, new Binding("HasActiveTimers"));
            header.SetBinding(HeaderControl.TextProperty, new Binding("PageTitle"));
            header.SetBinding(HeaderControl.TimersBadgeCountProperty, new Binding("TimersBadgeCount"));
            rootGrid.Children.Add(header);

            Grid.SetRow(contentGrid, 1);
            contentGrid.Margin = new Thickness(0, -6, 0, 0);
            contentGrid.ColumnSpacing = 0;
            contentGrid.RowSpacing = 0;
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Grid.SetRowSpan(listGrid, 2);
            Grid.SetColumnSpan(listGrid, 2);
            listGrid.Margin = new Thickness(0, 46, 0, 0);
            listGrid.RowSpacing = 0;
            listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            lvExpenses.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "[Event ItemSelected] = [Action GoToDetailsPageAsync($source)];");
            lvExpenses.BackgroundColor = Color.White;
            lvExpenses.SetBinding(ListView.HasUnevenRowsProperty, new Binding("IsTeamManaging"));
            lvExpenses.IsGroupingEnabled = true;
            lvExpenses.IsPullToRefreshEnabled = false;
            lvExpenses.SetBinding(ListView.ItemsSourceProperty, new Binding("Expenses"));
            lvExpenses.SeparatorColor = Theme.COLOR_FIRM_BACKGROUND_LIST_SEPARATOR;
            lvExpenses.SeparatorVisibility = SeparatorVisibility.None;
            lvExpenses.VerticalOptions = LayoutOptions.FillAndExpand;

            var groupHeaderLoader = new GroupHeaderTemplateLoader { root = this };
            var groupHeaderTemplate = new DataTemplate(groupHeaderLoader.LoadDataTemplate);
            groupHeaderLoader.parentValues = new object[] { groupHeaderTemplate, lvExpenses, listGrid, contentGrid, rootGrid, this };
            lvExpenses.GroupHeaderTemplate = groupHeaderTemplate;

            var itemLoader = new ExpenseItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemLoader.LoadDataTemplate);
            itemLoader.parentValues = new object[] { itemTemplate, lvExpenses, listGrid, contentGrid, rootGrid, this };
            lvExpenses.ItemTemplate = itemTemplate;

            listGrid.Children.Add(lvExpenses);

            var noResultsLabel = new Label();
            Grid.SetRowSpan(noResultsLabel, 1);
            noResultsLabel.FontSize = 15;
            noResultsLabel.HorizontalOptions = LayoutOptions.Center;
            noResultsLabel.SetBinding(IsVisibleProperty, new Binding("IsNoRecords"));
            noResultsLabel.Text = Translate("Common_NoResults");
            noResultsLabel.TextColor = Theme.COLOR_TEXT_GRAY;
            noResultsLabel.VerticalOptions = LayoutOptions.Center;
            listGrid.Children.Add(noResultsLabel);

            Grid.SetRow(footerGrid, 1);
            footerGrid.BackgroundColor = Theme.COLOR_PAGE_FOOTER;
            footerGrid.ColumnSpacing = 0;
            footerGrid.HeightRequest = 50;
            footerGrid.SetBinding(IsVisibleProperty, new Binding("HasCheckedItems"));
            footerGrid.RowSpacing = 0;
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var deleteButton = new BorderlessButton();
            Grid.SetColumn(deleteButton, 0);
            deleteButton.Margin = new Thickness(0);
            deleteButton.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "Delete");
            deleteButton.SetValue(Button.BorderRadiusProperty, 0);
            deleteButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            deleteButton.SetBinding(IsVisibleProperty, new Binding("AllowDelete"));
            deleteButton.Style = (Style)FindResource("buttonDarkGrayStyle");
            deleteButton.WidthRequest = 45;
            var deleteImage = new OnPlatform<FileImageSource>
            {
                Android = "ic_delete_white.png",
                WinPhone = "Images/ic_delete_white.png",
                iOS = "ic_delete_white.png"
            };
            deleteButton.SetValue(Button.ImageProperty, (FileImageSource)deleteImage);
            footerGrid.Children.Add(deleteButton);

            var revertButton = new BorderlessButton();
            Grid.SetColumn(revertButton, 1);
            revertButton.Margin = new Thickness(0);
            revertButton.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "RevertExpenseEntriesAsync");
            revertButton.SetValue(Button.BorderRadiusProperty, 0);
            revertButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            revertButton.SetBinding(IsVisibleProperty, new Binding("AllowRevert"));
            revertButton.Style = (Style)FindResource("buttonYellowStyle");
            revertButton.Text = Translate("Common_RevertToPending");
            footerGrid.Children.Add(revertButton);

            var rejectButton = new BorderlessButton();
            Grid.SetColumn(rejectButton, 1);
            rejectButton.Margin = new Thickness(0);
            rejectButton.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "RejectExpenseEntriesAsync");
            rejectButton.SetValue(Button.BorderRadiusProperty, 0);
            rejectButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            rejectButton.SetBinding(IsVisibleProperty, new Binding("AllowReject"));
            rejectButton.Style = (Style)FindResource("buttonRedStyle");
            rejectButton.Text = Translate("Common_Reject");
            footerGrid.Children.Add(rejectButton);

            var approveButton = new BorderlessButton();
            Grid.SetColumn(approveButton, 2);
            approveButton.Margin = new Thickness(0);
            approveButton.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "ApproveExpenseEntriesAsync");
            approveButton.SetValue(Button.BorderRadiusProperty, 0);
            approveButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            approveButton.SetBinding(IsVisibleProperty, new Binding("AllowApprove"));
            approveButton.Style = (Style)FindResource("buttonGreenStyle");
            approveButton.Text = Translate("Common_Approve");
            footerGrid.Children.Add(approveButton);

            listGrid.Children.Add(footerGrid);
            contentGrid.Children.Add(listGrid);

            var subHeaderBox = new BoxView();
            Grid.SetRow(subHeaderBox, 0);
            Grid.SetColumn(subHeaderBox, 0);
            Grid.SetColumnSpan(subHeaderBox, 2);
            subHeaderBox.HeightRequest = 46;
            subHeaderBox.VerticalOptions = LayoutOptions.Start;
            subHeaderBox.Color = Theme.COLOR_SUBHEADER_BACKGROUND;
            contentGrid.Children.Add(subHeaderBox);

            var userPicker = new BorderlessPickerControl();
            Grid.SetRow(userPicker, 0);
            Grid.SetRowSpan(userPicker, 2);
            Grid.SetColumn(userPicker, 0);
            userPicker.BackgroundColor = new Color(1, 1, 1, 0);
            userPicker.SetValue(BorderlessPickerControl.DefaultLabelProperty, Translate("Common_AllUsers"));
            userPicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            userPicker.SetBinding(BorderlessPickerControl.IsOpenedProperty, new Binding("IsUserPickerOpened", BindingMode.TwoWay));
            userPicker.SetBinding(IsVisibleProperty, new Binding("IsTeamManaging"));
            userPicker.SetBinding(BorderlessPickerControl.ItemsSourceProperty, new Binding("Employees"));
            userPicker.SetBinding(BorderlessPickerControl.SelectedItemProperty, new Binding("SelectedEmployee", BindingMode.TwoWay));
            userPicker.VerticalOptions = LayoutOptions.Start;
            contentGrid.Children.Add(userPicker);

            var statusPicker = new BorderlessPickerControl();
            Grid.SetRow(statusPicker, 0);
            Grid.SetRowSpan(statusPicker, 2);
            Grid.SetColumn(statusPicker, 1);
            statusPicker.BackgroundColor = new Color(1, 1, 1, 0);
            statusPicker.SetValue(BorderlessPickerControl.DefaultLabelProperty, Translate("Common_AllEntries"));
            statusPicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            statusPicker.SetBinding(BorderlessPickerControl.IsOpenedProperty, new Binding("IsStatusPickerOpened", BindingMode.TwoWay));
            statusPicker.SetBinding(IsVisibleProperty, new Binding("ShowStatusPicker"));
            statusPicker.SetBinding(BorderlessPickerControl.ItemsSourceProperty, new Binding("Statuses"));
            statusPicker.SetBinding(BorderlessPickerControl.SelectedItemProperty, new Binding("SelectedStatus", BindingMode.TwoWay));
            statusPicker.VerticalOptions = LayoutOptions.Start;
            contentGrid.Children.Add(statusPicker);

            rootGrid.Children.Add(contentGrid);

            Grid.SetRow(syncGrid, 1);
            syncGrid.Margin = new Thickness(0, -6, 0, 0);
            syncGrid.BackgroundColor = Color.White;
            syncGrid.SetBinding(IsVisibleProperty, new Binding("IsInitialSyncCompleted", converter: (IValueConverter)FindResource("inverseBoolConverter")));

            var syncLayout = new StackLayout();
            syncLayout.Margin = new Thickness(15, 0);
            syncLayout.Orientation = StackOrientation.Vertical;
            syncLayout.VerticalOptions = LayoutOptions.Center;

            var progressLabel = new Label();
            progressLabel.FontSize = 12;
            progressLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            progressLabel.HorizontalTextAlignment = TextAlignment.Center;
            progressLabel.SetBinding(Label.TextProperty, new Binding("ProgresLabel"));
            progressLabel.TextColor = Theme.COLOR_TEXT_GRAY;
            progressLabel.VerticalOptions = LayoutOptions.Center;
            syncLayout.Children.Add(progressLabel);

            progress.SetBinding(IsVisibleProperty, new Binding("IsInitialSyncCompleted", converter: (IValueConverter)FindResource("inverseBoolConverter")));
            progress.SetBinding(ProgressBar.ProgressProperty, new Binding("ProgressValue"));
            syncLayout.Children.Add(progress);

            syncGrid.Children.Add(syncLayout);
            rootGrid.Children.Add(syncGrid);

            Content = rootGrid;
        }

        /// <summary>A tap on a day's heading clears the list's selection, so no entry stays marked.</summary>
        private void DeselectEntry(object sender, System.EventArgs e)
        {
            lvExpenses.SelectedItem = null;
        }

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application dictionary;
        /// the fallback indexer throws if the key exists in neither.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Resolves the key through the markup extension with no service provider, so the extension
        /// must not need one.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
