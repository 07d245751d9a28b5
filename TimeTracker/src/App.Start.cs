using System.IO;
using System.Threading.Tasks;
using Caliburn.Micro;
using Caliburn.Micro.Xamarin.Forms;
using TimeTracker.API;
using TimeTracker.Converters;
using TimeTracker.CustomCaliburn;
using TimeTracker.Helpers;
using TimeTracker.Services;
using TimeTracker.ViewModels;
using Xamarin.Forms;

namespace TimeTracker
{
    /// <summary>
    /// The app's start, as a phone head creates it (after Forms.Init and with its IPlatformService
    /// registered in Xamarin.Forms' DependencyService): the IoC container with the services the view
    /// models take, the app-wide resources the pages name, and Login as the first screen. After
    /// sign-in the main menu (MasterView, a FlyoutPage) is the root; its detail pages have their own
    /// navigation service.
    /// </summary>
    public partial class App
    {
        private readonly SimpleContainer _container = new SimpleContainer();

        public App()
        {
            Initialize();

            var apiClient = new ApiClient();
            _container.Instance(_container);
            _container.Singleton<IEventAggregator, EventAggregator>();
            _container.Instance(apiClient);
            _container.Singleton<NavigatedParamsService>();
            // The cache beside the settings, in the app's local data folder.
            _container.Instance(new DataService(apiClient, Path.Combine(Path.GetDirectoryName(Settings.FilePath), "timetracker.db3")));
            _container.Instance(DependencyService.Get<IPlatformService>());
            IoC.GetInstance = _container.GetInstance;
            IoC.GetAllInstances = type => _container.GetAllInstances(type, null);
            IoC.BuildUp = _container.BuildUp;

            AddResources();

            ShowLoginAsync();
        }

        protected override void OnStart()
        {
            UpdateAppHelper.Check();
        }

        /// <summary>The first page's NavigationPage carries the navigation until the main menu is shown.</summary>
        protected override void PrepareViewFirst(NavigationPage navigationPage)
        {
            SetNavigationService(new TimeTrackerNavigationPageAdapter(navigationPage));
        }

        private void SetNavigationService(INavigationService navigationService)
        {
            _container.UnregisterHandler(typeof(INavigationService), null);
            _container.Instance(navigationService);
        }

        public static Task ShowLoginAsync() => ((App)Current).DisplayRootViewForAsync<LoginViewModel>();

        public static Task ShowFirmSelectAsync() => ((App)Current).DisplayRootViewForAsync<FirmSelectViewModel>();

        /// <summary>Shows the main menu with an empty detail page and opens the menu.</summary>
        public static async Task ShowMasterAsync()
        {
            var app = (App)Current;
            var master = new MasterViewModel();
            var view = (FlyoutPage)ViewLocator.LocateForModel(master);
            var first = view.Detail;
            var detail = new NavigationPage();
            view.Detail = detail;      // takes the first page out of the flyout page, so the navigation page is its parent
            await detail.PushAsync(first, false);
            app.SetNavigationService(new TimeTrackerNavigationPageAdapter(detail));
            ViewModelBinder.Bind(master, view);
            app.MainPage = view;
            if (((IFlyoutPageController)view).CanChangeIsPresented)
                view.IsPresented = true;
            await ScreenExtensions.TryActivateAsync(master);
        }

        /// <summary>The resources the pages name as StaticResource or find by key.</summary>
        private void AddResources()
        {
            Resources.Add("inverseBoolConverter", new InverseBoolConverter());
            Resources.Add("currencyConverter", new CurrencyConverter());
            Resources.Add("stringNullOrEmptyBoolConverter", new StringNullOrEmptyBoolConverter());
            Resources.Add("boolToIntConverter", new BoolToIntConverter());
            Resources.Add("firmStatusOrImageSourceConverter", new FirmStatusOrImageSourceConverter());

            Resources.Add("OpenSansRegular", "OpenSans-Regular");
            Resources.Add("OpenSansSemiBold", "OpenSans-SemiBold");
            Resources.Add("OpenSansItalic", "OpenSans-Italic");
            Resources.Add("BoldFont", "OpenSans-Bold");

            Resources.Add("buttonGrayStyle", ButtonStyle(Theme.COLOR_TEXT_GRAY));
            Resources.Add("buttonGreenStyle", ButtonStyle(Theme.COLOR_BUTTON_GREEN));
            Resources.Add("buttonOrangeStyle", ButtonStyle(Theme.COLOR_BUTTON_ORANGE));
            Resources.Add("buttonRedStyle", ButtonStyle(Theme.COLOR_BUTTON_RED));
            Resources.Add("buttonDarkGrayStyle", ButtonStyle(Theme.COLOR_TEXT_GRAY_DARK));
            Resources.Add("buttonYellowStyle", ButtonStyle(Theme.COLOR_STATUS_PENDING));
            Resources.Add("buttonBlueStyle", ButtonStyle(Theme.COLOR_TEXT_BLUE));

            Resources.Add("labelTitleStyle", LabelStyle(Theme.COLOR_TEXT_BLACK, 22, FontAttributes.Bold));
            Resources.Add("labelEntryTitleStyle", LabelStyle(Theme.COLOR_TEXT_GRAY_DARK, 12, FontAttributes.Bold));
            Resources.Add("labelBlueStyle", LabelStyle(Theme.COLOR_TEXT_BLUE, 14, FontAttributes.None));
            Resources.Add("labelRedStyle", LabelStyle(Theme.COLOR_ERROR_TEXT_RED, 14, FontAttributes.None));
            Resources.Add("MultiCheckListLabelStyle", LabelStyle(Theme.COLOR_TEXT_BLACK, 16, FontAttributes.None));
            Resources.Add("entriesListHeaderStyle", LabelStyle(Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR, 14, FontAttributes.Bold));
        }

        private static Style ButtonStyle(Color color) => new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.BackgroundColorProperty, Value = color },
                new Setter { Property = Button.TextColorProperty, Value = Color.White },
                new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold },
            }
        };

        private static Style LabelStyle(Color color, double size, FontAttributes attributes) => new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = color },
                new Setter { Property = Label.FontSizeProperty, Value = size },
                new Setter { Property = Label.FontAttributesProperty, Value = attributes },
            }
        };
    }
}
