using TimeTracker.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    public partial class TimeOffView : ContentPage
    {
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            var content = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition());
            content.ColumnDefinitions.Add(new ColumnDefinition());

            var listView = new ListView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("page", this);
            if (StyleId == null)
            {
                StyleId = "page";
            }
            nameScope.RegisterName("list", listView);
            if (listView.StyleId == null)
            {
                listView.StyleId = "list";
            }
            page = this;
            list = listView;

            BackgroundColor = Theme.COLOR_PAGE_HEADER;

            var header = new HeaderControl();
            Grid.SetColumnSpan(header, 2);
            Grid.SetRow(header, 0);
            header.SetValue(HeaderControl.ShowAddIconProperty, true);
            header.SetBinding(HeaderControl.AddCommandProperty, "AddNewCommand");
            header.SetValue(HeaderControl.ShowAllTimersIconProperty, false);
            header.SetValue(HeaderControl.IsHomeAsBackEnabledProperty, false);
            header.SetValue(HeaderControl.TextProperty, "Time Off");
            content.Children.Add(header);

            content.Children.Add(CreateTabFrame(0, "All", "AllButtonBackgroundColor", "AllButtonCommand", "AllButtonTextColor"));
            content.Children.Add(CreateTabFrame(1, "Mine", "MineButtonBackgroundColor", "MineButtonCommand", "MineButtonTextColor"));

            var filterGrid = new Grid
            {
                Padding = new Thickness(8, 13),
                BackgroundColor = new Color(0.8470588326454163, 0.8470588326454163, 0.8470588326454163, 1),
                ColumnSpacing = 10
            };
            Grid.SetColumnSpan(filterGrid, 2);
            Grid.SetRow(filterGrid, 2);
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var boolToIntConverter = (IValueConverter)Application.Current.Resources["boolToIntConverter"];

            var mainCheckBox = new CheckBoxControl
            {
                HeightRequest = CheckBoxSize(),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = CheckBoxSize()
            };
            Grid.SetColumn(mainCheckBox, 0);
            mainCheckBox.SetBinding(VisualElement.IsEnabledProperty, "NotAllFilterSelected");
            mainCheckBox.SetBinding(VisualElement.OpacityProperty, new Binding("NotAllFilterSelected", converter: boolToIntConverter));
            mainCheckBox.SetBinding(CheckBoxControl.IsCheckedProperty, new Binding("IsSelectAllChecked", BindingMode.TwoWay));
            mainCheckBox.SetBinding(CheckBoxControl.ItemCheckedCommandProperty, "SelectAllCheckboxTapCommand");
            filterGrid.Children.Add(mainCheckBox);

            var selectAllLabel = new Label
            {
                Text = "Select All",
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Black
            };
            Grid.SetColumn(selectAllLabel, 1);
            selectAllLabel.SetBinding(VisualElement.OpacityProperty, new Binding("NotAllFilterSelected", converter: boolToIntConverter));
            filterGrid.Children.Add(selectAllLabel);

            var showCanceledLabel = new Label
            {
                Text = "Show Canceled Entries",
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.Black
            };
            Grid.SetColumn(showCanceledLabel, 2);
            filterGrid.Children.Add(showCanceledLabel);

            var showCanceledCheckBox = new CheckBoxControl
            {
                HeightRequest = CheckBoxSize(),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = CheckBoxSize()
            };
            Grid.SetColumn(showCanceledCheckBox, 3);
            showCanceledCheckBox.SetBinding(CheckBoxControl.IsCheckedProperty, new Binding("IsShowCanceledEntriesChecked", BindingMode.TwoWay));
            showCanceledCheckBox.SetBinding(CheckBoxControl.ItemCheckedCommandProperty, "ShowCanceledEntriesCheckboxTapCommand");
            filterGrid.Children.Add(showCanceledCheckBox);

            content.Children.Add(filterGrid);

            listView.Margin = new Thickness(0, 46, 0, 0);
            listView.VerticalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRow(listView, 3);
            listView.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "[Event ItemSelected] = [Action GoToDetailsPageAsync($source)]");
            listView.SetBinding(VisualElement.IsVisibleProperty, "ShowItemsList");
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "TimeOffEntries");
            Grid.SetRowSpan(listView, 2);
            listView.SeparatorVisibility = SeparatorVisibility.None;
            Grid.SetColumnSpan(listView, 2);

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, listView, content, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;
            content.Children.Add(listView);

            var subheaderBackground = new BoxView
            {
                HeightRequest = 46,
                VerticalOptions = LayoutOptions.Start,
                Color = Theme.COLOR_SUBHEADER_BACKGROUND
            };
            Grid.SetRow(subheaderBackground, 3);
            Grid.SetColumn(subheaderBackground, 0);
            Grid.SetColumnSpan(subheaderBackground, 2);
            content.Children.Add(subheaderBackground);

            var employeePicker = new BorderlessPickerControl
            {
                BackgroundColor = new Color(1, 1, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(employeePicker, 3);
            Grid.SetColumn(employeePicker, 0);
            employeePicker.SetValue(BorderlessPickerControl.DefaultLabelProperty, Translate("Common_AllUsers"));
            employeePicker.SetBinding(BorderlessPickerControl.IsOpenedProperty, new Binding("IsUserPickerOpened", BindingMode.TwoWay));
            employeePicker.SetBinding(VisualElement.IsVisibleProperty, "IsEmployeePickerVisible");
            employeePicker.SetBinding(BorderlessPickerControl.ItemsSourceProperty, "Employees");
            employeePicker.SetBinding(BorderlessPickerControl.SelectedItemProperty, new Binding("SelectedEmployee", BindingMode.TwoWay));
            content.Children.Add(employeePicker);

            var statusPicker = new BorderlessPickerControl
            {
                BackgroundColor = new Color(1, 1, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(statusPicker, 3);
            Grid.SetColumn(statusPicker, 1);
            statusPicker.SetValue(BorderlessPickerControl.DefaultLabelProperty, Translate("Common_AllEntries"));
            statusPicker.SetBinding(BorderlessPickerControl.IsOpenedProperty, new Binding("IsStatusPickerOpened", BindingMode.TwoWay));
            statusPicker.SetBinding(BorderlessPickerControl.ItemsSourceProperty, "Statuses");
            statusPicker.SetBinding(BorderlessPickerControl.SelectedItemProperty, new Binding("SelectedStatus", BindingMode.TwoWay));
            content.Children.Add(statusPicker);

            var actionsLayout = new FlexLayout
            {
                JustifyContent = FlexJustify.Center,
                HeightRequest = 50
            };
            Grid.SetRow(actionsLayout, 5);
            Grid.SetColumnSpan(actionsLayout, 2);
            actionsLayout.SetBinding(VisualElement.IsVisibleProperty, "HasCheckedItems");

            var submitButton = CreateActionButton("SubmitAsync", "AllowSubmit", "buttonBlueStyle");
            submitButton.Text = (string)Translate("Common_Submit");
            actionsLayout.Children.Add(submitButton);

            var revertButton = CreateActionButton("RevertAsync", "AllowRevert", "buttonYellowStyle");
            revertButton.Text = (string)Translate("Common_RevertToPending");
            actionsLayout.Children.Add(revertButton);

            var rejectButton = CreateActionButton("RejectAsync", "AllowReject", "buttonRedStyle");
            rejectButton.Text = (string)Translate("Common_Reject");
            actionsLayout.Children.Add(rejectButton);

            var approveButton = CreateActionButton("ApproveAsync", "AllowApprove", "buttonGreenStyle");
            approveButton.Text = (string)Translate("Common_Approve");
            actionsLayout.Children.Add(approveButton);

            var cancelButton = CreateActionButton("CancelAsync", "AllowCancel", "buttonGrayStyle");
            cancelButton.SetBinding(Button.TextProperty, "CancelButtonText");
            actionsLayout.Children.Add(cancelButton);

            content.Children.Add(actionsLayout);

            Content = content;
        }

        private static Frame CreateTabFrame(int column, string text, string backgroundColorPath, string commandPath, string textColorPath)
        {
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

            var label = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(label, 0);
            label.SetBinding(Label.TextColorProperty, textColorPath);

            var frame = new Frame
            {
                HeightRequest = 50,
                Padding = new Thickness(0),
                BorderColor = Theme.COLOR_PAGE_HEADER,
                CornerRadius = 0,
                HasShadow = false,
                Content = label
            };
            Grid.SetRow(frame, 1);
            Grid.SetColumn(frame, column);
            frame.SetBinding(VisualElement.IsVisibleProperty, "IsAdminMode");
            frame.SetBinding(VisualElement.BackgroundColorProperty, backgroundColorPath);
            frame.GestureRecognizers.Add(tapGesture);
            return frame;
        }

        private static BorderlessButton CreateActionButton(string action, string visibilityPath, string styleKey)
        {
            var button = new BorderlessButton
            {
                HeightRequest = 50,
                Margin = new Thickness(0),
                Style = (Style)Application.Current.Resources[styleKey]
            };
            FlexLayout.SetGrow(button, 1);
            button.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, action);
            button.SetValue(Button.BorderRadiusProperty, 0);
            button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return button;
        }

        private static object Translate(string key)
        {
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static double CheckBoxSize()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    return 25;
                case Device.Android:
                case Device.iOS:
                    return 30;
                default:
                    return -1;
            }
        }
    }
}
