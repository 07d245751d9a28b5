/*
 * Shows a Xamarin.Forms page listing sort-group names, one row per name, each with a bold label
 * covered by a transparent button. The constructor adds a constant entry to
 * TimeCardViewModel.OtcIG.SortGroups, then wraps every name in an ItemGrid for the list. Tapping a
 * row sends that row's item to a command on the page's binding context. Each appearance of the
 * page awaits ContractorOtcLoadCommand.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TimeTracker.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    [XamlFilePath("Views/OnTheClockTimeCardView.xaml")]
    public partial class OnTheClockTimeCardView : ContentPage
    {
        public OnTheClockTimeCardView()
        {
            InitializeComponent();
            itemsList.ItemTemplate = CreateSortGroupTemplate();
            // The entry is added before the loop below, so it gets its own row.
            TimeCardViewModel.OtcIG.SortGroups.Add(Constants.SelectProjectClock);
            var grids = new ObservableCollection<ItemGrid>();
            foreach (var item in TimeCardViewModel.OtcIG.SortGroups)
            {
                grids.Add(new ItemGrid { Name = item });
            }
            itemsList.ItemsSource = grids;
        }


        private DataTemplate CreateSortGroupTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { Padding = new Thickness(11, 1) };
                // Each row's background follows its item's BackgroundColor rather than a fixed
                // color.
                grid.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");

                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(label);

                var button = new Button
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The binding's source is page, so the command is found on the page's
                // BindingContext instead of the row's item.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext.ChooseSortByItemCommand", source: page));
                // "." sends the whole row item as the command parameter.
                button.SetBinding(Button.CommandParameterProperty, ".");
                // Added with no row or column set, so the button sits over the label and takes the
                // row's taps.
                grid.Children.Add(button);

                return grid;
            });
        }


        private async Task ChooseSorting(string type)
        {
            await TimeCardViewModel.ChooseOntheClockSortingCommand(type);
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The load runs on every appearance, not only the first.
            await TimeCardViewModel.ContractorOtcLoadCommand();
        }

    }
}
