/*
 * Renders ExtendedLabel elements and adds the underline paint flag to the native TextView when
 * IsUnderlined is set. Styles are applied when the element is attached and again on every property
 * change, so turning IsUnderlined on later still takes effect.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using TimeTracker.Controls;
using Xamarin.Forms.Platform.Android;

namespace TimeTracker.Droid.Controls
{
    public class ExtendedLabelRenderer : LabelRenderer
    {
        public ExtendedLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            var formsControl = (ExtendedLabel)Element;
            UpdateStyles(formsControl, Control);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var formsControl = (ExtendedLabel)Element;
            UpdateStyles(formsControl, Control);
        }

        private void UpdateStyles(ExtendedLabel view, TextView control)
        {
            if(view.IsUnderlined)
                Control.PaintFlags = view.IsUnderlined ? Control.PaintFlags | PaintFlags.UnderlineText : Control.PaintFlags = PaintFlags.UnderlineText;
        }
    }
}
