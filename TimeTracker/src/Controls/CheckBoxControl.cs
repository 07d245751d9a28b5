/*
 * Wraps a CheckBox in a ContentView and keeps its tick in step with the bindable IsChecked. Any
 * change of IsChecked, whether from a binding or from code, goes through Show. A tick by the user
 * goes through the CheckedChanged handler, which writes IsChecked back and then hands a
 * CheckedArgs to ItemCheckedCommand.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A check box that also runs ItemCheckedCommand, with CheckedArgs (ticked or not), when the user ticks or clears it.</summary>
    public class CheckBoxControl : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBoxControl), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CheckBoxControl)b).Show((bool)n));

        private readonly CheckBox _checkBox = new CheckBox { Color = Theme.COLOR_PAGE_HEADER };
        private bool _showing;

        public static readonly BindableProperty ItemCheckedCommandProperty =
            BindableProperty.Create(nameof(ItemCheckedCommand), typeof(ICommand), typeof(CheckBoxControl), null);

        public CheckBoxControl()
        {
            // Only the user's tick runs the command; a value set from the binding is only shown.
            _checkBox.CheckedChanged += (s, e) =>
            {
                if (_showing)
                    return;
                // Writing IsChecked back updates a TwoWay binding. Its propertyChanged then calls
                // Show, which sets the box to the value it already holds.
                IsChecked = e.Value;
                var args = new Models.CheckedArgs { IsChecked = e.Value };
                // The "== true" test skips both a null command and one whose CanExecute returns
                // false.
                if (ItemCheckedCommand?.CanExecute(args) == true)
                    ItemCheckedCommand.Execute(args);
            };
            Content = _checkBox;
        }

        private void Show(bool isChecked)
        {
            // Set before the assignment, so the CheckedChanged that this assignment raises returns
            // early and does not run the command.
            _showing = true;
            _checkBox.IsChecked = isChecked;
            _showing = false;
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public ICommand ItemCheckedCommand
        {
            get => (ICommand)GetValue(ItemCheckedCommandProperty);
            set => SetValue(ItemCheckedCommandProperty, value);
        }
    }
}
