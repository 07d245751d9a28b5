#pragma warning disable RCS1213 // Remove unused member declaration.
namespace TimeTracker.Views
{
    using System.CodeDom.Compiler;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnTheClockTimersView : ContentPage
    {
        [GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ContentPage page;

        [GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ListView entryList;

        /// <summary>
        /// Initializes the component runtime.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(OnTheClockTimersView));
            this.page = this.FindByName<ContentPage>("page");
            this.entryList = this.FindByName<ListView>("entryList");
        }

        /// <summary>
        /// Creates the template for a single sort-by option row.
        /// </summary>
        private DataTemplate CreateSortByItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(11, 1),
                };
                grid.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var selectButton = new Button
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                selectButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ChooseSortByItemCommand", source: this.page));
                selectButton.SetBinding(Button.CommandParameterProperty, ".");
                grid.Children.Add(selectButton);

                return grid;
            });
        }
    }
}
#pragma warning restore RCS1213 // Remove unused member declaration.
