using System.Windows.Input;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A check box that also runs ItemCheckedCommand, with CheckedArgs (ticked or not), when the user ticks or clears it.</summary>
    public class CheckBoxControl : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBoxControl), false, BindingMode.TwoWay);

        public static readonly BindableProperty ItemCheckedCommandProperty =
            BindableProperty.Create(nameof(ItemCheckedCommand), typeof(ICommand), typeof(CheckBoxControl), null);

        public CheckBoxControl()
        {
            var checkBox = new CheckBox { Color = Theme.COLOR_PAGE_HEADER };
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(IsChecked), BindingMode.TwoWay, source: this));
            checkBox.CheckedChanged += (s, e) =>
            {
                var args = new Models.CheckedArgs { IsChecked = e.Value };
                if (ItemCheckedCommand?.CanExecute(args) == true)
                    ItemCheckedCommand.Execute(args);
            };
            Content = checkBox;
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
