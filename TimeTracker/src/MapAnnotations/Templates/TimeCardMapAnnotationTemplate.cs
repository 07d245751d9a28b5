/*
 * Builds in code the three-line text of a clock event's map annotation: bold user name, then
 * action with time, then address. Each label binds to the BindingContext by property name, so it
 * expects an ExPin or an object with the same names. HeaderMargin is a bindable property whose
 * change callback copies each new value onto the header label; until then the header has a zero
 * margin.
 */
using Xamarin.Forms;

namespace TimeTracker.MapAnnotations.Templates
{
    /// <summary>
    /// The text of a clock event's map annotation, bound to its ExPin: who (HeaderMargin spaces the
    /// header), what was done when, and where.
    /// </summary>
    public class TimeCardMapAnnotationTemplate : ContentView
    {
        /// <summary>
        /// The callback casts the bindable back to this template and sets the header's margin; the
        /// default is an empty Thickness.
        /// </summary>
        public static readonly BindableProperty HeaderMarginProperty =
            BindableProperty.Create(nameof(HeaderMargin), typeof(Thickness), typeof(TimeCardMapAnnotationTemplate), default(Thickness),
                propertyChanged: (b, o, n) => ((TimeCardMapAnnotationTemplate)b).header.Margin = (Thickness)n);

        /// <summary>
        /// Created with the instance so the property callback can reach it before the constructor's
        /// layout code runs.
        /// </summary>
        private readonly Label header = new Label { FontAttributes = FontAttributes.Bold, FontSize = 14, TextColor = Color.Black };

        public Thickness HeaderMargin
        {
            get => (Thickness)GetValue(HeaderMarginProperty);
            set => SetValue(HeaderMarginProperty, value);
        }

        public TimeCardMapAnnotationTemplate()
        {
            header.SetBinding(Label.TextProperty, "UserName");
            var time = new Label { FontSize = 12, TextColor = Color.FromHex("#4A4A4A") };
            // Both values are joined with a space: "In" and "9:00" show as "In 9:00".
            time.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding("TimerAction"), new Binding("LocationTime") },
                StringFormat = "{0} {1}",
            });
            var place = new Label { FontSize = 12, TextColor = Color.FromHex("#4A4A4A") };
            place.SetBinding(Label.TextProperty, "AddressLabel");
            Content = new StackLayout { Spacing = 2, Children = { header, time, place } };
        }
    }
}
