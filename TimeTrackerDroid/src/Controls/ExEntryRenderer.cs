/*
 * Renders ExEntry elements with a Done action on the soft keyboard and applies the IsNumeric
 * input-type rule when the element is attached and again on every property change. Element is cast
 * straight to ExEntry, so this renderer only works for that control type.
 */
using System.ComponentModel;
using Android.Content;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;
using TimeTracker.Controls;
using Xamarin.Forms.Platform.Android;

namespace TimeTracker.Droid.Controls
{
    public class ExEntryRenderer : EntryRenderer
    {
        public ExEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            var formsElement = (ExEntry)Element;
            Control.ImeOptions = ImeAction.Done;
            this.UpdateStyles(formsElement);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var formsElement = (ExEntry)Element;
            this.UpdateStyles(formsElement);
        }

        private void UpdateStyles(ExEntry view)
        {
            // There is nothing to style until the native EditText has been created.
            if (Control == null)
            {
                return;
            }

            if (view.IsNumeric)
            {
                Control.InputType = InputTypes.ClassText;
            }
        }
    }

}
