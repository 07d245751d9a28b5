/*
 * Builds, in code, the item templates for the month tab of the schedule page. Each template
 * creates new views per item and binds their colours, text, margin and corner radius to properties
 * of that item. The weekday row is the exception: its width binds to the page's own binding
 * context. FindConverter looks up the opacity converter in the page resources first, then in the
 * application resources.
 */
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
	public partial class ScheduleView : ContentPage
	{
		// A single shift tag shown inside a day of the month tab.
		DataTemplate CreateMonthShiftTemplate ()
		{
			// The factory runs once per item, so every shift tag gets its own border, label and
			// container.
			return new DataTemplate (() => {
				var border = new Xamarin.Forms.PancakeView.Border {
					Thickness = 1
				};
				border.SetBinding (Xamarin.Forms.PancakeView.Border.ColorProperty, "ScheduleBorderColor");

				var title = new Label {
					LineBreakMode = LineBreakMode.NoWrap,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Center,
					FontSize = 11
				};
				title.SetBinding (Label.TextColorProperty, "ScheduleTextColor");
				title.SetBinding (Label.TextProperty, "ShiftTitleForMonthTab");

				var shift = new PancakeView {
					HeightRequest = 20,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness (1),
					Border = border,
					Content = title
				};
				// The converter parameter "true" is passed along with IsTempItem; if neither
				// resource dictionary has the key, FindConverter returns null and the binding runs
				// without a converter.
				shift.SetBinding (VisualElement.OpacityProperty, new Binding ("IsTempItem", converter: FindConverter ("boolToIntConverter"), converterParameter: "true"));
				shift.SetBinding (View.MarginProperty, "DayItemMargin");
				shift.SetBinding (PancakeView.CornerRadiusProperty, "CornerRadius");
				shift.SetBinding (VisualElement.BackgroundColorProperty, "ScheduleColor");

				return shift;
			});
		}

		// An empty cell that fills the space it is given.
		DataTemplate CreateEmptyCellTemplate ()
		{
			return new DataTemplate (() => new Grid {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			});
		}

		// A row of weekday columns whose width follows the page's WeekDayWidth.
		DataTemplate CreateWeekDaysTemplate ()
		{
			return new DataTemplate (() => {
				var days = new StackLayout {
					Margin = new Thickness (0.5, 0),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 1,
					Orientation = StackOrientation.Horizontal
				};
				// "." binds the week item itself, so each week must be an enumerable of days, and
				// each day gets an empty cell.
				days.SetBinding (BindableLayout.ItemsSourceProperty, ".");
				// The source is the page, so the width follows the page's binding context rather
				// than the week item.
				days.SetBinding (VisualElement.WidthRequestProperty, new Binding ("BindingContext.WeekDayWidth", source: this));
				BindableLayout.SetItemTemplate (days, CreateEmptyCellTemplate ());

				return days;
			});
		}

		IValueConverter FindConverter (string key)
		{
			object value;
			// A value found under the key that is not an IValueConverter returns null here instead
			// of falling through to the application resources.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value as IValueConverter;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value as IValueConverter;
			return null;
		}
	}
}
