
/*
 * Builds in code the cell template for one schedule row: a light grey grid whose narrow left
 * column holds a start-date block and an optional end-date block, and whose wide right column
 * holds a coloured shift box. Every binding is a plain path on the cell's binding context, so the
 * item bound to the cell must expose all these properties. Converters are looked up through
 * FindResource, which searches the parentValues elements before the application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    public partial class ScheduleView : ContentPage
    {
		private sealed partial class ShiftRowLoader
		{
			internal object LoadDataTemplate()
			{
				var viewCell = new ViewCell();

				var grid = new Grid
				{
					Padding = new Thickness(4, 4, 8, 0),
					ColumnSpacing = 4,
					BackgroundColor = Color.FromRgb(233, 233, 233)
				};
				// Star widths 0.15 and 1 give the date column 0.15/1.15, about 13 percent of the
				// width left after padding and spacing.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				// Rows are: 0 for the separator, 1 for the start date and shift box, 2 for the end
				// date.
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var separator = new BoxView
				{
					Margin = new Thickness(-4, 0, -8, 0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 1,
					BackgroundColor = Color.FromRgb(200, 200, 200)
				};
				Grid.SetRow(separator, 0);
				Grid.SetColumnSpan(separator, 2);
				// The inverse converter shows the separator only when IsNotFirstSchedulePerDay is
				// false, so it appears above the first schedule of each day.
				separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotFirstSchedulePerDay", converter: (IValueConverter)FindResource("inverseBoolConverter")));
				grid.Children.Add(separator);

				var startFrame = new Frame
				{
					Padding = new Thickness(2),
					HasShadow = false,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(startFrame, 0);
				Grid.SetRow(startFrame, 1);
				// The same flag drives the start block's opacity through a converter with
				// parameter "true".
				startFrame.SetBinding(VisualElement.OpacityProperty, new Binding("IsNotFirstSchedulePerDay", converter: (IValueConverter)FindResource("boolToIntConverter"), converterParameter: "true"));
				startFrame.SetBinding(VisualElement.BackgroundColorProperty, "DateBackgroundColor");
				var startStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
				startStack.Children.Add(CreateDateLabel(14, "NameOfStartDay"));
				startStack.Children.Add(CreateDateLabel(24, "StartDay"));
				startFrame.Content = startStack;
				grid.Children.Add(startFrame);

				var endFrame = new Frame
				{
					Padding = new Thickness(2),
					HasShadow = false,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetColumn(endFrame, 0);
				Grid.SetRow(endFrame, 2);
				// The end date is shown only for shifts lasting more than a day.
				endFrame.SetBinding(VisualElement.IsVisibleProperty, "IsDurationMoreThanDay");
				endFrame.SetBinding(VisualElement.BackgroundColorProperty, "DateBackgroundColor");
				var endStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
				endStack.Children.Add(CreateDateLabel(14, "NameOfEndDay"));
				endStack.Children.Add(CreateDateLabel(24, "EndDay"));
				endFrame.Content = endStack;
				grid.Children.Add(endFrame);

				var shiftFrame = new Frame
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(10, 2),
					HasShadow = false
				};
				Grid.SetColumn(shiftFrame, 1);
				Grid.SetRow(shiftFrame, 1);
				// The shift box starts at row 1, and its span comes from the item, so a span of 2
				// stretches it across the end-date row too.
				shiftFrame.SetBinding(Grid.RowSpanProperty, "ShiftInfoRowSpan");
				shiftFrame.SetBinding(Frame.BorderColorProperty, "ScheduleBorderColor");
				shiftFrame.SetBinding(VisualElement.BackgroundColorProperty, "ScheduleColor");

				var shiftGrid = new Grid();
				shiftGrid.SetBinding(View.VerticalOptionsProperty, "ShiftInfoVerticalOptions");
				shiftGrid.Children.Add(CreateShiftLabel(0, "ClientProjectName"));
				shiftGrid.Children.Add(CreateShiftLabel(1, "DurationLabel"));
				shiftFrame.Content = shiftGrid;
				grid.Children.Add(shiftFrame);

				viewCell.View = grid;
				return viewCell;
			}

			/// <summary>
			/// Both date labels of a block take their colour from the item's DateTextColor; only
			/// the size and the text path differ.
			/// </summary>
			private static Label CreateDateLabel(double fontSize, string textPath)
			{
				var label = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					FontSize = fontSize
				};
				label.SetBinding(Label.TextColorProperty, "DateTextColor");
				label.SetBinding(Label.TextProperty, textPath);
				return label;
			}

			/// <summary>
			/// Places the label in the given row of the shift grid, so row 0 holds the client or
			/// project name and row 1 the duration.
			/// </summary>
			private static Label CreateShiftLabel(int row, string textPath)
			{
				var label = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					FontSize = 16
				};
				Grid.SetRow(label, row);
				label.SetBinding(Label.TextColorProperty, "ScheduleTextColor");
				label.SetBinding(Label.TextProperty, textPath);
				return label;
			}

			/// <summary>
			/// Returns the first match found in the order of parentValues, so an entry on an
			/// earlier element hides the same key further on.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				// Used only when no listed element has the key, or when parentValues is null.
				return Application.Current.Resources[key];
			}
		}
	}
}
