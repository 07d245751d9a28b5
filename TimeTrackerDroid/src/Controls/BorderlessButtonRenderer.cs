/*
 * Gives Forms buttons whose ClassId is "TransparentBackground" a native background with no fill
 * and only the element's border, plus a light gray fill while pressed. Other buttons keep the
 * default AppCompat look. The drawables are built once in OnElementChanged from the element's
 * BorderWidth, BorderColor and CornerRadius, so they use the values present at that moment.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace TimeTracker.Droid.Controls
{
    public class BorderlessButtonRenderer : Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer
    {
        private GradientDrawable _normal;
        private GradientDrawable _pressed;

        public BorderlessButtonRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            var element = e.NewElement;

            if (Control != null && !string.IsNullOrEmpty(element.ClassId) && element.ClassId == "TransparentBackground")
            {
                _normal = new GradientDrawable();
                _normal.SetStroke((int)element.BorderWidth, element.BorderColor.ToAndroid());
                _normal.SetCornerRadius(0);

                _pressed = new GradientDrawable();
                _pressed.SetColor(Color.LightGray);
                _pressed.SetStroke((int)element.BorderWidth, element.BorderColor.ToAndroid());
                _pressed.SetCornerRadius((float)element.CornerRadius);

                // The pressed entry must come before the empty state set, because a
                // StateListDrawable uses the first entry that matches and an empty set matches
                // every state.
                StateListDrawable states = new StateListDrawable();
                states.AddState(new[] { Android.Resource.Attribute.StatePressed }, _pressed);
                states.AddState(new int[] { }, _normal);
                Control.SetBackground(states);

                Control.SetPadding(0, 1, 0, 0);
            }
        }
    }

}
