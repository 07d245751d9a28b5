/*
 * Builds the list cell that serves as each expense group's header. LoadDataTemplate assembles a
 * two-column grid: a check box on the left, then the group key, a dash and the group's total cost
 * formatted as currency. The check box and its visibility are bound to properties and a command on
 * the element named ManageExpensesPage, and tapping the header calls the page's DeselectEntry.
 * FindResource resolves converters, checking the page's resources first and then the
 * application's.
 */
using Xamarin.Forms;
using TimeTracker.Controls;

namespace TimeTracker.Views
{
    public partial class ExpensesView : ContentPage
    {
        private sealed partial class GroupHeaderTemplateLoader
        {
            /// <summary>
            /// Owning page, used for name lookup, resources and the tap handler; it must be set
            /// before LoadDataTemplate runs.
            /// </summary>
            internal ExpensesView root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                Color GridColor = Theme.COLOR_GROUPED_LIST_HEADER_BACKGROUND;
                Color KeyLabelTextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR;
                Color MinusSignLabelTextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR;
                Color ValueLabelTextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR;

                // Bindings on the check box use this element as their explicit source, so they
                // read from the page's BindingContext rather than from the group bound to the
                // cell.
                object manageExpensesPage = root.FindByName<object>("ManageExpensesPage");

                Grid grid = new Grid();
                grid.BackgroundColor = GridColor;
                grid.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Thickness(16, 8) sets 16 on left and right and 8 on top and bottom; Windows
                // Phone gets 10 on every side.
                OnPlatform<Thickness> StackLayoutPadding = new OnPlatform<Thickness>();
                StackLayoutPadding.Android = new Thickness(16, 8);
                StackLayoutPadding.WinPhone = new Thickness(10);
                StackLayoutPadding.iOS = new Thickness(16, 8);
                grid.Padding = StackLayoutPadding;

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += root.DeselectEntry;
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                ColumnDefinition columnDefinition = new ColumnDefinition();
                // The Auto column fits the check box, and the star column gives the labels all
                // remaining width.
                columnDefinition.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
                grid.ColumnDefinitions.Add(columnDefinition);
                ColumnDefinition columnDefinition1 = new ColumnDefinition();
                columnDefinition1.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*");
                grid.ColumnDefinitions.Add(columnDefinition1);

                CheckBoxControl checkBoxControl = new CheckBoxControl();
                checkBoxControl.HorizontalOptions = LayoutOptions.Center;
                // TwoWay lets a tap on the box write IsGroupChecked back to the group item bound
                // to this cell.
                checkBoxControl.SetBinding(CheckBoxControl.IsCheckedProperty, new Binding("IsGroupChecked", BindingMode.TwoWay));
                // The box shows only when IsAllFilterSelected is false, as long as the inverting
                // converter is found; if FindResource returns null, the cast yields null and the
                // binding has no converter.
                checkBoxControl.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsAllFilterSelected", converter: (IValueConverter)FindResource("inverseBoolConverter"), source: manageExpensesPage));
                checkBoxControl.SetBinding(CheckBoxControl.ItemCheckedCommandProperty, new Binding("BindingContext.GroupedCheckboxTapCommand", source: manageExpensesPage));
                // UWP gets a 25-unit square box, while other platforms get 30.
                double checkBoxSize = Device.RuntimePlatform == Device.UWP ? 25d : 30d;
                checkBoxControl.HeightRequest = checkBoxSize;
                checkBoxControl.WidthRequest = checkBoxSize;
                checkBoxControl.VerticalOptions = LayoutOptions.Center;
                OnPlatform<Thickness> MarginForCheckBox = new OnPlatform<Thickness>();
                // The 6-unit right margin spaces the box from the labels; Windows Phone gets no
                // margin.
                MarginForCheckBox.Android = new Thickness(0, 0, 6, 0);
                MarginForCheckBox.WinPhone = new Thickness(0);
                MarginForCheckBox.iOS = new Thickness(0, 0, 6, 0);
                checkBoxControl.Margin = MarginForCheckBox;
                grid.Children.Add(checkBoxControl);

                StackLayout stackLayout = new StackLayout();
                // Places the labels in the star column, index 1, next to the check box.
                stackLayout.SetValue(Grid.ColumnProperty, 1);
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout.Orientation = StackOrientation.Horizontal;

                Label KeyLabel = new Label();
                KeyLabel.FontSize = 13;
                KeyLabel.HorizontalOptions = LayoutOptions.Start;
                KeyLabel.SetBinding(Label.TextProperty, new Binding("Key"));
                KeyLabel.TextColor = KeyLabelTextColor;
                KeyLabel.VerticalOptions = LayoutOptions.Center;
                stackLayout.Children.Add(KeyLabel);

                Label MinusSignLabel = new Label();
                MinusSignLabel.FontSize = 13;
                MinusSignLabel.HorizontalOptions = LayoutOptions.Start;
                MinusSignLabel.Text = "-";
                MinusSignLabel.TextColor = MinusSignLabelTextColor;
                MinusSignLabel.VerticalOptions = LayoutOptions.Center;
                stackLayout.Children.Add(MinusSignLabel);

                Label ValueLabel = new Label();
                ValueLabel.FontSize = 13;
                ValueLabel.HorizontalOptions = LayoutOptions.Start;
                // The total goes through the currency converter, giving a header such as key,
                // dash, total.
                ValueLabel.SetBinding(Label.TextProperty, new Binding("TotalCost", converter: (IValueConverter)FindResource("currencyConverter")));
                ValueLabel.TextColor = ValueLabelTextColor;
                ValueLabel.VerticalOptions = LayoutOptions.Center;
                stackLayout.Children.Add(ValueLabel);

                grid.Children.Add(stackLayout);

                ViewCell viewCell = new ViewCell();
                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Returns the first match, so a page-level key shadows one of the same name at
            /// application level; returns null when neither dictionary holds the key or when no
            /// application exists.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
