/*
 * Adds one bool bindable property, false by default, so each cell keeps the usual highlight unless
 * a page sets it, possibly bound per row.
 */
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A ViewCell; with DisableSelection the platform shows no selection highlight.</summary>
    public class ExViewCell : ViewCell
    {
        public static readonly BindableProperty DisableSelectionProperty =
            BindableProperty.Create(nameof(DisableSelection), typeof(bool), typeof(ExViewCell), false);

        public bool DisableSelection
        {
            get => (bool)GetValue(DisableSelectionProperty);
            set => SetValue(DisableSelectionProperty, value);
        }
    }
}
