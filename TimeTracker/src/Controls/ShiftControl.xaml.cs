/*
 * A XAML-compiled content view whose constructor builds its children from the paired markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShiftControl : ContentView
    {
        public ShiftControl()
        {
            // Without this call, the markup's elements would never be created and the view would
            // stay empty.
            InitializeComponent();
        }
    }
}
