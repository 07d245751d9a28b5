/*
 * Builds in code the row template for the timer list: a side-action cell whose content is a grid
 * of labels bound to each item's properties. The right column holds either a colored status strip
 * or a map button, depending on the platform. A transparent button spans the text columns so a tap
 * anywhere on the row's text reaches OpenIndividualMapAsync. IsNoTimers, passed through the page
 * resource "inverseBoolConverter", switches the row between a placeholder reading "No Timers" and
 * the full timer details. The method reads that resource and the entryList field when it runs, so
 * both must exist by then.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace TimeTracker.Views
{
    public partial class OnTheClockTimersView : ContentPage
    {
        /// <summary>
        /// Returns object with no parameters, the Func&lt;object&gt; shape that DataTemplate's
        /// constructor accepts, as the context template below also uses.
        /// </summary>
        private object LoadTimerCellTemplate()
        {
            ContextMenu.SideActionBarCell cell = new ContextMenu.SideActionBarCell();
            // The converter flips IsNoTimers, so the placeholder item gets IsEnabled false while
            // real timers stay enabled.
            cell.SetBinding(Cell.IsEnabledProperty, new Binding { Path = "IsNoTimers", Converter = (IValueConverter)Resources["inverseBoolConverter"] });

            Grid grid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            grid.SetBinding(Grid.BackgroundColorProperty, new Binding { Path = "BackgroundColor" });
            // The source is entryList, not the row item, so every row's width follows the list's
            // current width.
            grid.SetBinding(Grid.WidthRequestProperty, new Binding { Source = entryList, Path = "Width" });
            {
                // The auto-sized first column fits the text, the star column takes the leftover
                // width for the total and duration, and the auto last column fits the status strip
                // or map button.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            }
            // The first row is star-sized and takes any spare height, while the two auto rows
            // below it fit their single lines of text.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // Equal red, green and blue channels at full alpha give the gray shared by every
            // secondary text line.
            Color secondaryTextColor = new Color(0.29019609093666077, 0.29019609093666077, 0.29019609093666077, 1);
            {
                Label nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(15, 0, 0, 0),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding { Path = "Name" });
                grid.Children.Add(nameLabel, 0, 0);

                Label clientLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(15, 0, 0, 0),
                    TextColor = secondaryTextColor,
                    VerticalOptions = LayoutOptions.Center,
                };
                // This label shares cell (0,1) with noTimersLabel. Their opposite IsNoTimers
                // bindings mean only one of them is visible at a time.
                clientLabel.SetBinding(Label.IsVisibleProperty, new Binding { Path = "IsNoTimers", Converter = (IValueConverter)Resources["inverseBoolConverter"] });
                clientLabel.SetBinding(Label.TextProperty, new Binding { Path = "ClientName" });
                grid.Children.Add(clientLabel, 0, 1);

                Label noTimersLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(15, 0, 0, 0),
                    Text = "No Timers",
                    TextColor = secondaryTextColor,
                    VerticalOptions = LayoutOptions.Center,
                };
                // This binding has no converter, so the placeholder text appears only when
                // IsNoTimers is true.
                noTimersLabel.SetBinding(Label.IsVisibleProperty, new Binding { Path = "IsNoTimers" });
                grid.Children.Add(noTimersLabel, 0, 1);

                Label activityLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(15, 0, 0, 0),
                    TextColor = secondaryTextColor,
                    VerticalOptions = LayoutOptions.Center,
                };
                activityLabel.SetBinding(Label.IsVisibleProperty, new Binding { Path = "IsNoTimers", Converter = (IValueConverter)Resources["inverseBoolConverter"] });
                activityLabel.SetBinding(Label.TextProperty, new Binding { Path = "ActivityName" });
                grid.Children.Add(activityLabel, 0, 2);

                Label totalTimeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                };
                // Like the other detail labels, this hides for the placeholder. Its color comes
                // from TotalTimeTextColor, so the item decides how the total is highlighted.
                totalTimeLabel.SetBinding(Label.IsVisibleProperty, new Binding { Path = "IsNoTimers", Converter = (IValueConverter)Resources["inverseBoolConverter"] });
                totalTimeLabel.SetBinding(Label.TextProperty, new Binding { Path = "TotalTime" });
                totalTimeLabel.SetBinding(Label.TextColorProperty, new Binding { Path = "TotalTimeTextColor" });
                grid.Children.Add(totalTimeLabel, 1, 0);

                Label durationLabel = new Label
                {
                    FontAttributes = Device.RuntimePlatform == Device.UWP ? FontAttributes.Bold : FontAttributes.None,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.End,
                    TextColor = secondaryTextColor,
                    VerticalOptions = LayoutOptions.Center,
                };
                durationLabel.SetBinding(Label.IsVisibleProperty, new Binding { Path = "IsNoTimers", Converter = (IValueConverter)Resources["inverseBoolConverter"] });
                durationLabel.SetBinding(Label.TextProperty, new Binding { Path = "DurationLabel" });
                grid.Children.Add(durationLabel, 1, 1);

                BoxView statusBox = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = Device.RuntimePlatform != Device.UWP,
                    Margin = new Thickness(6, 0, 0, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 7,
                };
                statusBox.SetBinding(BoxView.ColorProperty, new Binding { Path = "StatusColor" });
                // The four-index overload takes left, right, top and bottom with exclusive ends,
                // so (2, 3, 0, 3) places it in column 2 across rows 0 to 2.
                grid.Children.Add(statusBox, 2, 3, 0, 3);

                Button mapButton = new Button
                {
                    CornerRadius = 0,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = Device.RuntimePlatform == Device.UWP,
                    Margin = new Thickness(6, 0, 0, 0),
                    Padding = new Thickness(3, 2),
                    Text = "View Map",
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 80,
                };
                // Caliburn.Micro's message syntax routes the Clicked event to
                // OpenIndividualMapAsync, and $source passes the button that raised it.
                mapButton.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "[Event Clicked] = [Action OpenIndividualMapAsync($source)]");
                mapButton.SetBinding(Button.BackgroundColorProperty, new Binding { Path = "StatusColor" });
                // The "." path binds the parameter to the row item itself.
                mapButton.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                grid.Children.Add(mapButton, 2, 3, 0, 3);

                Button rowButton = new Button
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // This wires the same action as the map button, so a tap on the row text and a tap
                // on the map button both reach OpenIndividualMapAsync.
                rowButton.SetValue(Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "[Event Clicked] = [Action OpenIndividualMapAsync($source)]");
                rowButton.SetBinding(BindableObject.BindingContextProperty, new Binding { Path = "." });
                // This button is added last and spans columns 0 to 1 and rows 0 to 2. It therefore
                // sits above the labels and catches taps over the text while leaving column 2
                // uncovered.
                grid.Children.Add(rowButton, 0, 2, 0, 3);
            }
            cell.SetValue(ContextMenu.BaseActionViewCell.ContentProperty, grid);
            // DataTemplate calls LoadTimerContextTemplate each time it creates content, so each
            // cell gets its own context view.
            DataTemplate context = new DataTemplate(LoadTimerContextTemplate);
            cell.SetValue(ContextMenu.BaseActionViewCell.ContextTemplateProperty, context);
            return cell;
        }
    }
}
