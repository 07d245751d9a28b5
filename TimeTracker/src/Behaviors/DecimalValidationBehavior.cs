/*
 * Reverts any edit that leaves the Entry's text not a decimal, or longer than MaxRange, by writing
 * the old text back.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace TimeTracker.Behaviors
{
    /// <summary>Keeps an Entry to a decimal number of at most MaxRange characters: other input is undone.</summary>
    public class DecimalValidationBehavior : Behavior<Entry>
    {
        public int MaxRange { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = e.NewTextValue;
            if (string.IsNullOrEmpty(text))
                return;
            var tooLong = MaxRange > 0 && text.Length > MaxRange;
            // A MaxRange of 0 or less means no limit. The pattern allows "12,5", "3." and ".5" but
            // rejects "1.2.3" and "-1". The old text written back passes the test, so the event
            // this write raises stops there.
            if (tooLong || !Regex.IsMatch(text, @"^\d*([.,]\d*)?$"))
                ((Entry)sender).Text = e.OldTextValue;
        }
    }
}
