/*
 * Builds in code the view cell used as a day's group header in the grouped time-entry list: a
 * three-column grid holding a checkbox, the group key and its total time. Most bindings resolve
 * against the group's own binding context. The checkbox's visibility and command instead bind to
 * the element named "ManageTimeEntriesPage", found by searching the name scopes of parentValues.
 * Styles and the converter come from parentValues' resource dictionaries first, then from the
 * application's resources. Sizes that differ per platform are chosen through PlatformValue.
 */
using System.Linq;

using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.Controls;
using TimeTracker.Helpers;
using TimeTracker.Models;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TimeTracker.Views
{
    public partial class TimeEntriesView : ContentPage
    {
        private sealed partial class DayHeaderLoader
        {
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // Each generated cell gets its own new name scope.
                NameScope.SetNameScope(cell, new NameScope());
                // Columns are Auto, Star and Auto, so the checkbox and the total keep their
                // natural width and the name label takes the rest.
                var grid = new Grid()
                {
                    Padding = PlatformValue(new Thickness(16, 8), new Thickness(10), new Thickness(16, 8)),
                    BackgroundColor = Theme.COLOR_GROUPED_LIST_HEADER_BACKGROUND,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    ColumnDefinitions = { new ColumnDefinition() { Width = GridLength.Auto }, new ColumnDefinition() { Width = GridLength.Star }, new ColumnDefinition() { Width = GridLength.Auto } }
                };
                var stack = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                stack.SetValue(Grid.ColumnProperty, 0);
                // The whole checkbox column is hidden for groups whose HasUnlockedTimeEntries is
                // false.
                stack.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasUnlockedTimeEntries"));
                var checkBox = new CheckBoxControl()
                {
                    Margin = new Thickness(0, 0, 6, 0),
                    HeightRequest = PlatformValue(30d, 25d, 30d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = PlatformValue(30d, 25d, 30d)
                };
                // TwoWay, so tapping the box writes IsGroupChecked back to the group.
                checkBox.SetBinding(CheckBoxControl.IsCheckedProperty, new Binding("IsGroupChecked", BindingMode.TwoWay));
                var page = FindReference("ManageTimeEntriesPage");
                // With the inverse converter, the checkbox shows only while the page's
                // IsAllFilterSelected is false.
                checkBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsAllFilterSelected", converter: (IValueConverter)FindResource("inverseBoolConverter"), source: page));
                checkBox.SetBinding(CheckBoxControl.ItemCheckedCommandProperty, new Binding("BindingContext.GroupedCheckboxTapCommand", source: page));
                stack.Children.Add(checkBox);
                grid.Children.Add(stack);
                var nameLabel = new Label()
                {
                    Style = (Style)FindResource("entriesListHeaderStyle"),
                    VerticalOptions = LayoutOptions.Center
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Key"));
                nameLabel.SetValue(Grid.ColumnProperty, 1);
                nameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                grid.Children.Add(nameLabel);
                var totalLabel = new Label()
                {
                    Style = (Style)FindResource("entriesListHeaderStyle"),
                    VerticalOptions = LayoutOptions.Center
                };
                totalLabel.SetBinding(Label.TextProperty, new Binding("TotalTime"));
                totalLabel.SetValue(Grid.ColumnProperty, 2);
                totalLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                grid.Children.Add(totalLabel);
                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Arguments come in Android, UWP, iOS order. For example, PlatformValue(30d, 25d, 30d)
            /// returns 25 on UWP. Any other platform gets default(T), which is zero height or zero
            /// padding for the values used here.
            /// </summary>
            private static T PlatformValue<T>(T android, T uwp, T ios)
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return android;
                    case Device.UWP:
                        return uwp;
                    case Device.iOS:
                        return ios;
                    default:
                        return default(T);
                }
            }

            /// <summary>
            /// Checks the name scope of each bindable object in parentValues, in their enumeration
            /// order, and returns the first match. It returns null when no scope holds the name.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues.OfType<BindableObject>())
                {
                    var found = NameScope.GetNameScope(parent)?.FindByName(name);
                    if (found != null)
                        return found;
                }
                return null;
            }

            /// <summary>
            /// The first element in parentValues whose resources contain the key wins over the
            /// application dictionary. A key found nowhere yields null.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues.OfType<VisualElement>())
                {
                    if (parent.Resources != null && parent.Resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
