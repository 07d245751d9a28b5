/*
 * Turns an Entry into a field that can take focus and show text but does not raise the soft
 * keyboard. At creation the native control is told not to show soft input on focus and to use no
 * input type. After that, every property change asks the input method manager to hide any keyboard
 * still attached to the control's window.
 */
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using TimeTracker.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Exception = System.Exception;

namespace TimeTracker.Droid.Controls
{
    public class KeyboardlessEntryRenderer : EntryRenderer
    {
        public KeyboardlessEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);            
            Control.ShowSoftInputOnFocus = false;
            Control.InputType = InputTypes.Null;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Hiding keyboard            
            try
            {
                // Java exceptions thrown while hiding the keyboard are ignored, so a failure here
                // does not break property-change handling.
                InputMethodManager imm = Control.Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                if(imm != null)
                {
                    imm.HideSoftInputFromWindow(Control.WindowToken, 0);
                }
            }
            catch (Java.Lang.Exception)
            {
                
            }
        }

        private void DisableKeyboard()
        {
            var activity = Xamarin.Forms.Forms.Context as Activity;
            activity.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
        }
    }
}
