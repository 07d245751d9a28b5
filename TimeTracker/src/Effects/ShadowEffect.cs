/*
 * Toggles a platform shadow on any View through the attached HasShadow property. Setting it true
 * adds a ShadowEffect to the view's Effects, and setting it false removes the first one found.
 */
using System.Linq;
using Xamarin.Forms;

namespace TimeTracker.Effects
{
    public class ShadowEffect : RoutingEffect
    {
        /// <summary>
        /// Routing effects are resolved by this "TimeTracker.ShadowEffect" id, so the platform
        /// effect must be exported under the same group and name.
        /// </summary>
        protected ShadowEffect() : base($"TimeTracker.{nameof(ShadowEffect)}")
        {
        }
        
        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.CreateAttached("HasShadow", typeof(bool), typeof(ShadowEffect), default(bool), propertyChanged: OnHasShadowChanged);

        public static bool GetHasShadow(BindableObject bindable)
        {
            return (bool)bindable.GetValue(HasShadowProperty);
        }

        public static void SetHasShadow(BindableObject bindable, bool hasShadow)
        {
            bindable.SetValue(HasShadowProperty, hasShadow);
        }

        static void OnHasShadowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Attaching the property to a non-View bindable is ignored.
            if (!(bindable is View view))
            {
                return;
            }

            if ((bool)newValue)
            {
                view.Effects.Add(new ShadowEffect());
                return;
            }

            var effectToRemove = view.Effects.FirstOrDefault(x => x is ShadowEffect);

            if (effectToRemove != null)
            {
                view.Effects.Remove(effectToRemove);
            }
        }
    }
}
