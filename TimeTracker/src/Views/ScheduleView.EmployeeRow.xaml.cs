/*
 * Builds the row template for a schedule page: each employee row is a two-column grid whose narrow
 * left cell shows the employee's first name, last name and total time, and whose wide right cell
 * lays out that employee's events side by side. The template binds to FirstName, LastName,
 * TotalTimeLabel and Events on each row's binding context, and hands the drawing of each event to
 * CreateEventTemplate.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScheduleView : ContentPage
	{
		public ScheduleView ()
		{
			// InitializeComponent builds the XAML-defined page before InitializeTemplates runs.
			InitializeComponent ();
			InitializeTemplates ();
		}

		private DataTemplate CreateEmployeeRowTemplate ()
		{
			// The factory runs once for each row, so every row gets its own views rather than
			// sharing one set.
			return new DataTemplate (() =>
			{
				var rowGrid = new Grid
				{
					ColumnSpacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// Star widths split the row proportionally: 0.13 against 1 gives the name column
				// 0.13/1.13 of the width, about 11.5%.
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.13, GridUnitType.Star) });
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				// InputTransparent lets touches on the card pass through to whatever lies beneath
				// it.
				var employeeCard = new PancakeView
				{
					InputTransparent = true,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness (0),
					CornerRadius = new CornerRadius (0),
					BackgroundColor = Color.White,
					Border = new Border
					{
						Color = Color.FromHex ("#C8C8C8"),
						Thickness = 1
					}
				};
				Grid.SetColumn (employeeCard, 0);

				var employeeInfo = new StackLayout
				{
					VerticalOptions = LayoutOptions.Center,
					Padding = new Thickness (1),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 1
				};
				Grid.SetColumn (employeeInfo, 0);

				// Tail truncation keeps a long name on one line, cut off with an ellipsis.
				var firstNameLabel = new Label
				{
					TextColor = Color.FromHex ("#444444"),
					FontSize = 12,
					FontAttributes = FontAttributes.Bold,
					LineBreakMode = LineBreakMode.TailTruncation
				};
				firstNameLabel.SetBinding (Label.TextProperty, "FirstName");
				employeeInfo.Children.Add (firstNameLabel);

				var lastNameLabel = new Label
				{
					TextColor = Color.FromHex ("#444444"),
					FontSize = 12,
					FontAttributes = FontAttributes.Bold,
					LineBreakMode = LineBreakMode.TailTruncation
				};
				lastNameLabel.SetBinding (Label.TextProperty, "LastName");
				employeeInfo.Children.Add (lastNameLabel);

				var totalTimeLabel = new Label
				{
					TextColor = Color.FromHex ("#444444"),
					FontSize = 10,
					LineBreakMode = LineBreakMode.NoWrap
				};
				totalTimeLabel.SetBinding (Label.TextProperty, "TotalTimeLabel");
				employeeInfo.Children.Add (totalTimeLabel);

				employeeCard.Content = employeeInfo;
				rowGrid.Children.Add (employeeCard);

				var eventsLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				Grid.SetColumn (eventsLayout, 1);
				// BindableLayout adds one child per item in Events, built from the event template
				// and placed in order with no gaps between them.
				eventsLayout.SetBinding (BindableLayout.ItemsSourceProperty, "Events");
				BindableLayout.SetItemTemplate (eventsLayout, CreateEventTemplate ());
				rowGrid.Children.Add (eventsLayout);

				return rowGrid;
			});
		}
	}
}
