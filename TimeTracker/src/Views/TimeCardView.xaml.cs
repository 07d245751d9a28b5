/*
 * Builds the time card page's list rows in code rather than from a data template in markup. The
 * constructor creates one row loader, and the list calls it each time it needs a new cell, so
 * every row gets its own grid. Inside the loader, the labels, separator and buttons are bound to
 * properties of the row's item. Fonts and converters are looked up by key, first in the list's and
 * page's own resources and then in the application's. Taps are routed through Caliburn.Micro
 * message attachments.
 */
using System.Collections.Generic;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.Controls;
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class TimeCardView : KeyboardOverlapPage
    {
        public TimeCardView()
        {
            InitializeComponent();
            // The order of parentValues is the lookup order in FindResource: a key defined on
            // itemsList wins over the same key on the page. The loader is shared, and the lambda
            // below runs LoadDataTemplate again for each cell it creates.
            var loader = new TimeCardRowLoader { parentValues = new object[] { itemsList, this } };
            // The loader builds the row's view; the list takes cells.
            itemsList.ItemTemplate = new DataTemplate(() => new ViewCell { View = (View)loader.LoadDataTemplate() });
        }

        private sealed partial class TimeCardRowLoader
        {
            /// <summary>
            /// Holds the elements whose Resources are searched. If it is null, FindResource falls
            /// through to the application resources.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a new two-row, two-column grid on each call. Nothing is cached between rows,
            /// so the resource lookups also run once per row.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The 18-unit horizontal padding is cancelled by the separator's -18 side margins,
                // so the dotted line reaches the cell edges while the text stays inset.
                var grid = new Grid
                {
                    Padding = new Thickness(18, 0),
                    RowSpacing = 0,
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A ColumnDefinition with no width defaults to one star, so the two columns split
                // the row width equally.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                var nameLabel = new Label
                {
                    FontFamily = (string)FindResource("OpenSansSemiBold"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    TextColor = new Color(0.2549019753932953, 0.2549019753932953, 0.25882354378700256, 1d),
                    VerticalOptions = LayoutOptions.Center,
                };
                // There is no explicit source, so the binding resolves against the cell's
                // BindingContext, which is the list item the row shows.
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var subNameLabel = new Label
                {
                    FontFamily = (string)FindResource("OpenSansRegular"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    TextColor = new Color(0.2549019753932953, 0.2549019753932953, 0.25882354378700256, 1d),
                    VerticalOptions = LayoutOptions.Center,
                };
                subNameLabel.SetBinding(Label.TextProperty, new Binding("SubName"));
                Grid.SetRow(subNameLabel, 1);
                Grid.SetColumn(subNameLabel, 0);
                grid.Children.Add(subNameLabel);

                var startSpan = new Span();
                startSpan.SetBinding(Span.TextProperty, new Binding("StartForDisplay", BindingMode.OneWay));
                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty, new Binding("EndForDisplay", BindingMode.OneWay));

                // The three spans render the bound start and end as "start - end". Only the middle
                // span is fixed text.
                var timeRangeLabel = new Label
                {
                    FontFamily = (string)FindResource("OpenSansSemiBold"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.End,
                    TextColor = new Color(0.2549019753932953, 0.2549019753932953, 0.25882354378700256, 1d),
                    VerticalOptions = LayoutOptions.Center,
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            startSpan,
                            new Span { Text = " - " },
                            endSpan,
                        },
                    },
                };
                // Visibility comes from IsDurationEntry after it passes through the converter
                // stored under inverseBoolConverter.
                timeRangeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDurationEntry", converter: (IValueConverter)FindResource("inverseBoolConverter")));
                Grid.SetRow(timeRangeLabel, 1);
                Grid.SetColumn(timeRangeLabel, 1);
                grid.Children.Add(timeRangeLabel);

                // UWP loads the image from the Images folder path, and the other platforms load it
                // by bare resource name.
                var separator = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(-18, 2, -18, 0),
                    Source = ImageSource.FromFile(Device.RuntimePlatform == Device.UWP ? "Images/dotted_line.png" : "dotted_line"),
                    VerticalOptions = LayoutOptions.End,
                };
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("HideDeliver", converter: (IValueConverter)FindResource("inverseBoolConverter")));
                // The separator spans both columns of the second row, and VerticalOptions.End pins
                // it to the bottom of that row.
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                // This button is transparent, spans every cell and is added after the labels, so
                // it sits above them and takes taps anywhere on the row. Caliburn.Micro calls
                // OpenDetailsPage, passing the button as $source.
                var detailsButton = new Button
                {
                    BackgroundColor = Color.Transparent,
                };
                detailsButton.SetValue(Message.AttachProperty, "OpenDetailsPage($source)");
                Grid.SetRow(detailsButton, 0);
                Grid.SetRowSpan(detailsButton, 2);
                Grid.SetColumn(detailsButton, 0);
                Grid.SetColumnSpan(detailsButton, 2);
                grid.Children.Add(detailsButton);

                var totalLabel = new Label
                {
                    FontFamily = (string)FindResource("BoldFont"),
                    FontSize = 16,
                    TextColor = new Color(0.2549019753932953, 0.2549019753932953, 0.25882354378700256, 1d),
                };
                totalLabel.SetBinding(Label.TextProperty, new Binding("TotalForDisplay"));

                // Only iOS, Android and UWP get an icon path. On any other platform
                // descriptionIcon stays null and the button has no image source.
                string descriptionIcon = null;
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                    case Device.Android:
                        descriptionIcon = "ic_description.png";
                        break;
                    case Device.UWP:
                        descriptionIcon = "Images/ic_description.png";
                        break;
                }

                var descriptionButton = new ImageButton
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 28,
                    Source = descriptionIcon == null ? null : ImageSource.FromFile(descriptionIcon),
                    WidthRequest = 24,
                };
                // This uses the long Caliburn.Micro syntax, which names the Clicked event
                // explicitly, because the short form on the details button relies on the control's
                // default event.
                descriptionButton.SetValue(Message.AttachProperty, "[Event Clicked] = [Action OnEditorClickAsync($source)]");
                descriptionButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (IValueConverter)FindResource("stringNullOrEmptyBoolConverter")));

                var totalLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(10, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        totalLabel,
                        descriptionButton,
                    },
                };
                Grid.SetRow(totalLayout, 0);
                Grid.SetColumn(totalLayout, 1);
                // The total layout is added after detailsButton, so the description button stays
                // above the full-row button and receives its own taps.
                grid.Children.Add(totalLayout);

                return grid;
            }

            /// <summary>
            /// Checks only each listed element's own Resources dictionary, not its parents'. It
            /// then checks the application's dictionary and returns the first match.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object value in parentValues)
                    {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object resource))
                            return resource;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appResource))
                    return appResource;

                // A missing key throws while a row is being built, so every resource key used
                // above must be defined on itemsList, on the page or on the application.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
