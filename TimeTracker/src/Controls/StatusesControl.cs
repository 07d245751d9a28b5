/*
 * Turns the StackLayout into a bound list. Setting ItemsSource hands the sequence to
 * BindableLayout, which creates one small gray label per item from the template set in the
 * constructor.
 */
using System.Collections;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A row (or column) with one label per item of ItemsSource, e.g. an entry's integration statuses.</summary>
    public class StatusesControl : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(StatusesControl), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(b, (IEnumerable)n));

        public StatusesControl()
        {
            BindableLayout.SetItemTemplate(this, new DataTemplate(() =>
            {
                var label = new Label { FontSize = 11, TextColor = Theme.COLOR_TEXT_GRAY };
                // The "." path binds to the item itself, so each label shows that item's string
                // form.
                label.SetBinding(Label.TextProperty, ".");
                return label;
            }));
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
    }
}
