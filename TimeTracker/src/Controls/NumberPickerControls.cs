/*
 * Pickers whose items are numbers formatted as text, with a two-way ExSelectedItem that holds the
 * chosen number. A value of 0 means nothing is chosen. Setting ExSelectedItem selects the matching
 * text, and picking an item parses that text back into the number.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A Picker of numbers whose chosen number is ExSelectedItem (two-way).</summary>
    public abstract class NumberPickerControl : Picker
    {
        /// <summary>
        /// A value of 0 clears the selection. Any other value is formatted like the items, so 3
        /// with format "00" gives "03".
        /// </summary>
        public static readonly BindableProperty ExSelectedItemProperty =
            BindableProperty.Create(nameof(ExSelectedItem), typeof(int), typeof(NumberPickerControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((NumberPickerControl)b).SelectedItem = (int)n == 0 ? null : ((int)n).ToString(((NumberPickerControl)b).Format));

        protected NumberPickerControl(int first, int count, string format)
        {
            Format = format;
            ItemsSource = Enumerable.Range(first, count).Select(i => i.ToString(format)).ToList();
            // Parsing "03" gives 3, and a cleared selection gives 0. The values round-trip only
            // because the items use the same Format.
            SelectedIndexChanged += (s, e) => ExSelectedItem = SelectedItem == null ? 0 : int.Parse((string)SelectedItem);
        }

        private string Format { get; }

        public int ExSelectedItem
        {
            get => (int)GetValue(ExSelectedItemProperty);
            set => SetValue(ExSelectedItemProperty, value);
        }
    }

    /// <summary>Months 01 to 12, as on a card's expiry date.</summary>
    public class MonthPickerControl : NumberPickerControl
    {
        public MonthPickerControl() : base(1, 12, "00")
        {
        }
    }

    /// <summary>This year and the next 15, as on a card's expiry date.</summary>
    public class YearPickerControl : NumberPickerControl
    {
        /// <summary>
        /// The range starts at the year current when the control is built. Format "0" writes the
        /// year as a plain number.
        /// </summary>
        public YearPickerControl() : base(DateTime.Today.Year, 16, "0")
        {
        }
    }
}
