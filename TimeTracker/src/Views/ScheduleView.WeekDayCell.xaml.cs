/*
 * Builds the item template for one day cell in a week strip. Each cell stacks the day's first
 * letter over its number inside a frame, then wraps it in a grid. Text, colors and day values bind
 * to each item's own properties, while the width binds to a single value on the page's view model,
 * so every cell gets the same width.
 */
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Caliburn.Micro.Xamarin.Forms;
using Acr.UserDialogs;
using TimeTracker.ViewModels;
using Microsoft.AppCenter.Crashes;

namespace TimeTracker.Views
{
    public partial class ScheduleView : ContentPage
    {
        private DataTemplate CreateWeekDayTemplate()
        {
            // The factory runs once per item, so each cell gets its own labels, frame and grid.
            return new DataTemplate(() =>
            {
                var dayLetterLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 10,
                };
                // Both labels bind to the same TextColor, so the letter and the number always
                // change color together.
                dayLetterLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor"));
                dayLetterLabel.SetBinding(Label.TextProperty, new Binding("NameOfDayFirstLetter"));

                // Tail truncation cuts off a day value that is wider than the width given to the
                // cell.
                var dayNumberLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 16,
                };
                dayNumberLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor"));
                dayNumberLabel.SetBinding(Label.TextProperty, new Binding("Day"));

                var dayFrame = new Frame
                {
                    Margin = new Thickness(1, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    Padding = new Thickness(1, 2),
                    Content = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Children =
                        {
                            dayLetterLabel,
                            dayNumberLabel
                        }
                    }
                };
                // The background is set on the frame and not the grid, so the frame's margin shows
                // as uncolored space between cells.
                dayFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor"));

                var dayGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        dayFrame
                    }
                };
                // The source is the page, not the item, so WeekDayWidth is read from the page's
                // binding context.
                dayGrid.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.WeekDayWidth", source: this));

                return dayGrid;
            });
        }
    }
}
