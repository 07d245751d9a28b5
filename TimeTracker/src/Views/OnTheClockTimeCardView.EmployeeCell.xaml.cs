/*
 * Builds the row shown for each employee in the on-the-clock time card list in code, and hands the
 * page its view model. CreateTimeCardCell lays out a two-row grid whose controls bind to
 * properties of the row's item. It wraps that grid in a SideActionBarCell and supplies a
 * DataTemplate over CreateTimeCardContextView as the cell's context view. Caliburn.Micro's
 * Message.Attach sends taps on the row and on the map button to the actions OnHeaderClickAsync and
 * OpenMapAsync.
 */
using System;

using Caliburn.Micro.Xamarin.Forms;
using ContextMenu;
using TimeTracker.ViewModels;
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class OnTheClockTimeCardView
    {
        /// <summary>
        /// The view model is passed in rather than located, and becomes the page's binding context
        /// only after InitializeComponent has created the page's elements.
        /// </summary>
        public OnTheClockTimeCardView(OnTheClockTimeCardViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = viewModel;
        }

        private SideActionBarCell CreateTimeCardCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            // Bindings with no source resolve against the cell's item, so the background follows
            // the item's BackgroundColor; the width instead tracks the list's own Width, so each
            // row stretches to the list.
            grid.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            grid.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: itemsList));
            // Columns are icon, name (the star column takes the leftover width), the time labels,
            // then the status strip or map button; the two rows let total time stack above
            // duration in column 2.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());

            var stateIcon = new Image
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 30
            };
            stateIcon.SetBinding(Image.SourceProperty, "StateIcon");
            Grid.SetRow(stateIcon, 0);
            // Spanning both rows centres the icon vertically over the whole row rather than just
            // the top line.
            Grid.SetRowSpan(stateIcon, 2);
            Grid.SetColumn(stateIcon, 0);
            grid.Children.Add(stateIcon);

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetRow(nameLabel, 0);
            Grid.SetRowSpan(nameLabel, 2);
            Grid.SetColumn(nameLabel, 1);
            grid.Children.Add(nameLabel);

            var totalTimeLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            totalTimeLabel.SetBinding(Label.TextProperty, "TotalTime");
            totalTimeLabel.SetBinding(Label.TextColorProperty, "TotalTimeTextColor");
            Grid.SetRow(totalTimeLabel, 0);
            Grid.SetColumn(totalTimeLabel, 2);
            grid.Children.Add(totalTimeLabel);

            var durationLabel = new Label
            {
                FontAttributes = Device.RuntimePlatform == Device.UWP ? FontAttributes.Bold : FontAttributes.None,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.FromRgb(0x4A, 0x4A, 0x4A),
                VerticalOptions = LayoutOptions.Center
            };
            durationLabel.SetBinding(Label.TextProperty, "DurationLabel");
            Grid.SetRow(durationLabel, 1);
            Grid.SetColumn(durationLabel, 2);
            grid.Children.Add(durationLabel);

            // Column 3 holds either this colour strip or the map button below, since their
            // IsVisible values are opposite tests of the UWP platform check, so exactly one of the
            // two appears.
            var statusBar = new BoxView
            {
                Margin = new Thickness(6, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = Device.RuntimePlatform != Device.UWP,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 7
            };
            statusBar.SetBinding(BoxView.ColorProperty, "StatusColor");
            Grid.SetRow(statusBar, 0);
            Grid.SetRowSpan(statusBar, 2);
            Grid.SetColumn(statusBar, 3);
            grid.Children.Add(statusBar);

            var mapButton = new Button
            {
                Margin = new Thickness(6, 0, 0, 0),
                Padding = new Thickness(3, 2),
                CornerRadius = 0,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = Device.RuntimePlatform == Device.UWP,
                Text = "View Map",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 80
            };
            // Caliburn.Micro turns Clicked into a call of OpenMapAsync with $source, the button
            // itself; the button's CommandParameter, bound to ".", carries the row's item.
            mapButton.SetValue(Message.AttachProperty, "[Event Clicked] = [Action OpenMapAsync($source)]");
            mapButton.SetBinding(VisualElement.BackgroundColorProperty, "StatusColor");
            mapButton.SetBinding(Button.CommandParameterProperty, ".");
            Grid.SetRow(mapButton, 0);
            Grid.SetRowSpan(mapButton, 2);
            Grid.SetColumn(mapButton, 3);
            grid.Children.Add(mapButton);

            // Added last with no column set, this transparent button covers columns 0 to 2 across
            // both rows and sits above the icon and labels, so it takes taps on them; column 3
            // stays uncovered so the map button keeps its own clicks.
            var headerButton = new Button
            {
                BackgroundColor = Color.Transparent
            };
            Grid.SetRowSpan(headerButton, 2);
            Grid.SetColumnSpan(headerButton, 3);
            headerButton.SetValue(Message.AttachProperty, "[Event Clicked] = [Action OnHeaderClickAsync($source)]");
            headerButton.SetBinding(Button.CommandParameterProperty, ".");
            grid.Children.Add(headerButton);

            var cell = new SideActionBarCell();
            // Each call builds a fresh grid, and the context view is given as a template factory,
            // so each cell gets its own content and context view.
            cell.SetValue(BaseActionViewCell.ContentProperty, grid);
            cell.SetValue(BaseActionViewCell.ContextTemplateProperty, new DataTemplate(CreateTimeCardContextView));
            return cell;
        }
    }
}
