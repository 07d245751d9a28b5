using System.Collections.Generic;
using System.Linq;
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

        /// <summary>Removes the pages under the current one as long as their view models are of the given types.</summary>
        public void RemovePrevPages(params System.Type[] viewModelTypes)
        {
            IReadOnlyList<Page> stack;
            while ((stack = navigationPage.Navigation.NavigationStack).Count > 1
                && viewModelTypes.Any(t => t.IsInstanceOfType(stack[stack.Count - 2].BindingContext)))
                navigationPage.Navigation.RemovePage(stack[stack.Count - 2]);
        }
    }
}
