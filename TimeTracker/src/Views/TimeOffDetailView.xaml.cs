/*
 * Builds, in code, the visual row for one time-off entry on the time-off detail page. The row is a
 * grid with required-field headings, a date picker, hour and minute pickers, a remove button and a
 * validation message. Bindings without an explicit source resolve against the row's own item.
 * Bindings sourced from the page read the page's BindingContext instead, so Date, Hour and Minute
 * live on each item, while the option lists, date format, edit permission and recalculation
 * command come from the page's view model.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    public partial class TimeOffDetailView : ContentPage
    {
        private sealed partial class TimeOffItemTemplate
        {
            /// <summary>
            /// Returns a new Grid each time it is called, so every row gets its own controls and no
            /// view instance is shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The first TimeOffDetailView among parentValues is the source object for every
                // page-level binding below.
                TimeOffDetailView page = parentValues.OfType<TimeOffDetailView>().FirstOrDefault();

                // Star columns share the width left after the 30-unit button column in a 1 : 0.3 :
                // 0.3 ratio. Before spacing, 350 wide leaves 320, giving 200 for Date and 60 for
                // each of Hrs and Min.
                Grid backLayout = new Grid()
                {

                    ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) }
                        },
                    RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                        },
                    RowSpacing = 1.0
                };
                // Each heading starts with a red asterisk span to mark the field as required. The
                // span colours override the label's TextColor for their text.
                backLayout.Children.Add(new Label
                {
                    FontSize = 16.0,
                    FormattedText =
                        new FormattedString
                        {
                            Spans =
                            {
                                new Span { Text = "* ",TextColor = Color.Red},
                                new Span {Text = "Date", TextColor = Color.FromHex("#444444")},
                            }
                        },
                    TextColor = Theme.COLOR_TEXT_GRAY_DARK,
                    VerticalOptions = LayoutOptions.Center
                }, 0, 0);
                backLayout.Children.Add(new Label
                {
                    FontSize = 16.0,
                    FormattedText =
                        new FormattedString
                        {
                            Spans =
                            {
                                new Span { Text = "* ",TextColor = Color.Red},
                                new Span {Text = "Hrs", TextColor = Color.FromHex("#444444")},
                            }
                        },
                    TextColor = Theme.COLOR_TEXT_GRAY_DARK,
                    VerticalOptions = LayoutOptions.Center
                }, 1, 0);
                backLayout.Children.Add(new Label
                {
                    FontSize = 16.0,
                    FormattedText =
                        new FormattedString
                        {
                            Spans =
                            {
                                new Span { Text = "* ",TextColor = Color.Red},
                                new Span {Text = "Min", TextColor = Color.FromHex("#444444")},
                            }
                        },
                    TextColor = Theme.COLOR_TEXT_GRAY_DARK,
                    VerticalOptions = LayoutOptions.Center
                }, 2, 0);

                // Date
                var datePicker = new Controls.ExDatePicker()
                {
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                };
                // TwoWay writes the picked date back to the row item's Date property.
                datePicker.SetBinding(DatePicker.DateProperty, new Binding(nameof(TimeOffDetailModel.Date), BindingMode.TwoWay));
                // The display format is read from the page view model's firm settings, so all rows
                // share one format.
                datePicker.SetBinding(DatePicker.FormatProperty, new Binding(path: "BindingContext.FirmModel.FirmResponse.DateFormat", source: page));
                // The resource key must exist in Application.Current.Resources. The converter
                // inverts IsAllowEdit, so the picker is read-only exactly when editing is not
                // allowed.
                datePicker.SetBinding(Controls.ExDatePicker.IsReadOnlyProperty, new Binding(path: "BindingContext.IsAllowEdit", source: page, converter: (IValueConverter)Application.Current.Resources["inverseBoolConverter"]));
                // The picker is also disabled when IsAllowEdit is false.
                datePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding(path: "BindingContext.IsAllowEdit", source: page));
                backLayout.Children.Add(datePicker, 0, 1);

                // Hour
                var hourPicker = new Controls.ExPicker()
                {
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                };
                // The hour choices come from the page view model, while the selection below is
                // stored on the row item.
                hourPicker.SetBinding(Picker.ItemsSourceProperty, new Binding(path: "BindingContext.Hours", source: page));
                hourPicker.SetBinding(Picker.SelectedItemProperty, new Binding(path: nameof(TimeOffDetailModel.Hour), mode: BindingMode.TwoWay));
                // The command is taken from the page's view model rather than the row item.
                hourPicker.SetBinding(Controls.ExPicker.CommandProperty, new Binding(path: "BindingContext.RecalculateTotalCommand", source: page));
                hourPicker.SetBinding(VisualElement.IsEnabledProperty, new Binding(path: "BindingContext.IsAllowEdit", source: page));
                backLayout.Children.Add(hourPicker, 1, 1);

                // Minute
                var minutePicker = new Controls.ExPicker()
                {
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                };
                minutePicker.SetBinding(Picker.ItemsSourceProperty, new Binding(path: "BindingContext.Minutes", source: page));
                minutePicker.SetBinding(Picker.SelectedItemProperty, new Binding(path: nameof(TimeOffDetailModel.Minute), mode: BindingMode.TwoWay));
                minutePicker.SetBinding(Controls.ExPicker.CommandProperty, new Binding(path: "BindingContext.RecalculateTotalCommand", source: page));
                minutePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding(path: "BindingContext.IsAllowEdit", source: page));
                backLayout.Children.Add(minutePicker, 2, 1);

                // Remove button
                ImageSource removeIcon = null;
                // Image paths differ by platform. On any platform not listed, removeIcon stays
                // null and the button shows no image.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                    case Device.Android:
                        removeIcon = "ic_clear";
                        break;
                    case Device.UWP:
                        removeIcon = "Images/ic_clear.png";
                        break;
                }
                // Bottom alignment and the 3-unit bottom margin place the button at the foot of
                // its two-row span, level with the pickers.
                var removeButton = new ImageButton()
                {
                    Margin = new Thickness(0, 0, 0, 3),
                    Source = removeIcon,
                    HeightRequest = 30.0,
                    WidthRequest = 30.0,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                // Visibility is a page-level setting, so the remove button shows or hides on every
                // row together.
                removeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "BindingContext.IsVisibleRemoveButton", source: page));
                // Caliburn.Micro parses this message: the Clicked event invokes an
                // OnRemoveBtnClick action, passing $dataContext, the button's BindingContext,
                // which is the row's item.
                removeButton.SetValue(global::Caliburn.Micro.Xamarin.Forms.Message.AttachProperty, "[Event Clicked] = [Action OnRemoveBtnClick($dataContext)]");
                // Left 3, right 4, top 0, bottom 2 puts the button in the last column only,
                // spanning the heading and picker rows.
                backLayout.Children.Add(removeButton, 3, 4, 0, 2);

                // DayOFWeek notes
                var dayOfWeekErrorLabel = new Label
                {
                    FontSize = 13.0,
                    TextColor = Theme.COLOR_ERROR_TEXT_RED,
                    VerticalOptions = LayoutOptions.Center
                };
                // Both bindings use the row item with the default mode, so the message text and
                // its visibility are driven per row.
                dayOfWeekErrorLabel.SetBinding(Label.TextProperty, new Binding("DayOfWeekErrorText"));
                dayOfWeekErrorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleErrorTimeOffDateTimeLabel"));
                // Left 0 and right 4 span all four columns, so a long message can run beneath the
                // remove button as well.
                backLayout.Children.Add(dayOfWeekErrorLabel, 0, 4, 3, 4);
                // The grid itself becomes the template's content.
                return backLayout;
            }
        }
    }
}
