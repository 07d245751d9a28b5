/*
 * Builds, in code, the cell for one time-off entry row: a two-row grid with five columns, holding
 * a selection check box, either an employee name over a time-off code or a single larger code
 * line, a note button, a thin divider, the date over the time, and a colored status strip. Most
 * bindings read the row item, which is the cell's binding context. The check box's visibility and
 * command, and the choice between the two code layouts, come instead from the page's binding
 * context, reached through the element named "page". The two column-1 layouts follow indexer
 * bindings on that context keyed "STATE_ALL" and "STATE_MINE".
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TimeTracker.Controls;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.ViewModels;
using TimeTracker.Models;

namespace TimeTracker.Views
{
    public partial class TimeOffView : ContentPage
    {
        /// <summary>
        /// Each call builds a fresh control tree, so no two cells share controls, and returns it
        /// inside a ViewCell typed as object.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // Later bindings use this element as their Source, so their "BindingContext." paths
            // read the page's view model rather than the row item.
            var pageReference = this.FindByName<Element>("page");

            var rowGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition()
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        // The converter parses XAML-style lengths: "Auto" sizes a column to its
                        // content, "*" takes the width left over, and "130" and "7" are fixed
                        // units. The columns hold, in order, the check box, the name and code
                        // text, the divider, the date and time, and the status strip.
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("130")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("7")
                    },
                }
            };
            // The whole row takes its background from the item, so every child sits on that color.
            rowGrid.SetBinding(VisualElement.BackgroundColorProperty, "RowBackgroundColor");

            // UWP gets a 25-unit box, and other platforms get a 30-unit box.
            var checkBox = new CheckBoxControl()
            {
                Margin = new Thickness(8, 13, 0, 13),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 25 : 30,
                HeightRequest = Device.RuntimePlatform == Device.UWP ? 25 : 30,
                HorizontalOptions = LayoutOptions.Center,
            };
            // TwoWay writes a tap back into the item's IsChecked, so the item always holds the
            // selection.
            checkBox.SetBinding(CheckBoxControl.IsCheckedProperty, "IsChecked", BindingMode.TwoWay);
            // Visibility depends on the page, not the item, so the same setting shows or hides the
            // check box in every row at once.
            checkBox.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.NotAllFilterSelected", source: pageReference));
            // Opacity, unlike IsVisible, leaves the control in layout, so an item whose converted
            // value is zero keeps the Auto column at its width with an unseen box.
            checkBox.SetBinding(VisualElement.OpacityProperty,
                new Binding("ShowCheckBox", converter: Application.Current.Resources["boolToIntConverter"] as IValueConverter));
            checkBox.SetBinding(CheckBoxControl.ItemCheckedCommandProperty,
                new Binding("BindingContext.SingleCheckboxTapCommand", source: pageReference));
            Grid.SetColumn(checkBox, 0);
            // Spanning both rows centers the check box against the two text lines.
            Grid.SetRowSpan(checkBox, 2);
            rowGrid.Children.Add(checkBox);

            var employeeLabel = new Label
            {
                Margin = new Thickness(8, 0, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.Black
            };
            // This label and codeLayout below share the "STATE_ALL" binding, so in that state the
            // row shows the name on top and the code underneath.
            employeeLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.[STATE_ALL]", source: pageReference));
            employeeLabel.SetBinding(Label.TextProperty, "EmployeeName");
            Grid.SetRow(employeeLabel, 0);
            Grid.SetColumn(employeeLabel, 1);
            rowGrid.Children.Add(employeeLabel);

            // This is the single-line variant, so it uses the 16-point size rather than the 13
            // points of the two-line code label.
            var singleCodeLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 16,
                TextColor = Color.Black
            };
            singleCodeLabel.SetBinding(Label.TextProperty, "TimeOffCodeName");

            var singleNoteButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Source = Device.RuntimePlatform == Device.UWP ? "Images/ic_description.png" : "ic_description.png",
                HeightRequest = 15,
                WidthRequest = 15
            };
            // The Caliburn Message.Attach string routes the Clicked event to OnEditorClickAsync,
            // passing the row item through $dataContext.
            singleNoteButton.SetValue(Message.AttachProperty, "[Event Clicked] = [Action OnEditorClickAsync($dataContext)]");
            singleNoteButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Note", converter: Application.Current.Resources["stringNullOrEmptyBoolConverter"] as IValueConverter));

            var singleCodeLayout = new StackLayout
            {
                Margin = new Thickness(8, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Children =
                    {
                        singleCodeLabel,
                        singleNoteButton
                    }
            };
            // In the "STATE_MINE" state this layout spans both rows of column 1, in place of the
            // name-and-code pair.
            singleCodeLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.[STATE_MINE]", source: pageReference));
            Grid.SetRow(singleCodeLayout, 0);
            Grid.SetRowSpan(singleCodeLayout, 2);
            Grid.SetColumn(singleCodeLayout, 1);
            rowGrid.Children.Add(singleCodeLayout);

            var codeLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 13,
                TextColor = Color.Black
            };
            codeLabel.SetBinding(Label.TextProperty, "TimeOffCodeName");

            var noteButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Source = Device.RuntimePlatform == Device.UWP ? "Images/ic_description.png" : "ic_description.png",
                HeightRequest = 15,
                WidthRequest = 15
            };
            // This button is wired the same way as the single-line note button, so both open the
            // same action for the row item.
            noteButton.SetValue(Message.AttachProperty, "[Event Clicked] = [Action OnEditorClickAsync($dataContext)]");
            noteButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Note", converter: Application.Current.Resources["stringNullOrEmptyBoolConverter"] as IValueConverter));

            var codeLayout = new StackLayout
            {
                Margin = new Thickness(8, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        codeLabel,
                        noteButton
                    }
            };
            codeLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.[STATE_ALL]", source: pageReference));
            Grid.SetRow(codeLayout, 1);
            Grid.SetColumn(codeLayout, 1);
            rowGrid.Children.Add(codeLayout);

            // A 1-unit width with 2 units of margin on each side makes the Auto column 2 about 5
            // units wide, and the vertical margin of 10 keeps the line off the row's top and
            // bottom edges.
            var divider = new BoxView
            {
                Margin = new Thickness(2, 10),
                Color = Theme.COLOR_GROUPED_LIST_ITEM_LABELS_DIVIDER_COLOR,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            Grid.SetRowSpan(divider, 2);
            Grid.SetColumn(divider, 2);
            rowGrid.Children.Add(divider);

            var dateLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.Black
            };
            // The date takes the top row and the time the bottom row, both aligned to the right
            // edge of the 130-unit column.
            dateLabel.SetBinding(Label.TextProperty, "FormattedDateMDY");
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 3);
            rowGrid.Children.Add(dateLabel);

            var timeLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 13,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.Black
            };
            timeLabel.SetBinding(Label.TextProperty, "EntryTime");
            Grid.SetRow(timeLabel, 1);
            Grid.SetColumn(timeLabel, 3);
            rowGrid.Children.Add(timeLabel);

            // The 7-unit column less the left margin leaves a strip about 3 units wide on UWP and
            // 5 units wide elsewhere.
            var statusBar = new BoxView
            {
                Margin = Device.RuntimePlatform == Device.UWP
                    ? new Thickness(4, 0, 0, 0)
                    : new Thickness(2, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            statusBar.SetBinding(BoxView.ColorProperty, "StatusColor");
            Grid.SetRowSpan(statusBar, 2);
            Grid.SetColumn(statusBar, 4);
            rowGrid.Children.Add(statusBar);

            // The grid is wrapped because a list template must produce a Cell, not a bare View.
            return new ViewCell { View = rowGrid };
        }
    }
}
