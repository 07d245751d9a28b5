/*
 * Builds the item template for the schedule's hour rows, where each row shows a right-aligned hour
 * label beside a thin gray horizontal rule. The row height comes from the page's binding context
 * rather than from the row's item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TT = TimeTracker;
using TimeTracker.Controls;
using Acr.UserDialogs;
using TimeTracker.Models;
using TimeTracker.Views;
using TimeTracker.ViewModels;

namespace TimeTracker.Views
{
    public partial class ScheduleView : ContentPage
    {
		private DataTemplate LoadDataTemplate()
		{
			// The factory lambda runs once per created row, so each row gets its own grid, label
			// and line.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				// The source is this.page, so changing HoursLabelsItemHeight on its binding
				// context resizes every row together.
				grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.HoursLabelsItemHeight", source: this.page));

                // Star widths split space 0.13 to 1: with 226 units available, the label column
                // gets 26 and the line column gets 200.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0.13*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                var label = new Label
                {
                    TextColor = Color.FromRgb(68, 68, 68),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = 12.0,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                label.SetValue(Grid.ColumnProperty, 0);
				// The "." path shows the row's item itself as the label text.
				label.SetBinding(Label.TextProperty, ".");
				grid.Children.Add(label);

                var horizontalLineBoxView = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 1.0,
                    BackgroundColor = Color.FromRgb(200, 200, 200)
                };
                horizontalLineBoxView.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(horizontalLineBoxView);

                return grid;
			});
        }
	}
}
