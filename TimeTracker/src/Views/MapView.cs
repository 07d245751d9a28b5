/*
 * Shows a map 300 units high above a scrolling column of annotation views, one per pin. Whenever
 * the binding context changes to a MapViewModel, OnBindingContextChanged rebuilds both the map's
 * pins and the annotations from that model's Pins, then moves the map to its VisibleRegion.
 */
using TimeTracker.MapAnnotations;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace TimeTracker.Views
{
    /// <summary>The map of clock events: the pins and visible region of MapViewModel, and each pin's annotation below the map.</summary>
    public class MapView : ContentPage
    {
        private readonly Map map = new Map { HeightRequest = 300 };
        private readonly StackLayout annotations = new StackLayout { Padding = new Thickness(10) };

        public Map Map => map;

        public MapView()
        {
            Title = "Map";
            Content = new StackLayout { Children = { map, new ScrollView { Content = annotations } } };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context, including null, leaves the current pins and annotations
            // as they are.
            if (!(BindingContext is MapViewModel viewModel))
                return;
            // Cleared first so a new view model replaces the earlier pins instead of adding to
            // them.
            map.Pins.Clear();
            annotations.Children.Clear();
            foreach (var pin in viewModel.Pins)
            {
                map.Pins.Add(pin);
                annotations.Children.Add(new OnTheClockMapAnnotation(pin));
            }
            // A null region leaves the map wherever it already was.
            if (viewModel.VisibleRegion != null)
                map.MoveToRegion(viewModel.VisibleRegion);
        }
    }
}
