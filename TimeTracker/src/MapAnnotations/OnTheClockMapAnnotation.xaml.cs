/*
 * Map annotation view that loads its XAML layout and shows the data of one ExPin.
 */
using TimeTracker.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.MapAnnotations
{
    public partial class OnTheClockMapAnnotation : ContentView
    {
		public OnTheClockMapAnnotation(ExPin pin)
        {
            InitializeComponent();

            // Bindings declared in the XAML read their values from this ExPin's properties.
            this.BindingContext = pin;
        }
    }
}
