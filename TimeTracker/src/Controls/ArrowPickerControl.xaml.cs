/*
 * Wraps a Picker named ArrowPicker so callers bind any enumerable and select items by object
 * instead of by index. A new ItemsSource rebuilds the picker's text entries from each item's
 * ToString. Picking a row maps the index back to the item at that position, while setting
 * SelectedItem raises ItemSelected and searches the source for a matching index. Both directions
 * walk the enumerable from its start, so it must yield the same order each time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArrowPickerControl : ContentView
    {
        public ArrowPickerControl()
        {
            InitializeComponent();
            // Counts through ItemsSource to find the item at the picked index; an index of -1, a
            // null source or an empty one clears SelectedItem. Assigning SelectedItem here sets
            // the index again to the same position, so the round trip settles.
            ArrowPicker.SelectedIndexChanged += (o, e) => {
                if (ArrowPicker.SelectedIndex >= 0 && ItemsSource != null && ItemsSource.GetEnumerator().MoveNext())
                {
                    var i = 0;
                    foreach (var v in ItemsSource)
                    {
                        if (i == ArrowPicker.SelectedIndex)
                        {
                            SelectedItem = v;
                            return;
                        }
                        i++;
                    }
                }
                else
                {
                    SelectedItem = null;
                }
            };
        }

        /// <summary>
        /// Binding ItemsSource List to Picker.
        /// Condition: List items must not null
        /// </summary>
		public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create<ArrowPickerControl, IEnumerable>(
            t => t.ItemsSource,
            null, BindingMode.OneWay, null, OnItemsSourceChanged);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set
            {
                // Assigning the same source again, by Equals, stores and notifies nothing.
                if (Equals(ItemsSource, value)) return;
                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create<ArrowPickerControl, object>(
            t => t.SelectedItem,
            null, BindingMode.TwoWay, null, OnSelectedItemChanged);

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set
            {
                // Object != compares references, so an equal but distinct object is still stored
                // and reselected; the notification below is raised either way.
                if (SelectedItem != value)
                {
                    SetValue(SelectedItemProperty, value);
                    InternalUpdateSelectedIndex();
                }
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, IEnumerable oldValue, IEnumerable newValue)
        {
            var arrowPickerControl = (ArrowPickerControl)bindable;

            // Setting the source to null after it had one leaves the picker's old entries and
            // index in place; only a non-null new source rebuilds them.
            if (Equals(newValue, null) && !Equals(oldValue, null))
            {
                return;
            }

            arrowPickerControl.ArrowPicker.Items.Clear();
            if (!Equals(newValue, null))
            {
                foreach (var item in newValue)
                {
                    arrowPickerControl.ArrowPicker.Items.Add(item.ToString());
                }
            }
            arrowPickerControl.InternalUpdateSelectedIndex();
        }

        /// <summary>
        /// Takes the first item equal to SelectedItem, skipping null items: source {"a","b","c"}
        /// with SelectedItem "b" gives 1, and no match gives -1, clearing the picker's selection.
        /// </summary>
        private void InternalUpdateSelectedIndex()
        {
            var selectedIndex = -1;
            if (ItemsSource != null)
            {
                var currentItemPosition = 0;
                foreach (var item in ItemsSource)
                {
                    if (item != null && item.Equals(SelectedItem))
                    {
                        selectedIndex = currentItemPosition;
                        break;
                    }
                    currentItemPosition++;
                }
            }
            ArrowPicker.SelectedIndex = selectedIndex;
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var pickerControl = (ArrowPickerControl)bindable;
            // Listeners get the new value before the picker index is synced.
            if (pickerControl.ItemSelected != null)
            {
                pickerControl.ItemSelected(pickerControl, new SelectedItemChangedEventArgs(newValue));
            }
            pickerControl.InternalUpdateSelectedIndex();
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
    }
}
