/*
 * Shows a tappable label that lets the user choose one item from ItemsSource through an action
 * sheet. Items are listed and matched by their ToString text, which for a PickerItem is its Name.
 * OpenAsync guards against opening twice and writes the choice into the two-way SelectedItem, and
 * the property callbacks then refresh the label.
 */
using System.Collections;
using System.Linq;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>
    /// A label that opens an action sheet of ItemsSource when tapped (if CanOpen); IsOpened is
    /// true while the sheet is up, and the chosen item becomes SelectedItem. The label shows the
    /// selected item, or DefaultLabel when none is selected or ShowAlwaysDefaultLabel is set.
    /// </summary>
    public class BorderlessPickerControl : ContentView
    {
        /// <summary>
        /// Changing ItemsSource does not touch the label. Only the three properties with callbacks
        /// below do, so the label stays blank until one of them changes from its default.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(BorderlessPickerControl), null);
        /// <summary>
        /// Two-way, so a choice made in the sheet flows back to the bound view model.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(BorderlessPickerControl), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((BorderlessPickerControl)b).UpdateLabel());
        public static readonly BindableProperty DefaultLabelProperty =
            BindableProperty.Create(nameof(DefaultLabel), typeof(string), typeof(BorderlessPickerControl), null,
                propertyChanged: (b, o, n) => ((BorderlessPickerControl)b).UpdateLabel());
        public static readonly BindableProperty ShowAlwaysDefaultLabelProperty =
            BindableProperty.Create(nameof(ShowAlwaysDefaultLabel), typeof(bool), typeof(BorderlessPickerControl), false,
                propertyChanged: (b, o, n) => ((BorderlessPickerControl)b).UpdateLabel());
        public static readonly BindableProperty CanOpenProperty =
            BindableProperty.Create(nameof(CanOpen), typeof(bool), typeof(BorderlessPickerControl), true);
        /// <summary>
        /// Two-way, so a page can bind to it and see while the sheet is up.
        /// </summary>
        public static readonly BindableProperty IsOpenedProperty =
            BindableProperty.Create(nameof(IsOpened), typeof(bool), typeof(BorderlessPickerControl), false, BindingMode.TwoWay);

        private readonly Label _label = new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Theme.COLOR_TEXT_GRAY_DARK };

        public BorderlessPickerControl()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) => await OpenAsync();
            GestureRecognizers.Add(tap);
            Content = _label;
        }

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string DefaultLabel { get => (string)GetValue(DefaultLabelProperty); set => SetValue(DefaultLabelProperty, value); }
        public bool ShowAlwaysDefaultLabel { get => (bool)GetValue(ShowAlwaysDefaultLabelProperty); set => SetValue(ShowAlwaysDefaultLabelProperty, value); }
        public bool CanOpen { get => (bool)GetValue(CanOpenProperty); set => SetValue(CanOpenProperty, value); }
        public bool IsOpened { get => (bool)GetValue(IsOpenedProperty); set => SetValue(IsOpenedProperty, value); }

        public async System.Threading.Tasks.Task OpenAsync()
        {
            // A second tap while the sheet is up returns here, as does a tap when there are no
            // items. IsOpened is set before the first await, so this check holds.
            if (!CanOpen || IsOpened || ItemsSource == null)
                return;
            IsOpened = true;
            try
            {
                // The list is copied once, so the texts shown and the items matched come from the
                // same snapshot.
                var items = ItemsSource.Cast<object>().ToList();
                var chosen = await UserDialogs.Instance.ActionSheetAsync(DefaultLabel, Res.Res.Common_Cancel, null, null,
                    items.Select(i => i?.ToString()).ToArray());
                // The answer comes back as text and is matched by text. With two items of the same
                // text, the first one wins; an answer that matches no item leaves SelectedItem as
                // it was.
                var index = items.FindIndex(i => i?.ToString() == chosen);
                if (index >= 0)
                    SelectedItem = items[index];
            }
            finally
            {
                // Reset in finally, so a dialog that throws does not leave the picker unable to
                // open again.
                IsOpened = false;
            }
        }

        private void UpdateLabel()
        {
            // A PickerItem named "Design" shows "Design"; a null selection, or
            // ShowAlwaysDefaultLabel set to true, shows DefaultLabel.
            _label.Text = ShowAlwaysDefaultLabel || SelectedItem == null ? DefaultLabel : SelectedItem.ToString();
        }
    }
}
