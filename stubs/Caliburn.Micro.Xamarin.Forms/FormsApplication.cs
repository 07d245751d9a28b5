// Stand-in for Caliburn.Micro.Xamarin.Forms (FormsApplication): starts the root view model with its
// view located by name, and hands the app's NavigationPage to a NavigationPageAdapter.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Caliburn.Micro.Xamarin.Forms
{
    public class FormsApplication : Application
    {
        /// <summary>Routes Caliburn's UI-thread calls to Xamarin.Forms' main thread.</summary>
        protected void Initialize()
        {
            PlatformProvider.Current = new FormsPlatformProvider();
        }

        /// <summary>Called with the root NavigationPage before it is shown; the app registers its navigation service here.</summary>
        protected virtual void PrepareViewFirst(NavigationPage navigationPage)
        {
        }

        protected Task DisplayRootViewForAsync<TViewModel>()
        {
            return DisplayRootViewForAsync(typeof(TViewModel));
        }

        /// <summary>
        /// Creates the view model, its view by name and binds them. A page that is not a
        /// NavigationPage is wrapped in one, which PrepareViewFirst receives.
        /// </summary>
        protected async Task DisplayRootViewForAsync(Type viewModelType)
        {
            var viewModel = IoC.GetInstance(viewModelType, null) ?? Activator.CreateInstance(viewModelType);
            var view = ViewLocator.LocateForModel(viewModel);
            ViewModelBinder.Bind(viewModel, view);
            var page = view as Page ?? throw new InvalidOperationException(view.GetType() + " is not a page");
            if (page is NavigationPage navigationPage || page is FlyoutPage)
            {
                MainPage = page;
            }
            else
            {
                navigationPage = new NavigationPage(page);
                PrepareViewFirst(navigationPage);
                MainPage = navigationPage;
            }
            await ScreenExtensions.TryActivateAsync(viewModel);
        }
    }

    /// <summary>Caliburn's UI-thread hooks on top of Xamarin.Forms' Device.</summary>
    public class FormsPlatformProvider : DefaultPlatformProvider
    {
        public override void BeginOnUIThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        public override Task OnUIThreadAsync(Func<Task> action)
        {
            return Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(action) : action();
        }

        public override void OnUIThread(Action action)
        {
            if (Device.IsInvokeRequired)
                Device.InvokeOnMainThreadAsync(action).Wait();
            else
                action();
        }
    }
}
