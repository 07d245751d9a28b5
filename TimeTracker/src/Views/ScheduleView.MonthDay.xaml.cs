/*
 * Builds in code the view for one day cell of the schedule's month grid. The cell is a bordered
 * grid whose width follows the page view model's WeekDayWidth. It holds a stack of event views and
 * a "{0} More" label. The cell's own binding context is passed to the day-tap command, used as the
 * event list, and read for the more-count values.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    public partial class ScheduleView : ContentPage
    {
        private Grid CreateMonthDayCell()
        {
            var grid = new Grid
            {
                RowSpacing = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Using the page as the source reaches the page's BindingContext rather than the
            // cell's own context.
            grid.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.WeekDayWidth", source: this));
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Row 0 sizes to the events and row 1 takes the remaining height for the label.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var dayTap = new TapGestureRecognizer();
            dayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AllTabDayTappedCommand", source: this));
            // The binding path "." passes the cell's own binding context as the command parameter.
            dayTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(dayTap);

            // Every child is input-transparent, so taps anywhere in the cell reach the grid's
            // recognizer.
            var frame = new Xamarin.Forms.PancakeView.PancakeView
            {
                InputTransparent = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(0),
                BackgroundColor = Color.Transparent,
                Border = new Border
                {
                    Color = Color.FromRgb(200, 200, 200),
                    Thickness = 1
                }
            };
            Grid.SetRow(frame, 0);
            // Spanning both rows draws the border around the whole cell.
            Grid.SetRowSpan(frame, 2);
            grid.Children.Add(frame);

            var events = new StackLayout
            {
                Margin = new Thickness(0, 1, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Spacing = 1,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(events, 0);
            events.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("."));
            BindableLayout.SetItemTemplate(events, new DataTemplate(CreateMonthDayEventView));
            grid.Children.Add(events);

            // The page's own resource wins over the application's. If neither has the key, the
            // indexer throws.
            var converter = Resources.TryGetValue("boolToIntConverter", out var pageResource)
                ? pageResource
                : Application.Current.Resources["boolToIntConverter"];

            var moreLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 1),
                InputTransparent = true,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                FontSize = 10,
                TextColor = Color.FromRgb(68, 68, 68),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(moreLabel, 1);
            // Binding opacity rather than visibility keeps the label's place in row 1 whatever the
            // converter returns.
            moreLabel.SetBinding(VisualElement.OpacityProperty, new Binding("MonthTabEventsShowMoreCount", converter: (IValueConverter)converter));
            // For example, a count of 3 shows "3 More".
            moreLabel.SetBinding(Label.TextProperty, new Binding("MonthTabEventsMoreCount", stringFormat: "{0} More"));
            grid.Children.Add(moreLabel);

            return grid;
        }
    }
}
