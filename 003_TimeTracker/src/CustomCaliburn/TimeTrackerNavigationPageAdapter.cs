using Caliburn.Micro.Xamarin.Forms;
using Xamarin.Forms;

namespace TimeTracker.CustomCaliburn
{
    /// <summary>The app's navigation service: Caliburn's adapter that can also drop pages below the current one.</summary>
    public class TimeTrackerNavigationPageAdapter : NavigationPageAdapter
    {
        public TimeTrackerNavigationPageAdapter(NavigationPage navigationPage) : base(navigationPage)
        {
        }

        /// <summary>Removes the page under the current one, so going back skips it.</summary>
        public void RemovePrevPage()
        {
            var stack = navigationPage.Navigation.NavigationStack;
            if (stack.Count > 1)
                navigationPage.Navigation.RemovePage(stack[stack.Count - 2]);
        }
    }
}
