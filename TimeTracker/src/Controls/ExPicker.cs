using System.Windows.Input;
using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A picker that also runs Command, with the selected item, when the user picks another item.</summary>
    public class ExPicker : Picker
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ExPicker), null);

        public ExPicker()
        {
            SelectedIndexChanged += (s, e) =>
            {
                if (Command?.CanExecute(SelectedItem) == true)
                    Command.Execute(SelectedItem);
            };
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
