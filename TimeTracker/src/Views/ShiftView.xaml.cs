/*
 * Sets up the colorsList rows in code: each row has a color swatch and a name label bound to the
 * item's ColorValue and ColorName, and the row background binds to BackgroundColor.
 */
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class ShiftView : ContentPage
    {
        public ShiftView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because colorsList is only assigned when the XAML
            // loads.
            colorsList.ItemTemplate = CreateColorItemTemplate();
        }

		private DataTemplate CreateColorItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var colorBox = new BoxView
				{
					CornerRadius = new CornerRadius(3),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 20,
					HeightRequest = 20
				};
				colorBox.SetBinding(VisualElement.BackgroundColorProperty, "ColorValue");

				var colorNameLabel = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					LineBreakMode = LineBreakMode.MiddleTruncation,
					Style = FindStyle("labelEntryTitleStyle")
				};
				colorNameLabel.SetBinding(Label.TextProperty, "ColorName");

				var layout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness(10, 0, 10, 5)
				};
				layout.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
				layout.Children.Add(colorBox);
				layout.Children.Add(colorNameLabel);

				return new ViewCell
				{
					View = layout
				};
			});
		}

		private Style FindStyle(string key)
		{
			object value;
			// Page resources win over application ones; a value found here that is not a Style
			// returns null without checking the application.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
    }
}
