/*
 * Draws a Forms ExMap with Google Maps: a dashed route line through the map's RouteCoordinates, a
 * marker icon chosen per ExPin, and custom info windows built from Forms annotation views.
 * OnElementChanged reads the route and the pin list from the Forms map and requests the native
 * map. OnMapReady then draws the route and subscribes the click handlers, with this class set as
 * the info window adapter. CreateMarker, GetInfoWindow and MarkerClick all find the ExPin behind a
 * marker by an exact coordinate match against customPins, so pins that share a position resolve to
 * the first one in the list.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using TimeTracker.Controls;
using TimeTracker.Droid.Helpers;
using TimeTracker.Helpers;
using TimeTracker.MapAnnotations;
using TimeTracker.Models;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using Path = Android.Graphics.Path;
using AxmlRes = Android.Resource;

namespace TimeTracker.Droid.Controls
{
    public class ExMapRenderer : MapRenderer, GoogleMap.IInfoWindowAdapter
    {
        /// <summary>
        /// Both lists are taken from the Forms map when the element is attached, and the route is
        /// read in OnMapReady.
        /// </summary>
        private List<Position> routeCoordinates;
        private List<ExPin> customPins;
        readonly Context _context;
        public ExMapRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var formsMap = (ExMap)e.NewElement;
                this.routeCoordinates = formsMap.RouteCoordinates;

                if (formsMap.ShowRegion != null)
                    formsMap.MoveToRegion(formsMap.ShowRegion);
            }

            if (e.OldElement != null)
            {
                // Handlers are detached before a new element is attached, so they are not
                // subscribed twice when OnMapReady runs again for the new element.
                NativeMap.InfoWindowClick -= OnInfoWindowClick;
                NativeMap.MarkerClick -= MarkerClick;
            }

            if (e.NewElement != null)
            {
                var formsMap = (ExMap)e.NewElement;
                this.customPins = formsMap.ExPins;
                // OnMapReady runs once the native map is available, which is why route drawing and
                // event subscription happen there.
                Control.GetMapAsync(this);
            }
        }

        protected override void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);
            var polylineOptions = new PolylineOptions();
            // InvokeColor expects the route color as a packed ARGB int.
            var p = (int)Android.Graphics.Color.ParseColor("#425163");
            polylineOptions.InvokeColor(p);

            foreach (var position in this.routeCoordinates)
            {
                polylineOptions.Add(new LatLng(position.Latitude, position.Longitude));
            }
            // Alternating 10-pixel dashes and 10-pixel gaps make the route a dashed line.
            List<PatternItem> list = new List<PatternItem>();
            list.Add(new Dash(10));
            list.Add(new Gap(10));
            var pattern = list;
            polylineOptions.InvokePattern(pattern);
            NativeMap.AddPolyline(polylineOptions);
            NativeMap.InfoWindowClick += OnInfoWindowClick;
            NativeMap.MarkerClick += MarkerClick;
            // Routes GetInfoWindow and GetInfoContents below to this renderer for every marker.
            NativeMap.SetInfoWindowAdapter(this);
        }

        /// <summary>
        /// Runs for each Forms pin. It builds the native marker from the pin's position, label and
        /// address, then picks the icon from the ExPin that matches.
        /// </summary>
        protected override MarkerOptions CreateMarker(Xamarin.Forms.Maps.Pin pin)
        {
            var marker = new MarkerOptions();
            marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle(pin.Label);
            marker.SetSnippet(pin.Address);
            var currentPin = GetCurrentPin(pin.Position.Latitude, pin.Position.Longitude);
            if (currentPin.DislpayUserNameAsPin)
            {
                // A 60 by 40 Forms annotation showing the user's abbreviation is laid out natively
                // and rasterized into the marker bitmap.
                var nativeMarker = Converter.ConvertViewToBitmap(Converter.ConvertFormsToNative(new UserNameAbbreviationMapAnnotation(currentPin), new Rectangle(0, 0, 60, 40), this._context), this._context);
                marker.SetIcon(BitmapDescriptorFactory.FromBitmap(nativeMarker));
            }
            else
            {
                // TimerAction codes are grouped onto shared icons, and a code not listed here
                // leaves the default marker icon.
                switch (currentPin.TimerAction)
                {
                    case "SP":
                    case "CO":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pause));
                        break;
                    case "AU":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.automatic));
                        break;
                    case "ST":
                    case "CI":
                    case "AC":
                    case "SM":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.play));
                        break;
                    case "RS":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.resume));
                        break;
                    case "PS":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.paused));
                        break;
                    case "BI":
                    case "BO":
                    case "AB":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.stop));
                        break;
                    case "LL":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.full));
                        break;
                    case "ME":
                        marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.wireless_router));
                        break;
                }
            }
            return marker;
        }

        public Android.Views.View GetInfoContents(Marker marker)
        {
            // Consulted only when GetInfoWindow returns null; null here means the default window
            // contents.
            return null;
        }

        public Android.Views.View GetInfoWindow(Marker marker)
        {
            var customPin = GetCurrentPin(marker.Position.Latitude, marker.Position.Longitude);
            // A pin that stands for several sub-pins shows a list with 175 units of height per
            // entry, so 3 sub-pins give a 300 by 525 view. Any other pin gets a single 300 by 175
            // card.
            if (customPin.DislpayUserNameAsPin && customPin.SubPins != null && customPin.SubPins.Count > 0)
            {
                var annotation = new ListMapAnnotation(customPin.SubPins);
                var height = 175 * customPin.SubPins.Count;
                var view = Converter.ConvertFormsToNative(annotation, new Rectangle(0, 0, 300, height), this._context);
                return view;
            }
            else
            {
                var annotation = new OnTheClockMapAnnotation(customPin);
                var view = Converter.ConvertFormsToNative(annotation, new Rectangle(0, 0, 300, 175), this._context);
                return view;
            }
        }

        void OnInfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            // Tapping the info window just closes it.
            e.Marker.HideInfoWindow();
        }

        /// <summary>
        /// Passes the tapped pin's sub-pins, or the pin alone, to GPSHelper.SetPlacemarks, and
        /// toggles the info window only after that call completes.
        /// </summary>
        private async void MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            Marker marker = e.Marker;
            var customPin = GetCurrentPin(marker.Position.Latitude, marker.Position.Longitude);
            if (customPin.DislpayUserNameAsPin && customPin.SubPins != null && customPin.SubPins.Count > 0)
            {
                await GPSHelper.SetPlacemarks(customPin.SubPins);
            }
            else
            {
                await GPSHelper.SetPlacemarks(new List<ExPin>() { customPin });
            }
            if (e.Marker.IsInfoWindowShown)
                e.Marker.HideInfoWindow();
            else
                e.Marker.ShowInfoWindow();
        }

        private ExPin GetCurrentPin(double latitude, double longitude)
        {
            // Matches on exact double equality of both coordinates and returns null when no ExPin
            // matches.
            return customPins.FirstOrDefault(p => p.Position.Latitude == latitude && p.Position.Longitude == longitude);
        }
    }
}
