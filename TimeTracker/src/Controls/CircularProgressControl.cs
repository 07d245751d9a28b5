/*
 * Shows a percentage in a round framed label, whose border turns green once progress reaches 100.
 */
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A round badge showing Progress (0 to 100) as a percentage, as the invoice rows show what is paid.</summary>
    public class CircularProgressControl : ContentView
    {
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(nameof(Progress), typeof(double), typeof(CircularProgressControl), 0d,
                propertyChanged: (b, o, n) => ((CircularProgressControl)b).Show((double)n));

        private readonly Label _label = new Label { FontSize = 10, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        /// <summary>
        /// A corner radius of 20 rounds the frame; it draws a full circle at about 40 units across.
        /// </summary>
        private readonly Frame _circle = new Frame { CornerRadius = 20, Padding = 0, HasShadow = false };

        public CircularProgressControl()
        {
            _circle.Content = _label;
            Content = _circle;
            // The property callback does not run for the default of 0, so the label is filled
            // here.
            Show(0);
        }

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        private void Show(double progress)
        {
            // The "0" format rounds to a whole number, so 42.6 shows as "43%".
            _label.Text = progress.ToString("0") + "%";
            _circle.BorderColor = progress >= 100 ? Theme.COLOR_GREEN : Theme.COLOR_TEXT_GRAY;
        }
    }
}
