/*
 * Xamarin.Forms view whose layout is defined in its paired XAML.
 */
using System.Runtime.CompilerServices;
using TimeTracker.Controls;
using Xamarin.Forms;

namespace TimeTracker.Views.Templates
{
    public partial class TimeOffEntryTemplate : ContentView
    {
        public TimeOffEntryTemplate()
        {
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
