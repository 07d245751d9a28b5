/*
 * Builds the header row for a grouped list on the schedule page: a light grey strip with a thin
 * darker rule along its top and the group's key in bold. Each header row gets fresh views from the
 * template.
 */
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class ScheduleView : ContentPage
    {
        /// <summary>
        /// Static, so every call gives a new template; its lambda runs once per header cell
        /// created.
        /// </summary>
        private static DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The -11 horizontal margin cancels the parent's 11 padding, so the rule spans the
                // full row width.
                var separator = new BoxView
                {
                    Margin = new Thickness(-11, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#C8C8C8")
                };

                var keyLabel = new Label
                {
                    TextColor = Color.FromHex("#444444"),
                    FontSize = 18,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };
                // The header's binding context must expose a Key property for text to appear.
                keyLabel.SetBinding(Label.TextProperty, "Key");

                var layout = new StackLayout
                {
                    Padding = new Thickness(11, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#E9E9E9"),
                    Children = { separator, keyLabel }
                };

                // The layout is wrapped in a ViewCell so the list can use it as a row.
                return new ViewCell { View = layout };
            });
        }
    }
}
