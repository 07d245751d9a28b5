using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A date picker the platform renderers style; while IsReadOnly the renderer opens no calendar.</summary>
    public class ExDatePicker : DatePicker
    {
        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(ExDatePicker), false);

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
    }
}
