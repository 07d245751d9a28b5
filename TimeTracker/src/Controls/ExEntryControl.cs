/*
 * Builds a labelled text field from three stacked views: a header label, an ExEntry and a thin
 * underline. Each inner view binds to a bindable property of this control, so a page sets or binds
 * the control's properties and the inner views follow. Text flows both ways between the entry, the
 * control and the page's binding. HasAttention only changes the underline's colour, through a
 * private converter.
 */
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>An entry with a header above it; HasAttention marks it red until the value is right.</summary>
    public class ExEntryControl : ContentView
    {
        /// <summary>
        /// Two-way by default, so the view model receives typed text without the page writing
        /// Mode=TwoWay.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ExEntryControl), null, BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(ExEntryControl), null);
        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(ExEntryControl), false);
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(ExEntryControl), Keyboard.Default);
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(string), typeof(ExEntryControl), null);
        public static readonly BindableProperty HeaderFormattedTextProperty =
            BindableProperty.Create(nameof(HeaderFormattedText), typeof(FormattedString), typeof(ExEntryControl), null);
        public static readonly BindableProperty HasAttentionProperty =
            BindableProperty.Create(nameof(HasAttention), typeof(bool), typeof(ExEntryControl), false);

        public ExEntryControl()
        {
            var header = new Label { FontSize = 14, TextColor = Theme.COLOR_TEXT_GRAY_DARK };
            header.SetBinding(Label.TextProperty, new Binding(nameof(Header), source: this));
            // Both header properties are bound, so a page may give plain Header text or a
            // FormattedString with mixed styles.
            header.SetBinding(Label.FormattedTextProperty, new Binding(nameof(HeaderFormattedText), source: this));

            var entry = new ExEntry { BackgroundColor = Color.White };
            // This inner binding is two-way too: typing updates the entry, then this control's
            // Text, then the page's binding, and a change from the view model travels back the
            // same way.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            entry.SetBinding(Entry.IsPasswordProperty, new Binding(nameof(IsPassword), source: this));
            // Defaults to Keyboard.Default, the same as Entry's own default.
            entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), source: this));

            // A HeightRequest of 1 makes it a thin line, and its colour is the only thing
            // HasAttention changes.
            var underline = new BoxView { HeightRequest = 1 };
            underline.SetBinding(BoxView.ColorProperty, new Binding(nameof(HasAttention), source: this,
                converter: new AttentionColorConverter()));

            Content = new StackLayout { Spacing = 2, Children = { header, entry, underline } };
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public string Header { get => (string)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public FormattedString HeaderFormattedText { get => (FormattedString)GetValue(HeaderFormattedTextProperty); set => SetValue(HeaderFormattedTextProperty, value); }
        public bool HasAttention { get => (bool)GetValue(HasAttentionProperty); set => SetValue(HasAttentionProperty, value); }

        private class AttentionColorConverter : IValueConverter
        {
            /// <summary>
            /// The "is true" pattern gives red only for a boxed true; false, null or any other
            /// value gives the base gray.
            /// </summary>
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => value is true ? Theme.COLOR_ERROR_TEXT_RED : Theme.COLOR_GRAY_BASE;

            /// <summary>
            /// BoxView.Color binds one-way by default, so this method is not reached.
            /// </summary>
            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => throw new System.NotSupportedException();
        }
    }
}
