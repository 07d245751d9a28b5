using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>An Entry the platform renderers style; IsNumeric asks for plain text input over a numeric keyboard.</summary>
    public class ExEntry : Entry
    {
        public static readonly BindableProperty IsNumericProperty =
            BindableProperty.Create(nameof(IsNumeric), typeof(bool), typeof(ExEntry), false);

        public bool IsNumeric
        {
            get => (bool)GetValue(IsNumericProperty);
            set => SetValue(IsNumericProperty, value);
        }
    }

    public class ExEditor : Editor
    {
    }
}
