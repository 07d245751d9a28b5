/*
 * Builds the On the Clock list's cells in code. HeaderViewCell is the group header and
 * ClockedInCell is one row; both are grids of labels bound by property name to their binding
 * context. Bound binds a label's Text and hands the label back, so each label can be built, bound
 * and placed in one expression. The OnTheClockTimeCardView part supplies the view shown when a
 * time card row is swiped open.
 */
using Xamarin.Forms;

namespace TimeTracker.Views
{
    public partial class OnTheClockTimeCardView
    {
        /// <summary>A time card row swiped open shows its View Map button.</summary>
        private object CreateTimeCardContextView() => CreateViewMapButton();

        private sealed partial class TimeCardCellTemplate
        {
            internal object[] parentValues;
        }
    }
}

namespace TimeTracker
{
    /// <summary>The On the Clock list's group header: the employee, the time worked today and the clock state.</summary>
    public class HeaderViewCell : ContentView
    {
        public HeaderViewCell()
        {
            // Three columns: a star column takes the name and duration, an auto column fits the
            // total, and a fixed 7-unit column holds the status colour strip.
            var grid = new Grid { Padding = new Thickness(10, 6), ColumnSpacing = 6 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 7 });
            // Grid.Children.Add(view, column, row): the name goes in column 0, row 0, and the
            // duration label under it in column 0, row 1.
            grid.Children.Add(Bound(new Label { FontAttributes = FontAttributes.Bold, FontSize = 14, TextColor = Color.Black }, "Name"), 0, 0);
            grid.Children.Add(Bound(new Label { FontSize = 14, TextColor = Color.FromHex("#4A4A4A") }, "DurationLabel"), 0, 1);
            // The total's text and its colour have separate bindings, so the bound object decides
            // both.
            var total = Bound(new Label { FontAttributes = FontAttributes.Bold, FontSize = 14, HorizontalOptions = LayoutOptions.End }, "TotalTime");
            total.SetBinding(Label.TextColorProperty, "TotalTimeTextColor");
            grid.Children.Add(total, 1, 0);
            var status = new BoxView();
            status.SetBinding(BoxView.ColorProperty, "StatusColor");
            // Add(view, left, right, top, bottom) spans column 2 and rows 0 to 1, so the strip
            // runs the full height of both text rows.
            grid.Children.Add(status, 2, 3, 0, 2);
            // The header's own background is bound as well, so each group can be coloured by its
            // data.
            this.SetBinding(BackgroundColorProperty, "BackgroundColor");
            Content = grid;
        }

        /// <summary>
        /// Shared with ClockedInCell; the path is only a property name, so a misspelt path shows
        /// empty text rather than failing.
        /// </summary>
        internal static Label Bound(Label label, string path)
        {
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }

    /// <summary>A row of the On the Clock list: one segment of the employee's time card.</summary>
    public class ClockedInCell : ContentView
    {
        public ClockedInCell()
        {
            // The 35-unit left padding indents the rows under their group header, and the fixed
            // grey sets them apart from it.
            var grid = new Grid { Padding = new Thickness(35, 2, 8, 2), BackgroundColor = Color.FromRgb(230, 231, 232) };
            grid.Children.Add(HeaderViewCell.Bound(new Label { FontAttributes = FontAttributes.Bold, FontSize = 12 }, "ClientName"), 0, 0);
            grid.Children.Add(HeaderViewCell.Bound(new Label { FontSize = 12 }, "ActivityName"), 0, 1);
            // Column 1 holds the total in row 0 and the duration label below it in row 1,
            // right-aligned opposite the client and activity.
            grid.Children.Add(HeaderViewCell.Bound(new Label { FontAttributes = FontAttributes.Bold, FontSize = 14, HorizontalOptions = LayoutOptions.End }, "TotalTime"), 1, 0);
            grid.Children.Add(HeaderViewCell.Bound(new Label { FontSize = 12, HorizontalOptions = LayoutOptions.End }, "DurationLabel"), 1, 1);
            Content = grid;
        }
    }
}
