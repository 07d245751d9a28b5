// Stand-in for Caliburn.Micro.Xamarin.Forms (INavigationService, NavigationPageAdapter and the
// For<TViewModel>().WithParam(...).Navigate() helper): view-model-first navigation on a
// Xamarin.Forms NavigationPage.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Caliburn.Micro.Xamarin.Forms
{
    public interface INavigationService
    {
        Task GoBackAsync(bool animated = true);

        /// <summary>Pushes the view of the given view model; a dictionary parameter sets the view model's properties by name.</summary>
        Task NavigateToViewModelAsync(Type viewModelType, object parameter = null, bool animated = true);

        /// <summary>Starts a navigation to the view model's view: .WithParam(...) sets its properties, .Navigate() goes.</summary>
        NavigateHelper<TViewModel> For<TViewModel>();
    }

    public class NavigateHelper<TViewModel>
    {
        private readonly INavigationService navigationService;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public NavigateHelper(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public NavigateHelper<TViewModel> WithParam<TValue>(Expression<Func<TViewModel, TValue>> property, TValue value)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            parameters[((MemberExpression)body).Member.Name] = value;
            return this;
        }

        public Task Navigate(bool animated = true)
        {
            return navigationService.NavigateToViewModelAsync(typeof(TViewModel), parameters, animated);
        }
    }

    /// <summary>
    /// INavigationService over a NavigationPage: view models come from IoC, views by name from
    /// ViewLocator; the pushed view model is activated, the popped one deactivated and closed and the
    /// one shown again activated.
    /// </summary>
    public class NavigationPageAdapter : INavigationService
    {
        protected readonly NavigationPage navigationPage;

        public NavigationPageAdapter(NavigationPage navigationPage)
        {
            this.navigationPage = navigationPage;
            // The popped page's view model is closed and the one shown again is activated.
            navigationPage.Popped += async (s, e) =>
            {
                await ScreenExtensions.TryDeactivateAsync(e.Page.BindingContext, true);
                await ScreenExtensions.TryActivateAsync(navigationPage.CurrentPage?.BindingContext);
            };
        }

        public Task GoBackAsync(bool animated = true)
        {
            return navigationPage.PopAsync(animated);
        }

        public NavigateHelper<TViewModel> For<TViewModel>()
        {
            return new NavigateHelper<TViewModel>(this);
        }

        public async Task NavigateToViewModelAsync(Type viewModelType, object parameter = null, bool animated = true)
        {
            var viewModel = IoC.GetInstance(viewModelType, null) ?? Activator.CreateInstance(viewModelType);
            if (parameter is IDictionary<string, object> values)
            {
                foreach (var pair in values)
                {
                    var property = viewModelType.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                    property?.SetValue(viewModel, pair.Value);
                }
            }

            var view = ViewLocator.LocateForModel(viewModel);
            ViewModelBinder.Bind(viewModel, view);
            var page = view as Page ?? throw new InvalidOperationException(view.GetType() + " is not a page");

            var previous = navigationPage.CurrentPage?.BindingContext;
            if (previous != null && previous != viewModel)
                await ScreenExtensions.TryDeactivateAsync(previous, false);

            await navigationPage.PushAsync(page, animated);
            await ScreenExtensions.TryActivateAsync(viewModel);
        }
    }
}
