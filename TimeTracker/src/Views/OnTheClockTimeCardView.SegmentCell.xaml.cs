/*
 * Builds, in code, the list cell that shows one time-card segment: a ViewCell wrapping a grid with
 * three auto-height rows and two columns. The left column holds the bound client and activity
 * names, and the right column holds the total time and duration texts. A dotted image runs under
 * both columns. The duration label's visibility goes through a converter that LoadDataTemplate
 * gets from FindResource, which searches the parentValues elements before the application's
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace TimeTracker.Views
{
    public partial class OnTheClockTimeCardView : ContentPage
    {
        private sealed partial class TimeCardCellTemplate
        {
            /// <summary>
            /// Returns a new ViewCell on each call, so every row gets its own grid and labels. The
            /// bindings resolve against whatever BindingContext the list gives that cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var textColor = Color.FromRgb(65, 65, 66);

                var grid = new Grid
                {
                    BackgroundColor = Color.FromRgb(230, 231, 232),
                    RowSpacing = 0d
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // ColumnDefinition's default width is Star, so the two columns split the width
                // equally.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                // The 35-unit left margin indents the client and activity labels by the same
                // amount, so they line up in column 0.
                var clientLabel = new Label
                {
                    Margin = new Thickness(35d, 0d, 0d, 0d),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    TextColor = textColor,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(clientLabel, 0);
                Grid.SetColumn(clientLabel, 0);
                clientLabel.SetBinding(Label.TextProperty, new Binding("ClientName"));
                grid.Children.Add(clientLabel);

                var activityLabel = new Label
                {
                    Margin = new Thickness(35d, 0d, 0d, 0d),
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    TextColor = textColor,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(activityLabel, 1);
                Grid.SetColumn(activityLabel, 0);
                activityLabel.SetBinding(Label.TextProperty, new Binding("ActivityName"));
                grid.Children.Add(activityLabel);

                var durationLabel = new Label
                {
                    Margin = new Thickness(0d, 0d, 8d, 0d),
                    FontSize = 12d,
                    HorizontalOptions = LayoutOptions.End,
                    TextColor = textColor,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(durationLabel, 1);
                Grid.SetColumn(durationLabel, 1);
                // The label shows only when IsDurationEntry is false. For example, IsDurationEntry
                // true becomes false after the inverse converter, which hides DurationLabel.
                durationLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsDurationEntry", converter: (IValueConverter)FindResource("inverseBoolConverter")));
                durationLabel.SetBinding(Label.TextProperty, new Binding("DurationLabel"));
                grid.Children.Add(durationLabel);

                // On UWP the image loads from a relative file path; on other platforms it loads
                // from a bare resource name.
                var dottedLine = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Source = Device.RuntimePlatform == Device.UWP ? "Images/dotted_line.png" : "dotted_line",
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(dottedLine, 2);
                // Spanning both columns in row 2, with VerticalOptions End, draws the dotted line
                // across the full width at the bottom of the cell.
                Grid.SetColumnSpan(dottedLine, 2);
                grid.Children.Add(dottedLine);

                var totalTimeLabel = new Label
                {
                    Margin = new Thickness(0d, 0d, 8d, 0d),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14d,
                    HorizontalOptions = LayoutOptions.End,
                    TextColor = textColor,
                    VerticalOptions = LayoutOptions.Center
                };
                // The total time sits in row 0, column 1, level with the client name, in a bolder
                // and larger font than the other labels.
                Grid.SetRow(totalTimeLabel, 0);
                Grid.SetColumn(totalTimeLabel, 1);
                totalTimeLabel.SetBinding(Label.TextProperty, new Binding("TotalTime"));
                grid.Children.Add(totalTimeLabel);

                var cell = new ViewCell
                {
                    View = grid
                };
                return cell;
            }

            /// <summary>
            /// Returns the first match for key, checking parentValues elements in the order they
            /// are listed, then Application.Current.Resources. Items that are not VisualElement, or
            /// that have null Resources, are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                // The null-conditional check lets the search end quietly when there is no current
                // application or it has no resources.
                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // If no dictionary has the key, the result is null, and the caller's cast then
                // yields a null converter.
                return null;
            }
        }
    }
}
