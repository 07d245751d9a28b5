/*
 * Shows the Name of the bound SelectedItem in a padded white label. A tap lists each item's Name
 * in an action sheet with a cancel button. The chosen name is written back to SelectedItem, which
 * reaches the binding source through the two-way mode and updates the label through the
 * property-changed callback.
 */
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using TimeTracker.API;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>Shows the selected item's Name; a tap offers Items by name in a sheet titled DialogTitle.</summary>
    public class SearchPickerControl : ContentView
    {
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IEnumerable<PickerItem>), typeof(SearchPickerControl), null);
        /// <summary>
        /// Two-way by default so a pick made in the sheet reaches the view model. The callback, not
        /// a binding, keeps the label text in step, and a null item clears it.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(PickerItem), typeof(SearchPickerControl), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SearchPickerControl)b)._label.Text = ((PickerItem)n)?.Name);
        public static readonly BindableProperty DialogTitleProperty =
            BindableProperty.Create(nameof(DialogTitle), typeof(string), typeof(SearchPickerControl), null);

        private readonly Label _label = new Label { BackgroundColor = Color.White, Padding = new Thickness(8), TextColor = Theme.COLOR_TEXT_BLACK };

        public SearchPickerControl()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                // Copied to a list so the sequence is enumerated only once, for both the sheet and
                // the lookup. With no items, a tap does nothing.
                var items = Items?.ToList();
                if (items == null || items.Count == 0)
                    return;
                var chosen = await UserDialogs.Instance.ActionSheetAsync(DialogTitle, Res.Res.Common_Cancel, null, null, items.Select(i => i.Name).ToArray());
                // Matching is by Name, so among items that share a name the first one wins. When
                // nothing matches, the selection is kept.
                var item = items.FirstOrDefault(i => i.Name == chosen);
                if (item != null)
                    SelectedItem = item;
            };
            GestureRecognizers.Add(tap);
            Content = _label;
        }

        public IEnumerable<PickerItem> Items { get => (IEnumerable<PickerItem>)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }
        public PickerItem SelectedItem { get => (PickerItem)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string DialogTitle { get => (string)GetValue(DialogTitleProperty); set => SetValue(DialogTitleProperty, value); }
    }
}
