/*
 * Builds a data template whose items render as a small "View Map" button, colored by each item's
 * StatusColor and wired through Caliburn.Micro to OpenMapAsync.
 */
using System;
using Caliburn.Micro.Xamarin.Forms;
using Xamarin.Forms;

namespace TimeTracker.Views
{
	public partial class OnTheClockTimeCardView : ContentPage
	{
	public OnTheClockTimeCardView ()
	{
		InitializeComponent ();
	}

	private static DataTemplate CreateViewMapButtonTemplate ()
	{
		// Each use of the template calls CreateViewMapButton for a fresh button.
		return new DataTemplate (CreateViewMapButton);
	}

	private static object CreateViewMapButton ()
	{
		var button = new Button
		{
			Padding = new Thickness (3d, 2d),
			CornerRadius = 0,
			FontAttributes = FontAttributes.Bold,
			FontSize = 12d,
			Text = "View Map",
			TextColor = Color.White,
			WidthRequest = 80d
		};
		// On Clicked, Caliburn.Micro invokes OpenMapAsync, passing the clicked button as $source.
		button.SetValue (Message.AttachProperty, "[Event Clicked] = [Action OpenMapAsync($source)]");
		button.SetBinding (VisualElement.BackgroundColorProperty, "StatusColor");
		// The "." path sets the parameter to the item itself.
		button.SetBinding (Button.CommandParameterProperty, ".");
		return button;
	}
}
}
