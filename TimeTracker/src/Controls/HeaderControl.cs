/*
 * Draws a custom top bar as one horizontal row of buttons and labels, each bound back to this
 * control's own bindable properties. Every icon's visibility follows a bool property through
 * IconButton. The back arrow and the menu button share one flag, so only one of them shows at a
 * time. Back pops the page's navigation; the menu button toggles the flyout when the app's main
 * page is a FlyoutPage; search, add and the create button run the commands a page binds.
 */
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>
    /// The bar the pages draw instead of the navigation bar: a back arrow (IsHomeAsBackEnabled)
    /// or the menu button, the title (Text), and the icons the page asks for. The timers icon
    /// carries TimersBadgeCount while HasActiveTimers; search and add run SearchCommand and
    /// AddCommand.
    /// </summary>
    public class HeaderControl : ContentView
    {
        /// <summary>
        /// Create&lt;T&gt; takes the property type from the default value, so the properties with
        /// null defaults name their type explicitly, as Create&lt;string&gt; and
        /// Create&lt;ICommand&gt; do.
        /// </summary>
        public static readonly BindableProperty TextProperty = Create<string>(nameof(Text), null);
        /// <summary>
        /// True by default: the back arrow shows and the menu button hides unless a page turns this
        /// off.
        /// </summary>
        public static readonly BindableProperty IsHomeAsBackEnabledProperty = Create(nameof(IsHomeAsBackEnabled), true);
        public static readonly BindableProperty ShowAllTimersIconProperty = Create(nameof(ShowAllTimersIcon), true);
        public static readonly BindableProperty ShowLocationIconProperty = Create(nameof(ShowLocationIcon), true);
        public static readonly BindableProperty ShowScheduleIconProperty = Create(nameof(ShowScheduleIcon), false);
        public static readonly BindableProperty ShowCreateButtonProperty = Create(nameof(ShowCreateButton), false);
        public static readonly BindableProperty ShowSearchIconProperty = Create(nameof(ShowSearchIcon), false);
        public static readonly BindableProperty ShowAddIconProperty = Create(nameof(ShowAddIcon), false);
        public static readonly BindableProperty HasActiveTimersProperty = Create(nameof(HasActiveTimers), false);
        /// <summary>
        /// An int, so the badge shows "0" if HasActiveTimers is true while the count is still 0.
        /// </summary>
        public static readonly BindableProperty TimersBadgeCountProperty = Create(nameof(TimersBadgeCount), 0);
        public static readonly BindableProperty SearchCommandProperty = Create<ICommand>(nameof(SearchCommand), null);
        public static readonly BindableProperty AddCommandProperty = Create<ICommand>(nameof(AddCommand), null);

        public HeaderControl()
        {
            var back = IconButton("<", nameof(IsHomeAsBackEnabled));
            // Pops from the navigation of the page that holds the header; inside the main menu,
            // that is the detail NavigationPage.
            back.Clicked += async (s, e) => await Navigation.PopAsync();
            // Uses the same flag as back, inverted: setting IsHomeAsBackEnabled to false shows the
            // menu button and hides the arrow.
            var menu = IconButton("\u2261", nameof(IsHomeAsBackEnabled), invert: true);
            menu.Clicked += (s, e) =>
            {
                // ShowMasterAsync sets a FlyoutPage as MainPage; while MainPage is any other kind
                // of page, the tap does nothing.
                if (Application.Current?.MainPage is FlyoutPage flyout)
                    flyout.IsPresented = !flyout.IsPresented;
            };

            // FillAndExpand lets the title take the spare width, pushing the icons after it to the
            // right; a long title ends in an ellipsis.
            var title = new Label { TextColor = Color.White, FontSize = 18, VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.FillAndExpand };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            var search = IconButton("\u2315", nameof(ShowSearchIcon));
            search.SetBinding(Button.CommandProperty, new Binding(nameof(SearchCommand), source: this));
            var add = IconButton("+", nameof(ShowAddIcon));
            add.SetBinding(Button.CommandProperty, new Binding(nameof(AddCommand), source: this));
            // A text button that runs the same AddCommand as the "+" icon; each has its own
            // visibility flag.
            var create = IconButton(Res.Res.Common_Add, nameof(ShowCreateButton));
            create.SetBinding(Button.CommandProperty, new Binding(nameof(AddCommand), source: this));
            var location = IconButton("\u25C9", nameof(ShowLocationIcon));
            var schedule = IconButton("\u25A6", nameof(ShowScheduleIcon));
            var timers = IconButton("\u25F7", nameof(ShowAllTimersIcon));
            // A plain label placed after the timers icon, shown only while HasActiveTimers is
            // true.
            var badge = new Label { TextColor = Color.White, BackgroundColor = Theme.COLOR_BUTTON_RED, FontSize = 10, VerticalOptions = LayoutOptions.Start };
            badge.SetBinding(Label.TextProperty, new Binding(nameof(TimersBadgeCount), source: this));
            badge.SetBinding(IsVisibleProperty, new Binding(nameof(HasActiveTimers), source: this));

            // Children are laid out left to right in this order. Hidden children take no space, so
            // back and menu fall in the same first slot.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Theme.COLOR_PAGE_HEADER,
                Padding = new Thickness(8, 0),
                HeightRequest = 50,
                Children = { back, menu, title, search, add, create, location, schedule, timers, badge }
            };
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsHomeAsBackEnabled { get => (bool)GetValue(IsHomeAsBackEnabledProperty); set => SetValue(IsHomeAsBackEnabledProperty, value); }
        public bool ShowAllTimersIcon { get => (bool)GetValue(ShowAllTimersIconProperty); set => SetValue(ShowAllTimersIconProperty, value); }
        public bool ShowLocationIcon { get => (bool)GetValue(ShowLocationIconProperty); set => SetValue(ShowLocationIconProperty, value); }
        public bool ShowScheduleIcon { get => (bool)GetValue(ShowScheduleIconProperty); set => SetValue(ShowScheduleIconProperty, value); }
        public bool ShowCreateButton { get => (bool)GetValue(ShowCreateButtonProperty); set => SetValue(ShowCreateButtonProperty, value); }
        public bool ShowSearchIcon { get => (bool)GetValue(ShowSearchIconProperty); set => SetValue(ShowSearchIconProperty, value); }
        public bool ShowAddIcon { get => (bool)GetValue(ShowAddIconProperty); set => SetValue(ShowAddIconProperty, value); }
        public bool HasActiveTimers { get => (bool)GetValue(HasActiveTimersProperty); set => SetValue(HasActiveTimersProperty, value); }
        public int TimersBadgeCount { get => (int)GetValue(TimersBadgeCountProperty); set => SetValue(TimersBadgeCountProperty, value); }
        public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
        public ICommand AddCommand { get => (ICommand)GetValue(AddCommandProperty); set => SetValue(AddCommandProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue) =>
            BindableProperty.Create(name, typeof(T), typeof(HeaderControl), defaultValue);

        private Button IconButton(string text, string visibleWhen, bool invert = false)
        {
            // A fixed width of 44 keeps every icon button the same size in the row.
            var button = new Button { Text = text, TextColor = Color.White, BackgroundColor = Color.Transparent, Padding = 0, WidthRequest = 44 };
            // Binds IsVisible to the named bool property of this control; with invert set, the
            // converter flips it.
            button.SetBinding(IsVisibleProperty, new Binding(visibleWhen, source: this, converter: invert ? new InverseConverter() : null));
            return button;
        }

        private class InverseConverter : IValueConverter
        {
            /// <summary>
            /// Casts straight to bool, so it only suits bool properties such as
            /// IsHomeAsBackEnabled.
            /// </summary>
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
        }
    }
}
