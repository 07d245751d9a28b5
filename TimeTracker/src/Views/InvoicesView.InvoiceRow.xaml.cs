/*
 * Builds, in code, the row that the invoice list shows for each invoice. SetItemTemplate hands
 * CreateInvoiceCell to a DataTemplate, so the list calls it once per cell it needs. Every binding
 * in the row resolves against that row's binding context, using properties such as IsFinalized,
 * ClientName and InvoiceAmount. Converters are fetched by key, from the page's resources first and
 * then from the application's. Small platform switches pick the amount column width and the icon
 * sources.
 */
using System;
using TimeTracker.Controls;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoicesView : ContentPage
    {
        private void SetItemTemplate()
        {
            // DataTemplate(Func<object>) defers creation, so invoicesList must already exist, for
            // example after InitializeComponent, when this runs.
            invoicesList.ItemTemplate = new DataTemplate(CreateInvoiceCell);
        }

        object CreateInvoiceCell()
        {
            var foregroundColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR;
            var dividerColor = Theme.COLOR_GROUPED_LIST_ITEM_LABELS_DIVIDER_COLOR;
            // Any of these can be null when the key is missing. A Binding built with a null
            // converter then passes the raw value straight to the target property.
            var inverseBoolConverter = GetConverter("inverseBoolConverter");
            var currencyConverter = GetConverter("currencyConverter");
            var boolToIntConverter = GetConverter("boolToIntConverter");

            var grid = new Grid
            {
                Padding = new Thickness(10, 5, 5, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Columns: 0 status indicator (auto), 1 client details (takes the remaining width), 2
            // divider, 3 amounts (fixed per platform), 4 divider, 5 arrow.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Fixed rather than Auto, so the amounts line up from row to row whatever their text
            // length.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = AmountColumnWidth() });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var progressControl = new CircularProgressControl
            {
                Margin = new Thickness(10, 0, 5, 0),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40
            };
            // Column 0 is the default. The progress ring and the pre-bill image below share that
            // cell, and their IsVisible bindings both read IsFinalized.
            progressControl.SetBinding(VisualElement.IsVisibleProperty, "IsFinalized");
            progressControl.SetBinding(CircularProgressControl.ProgressProperty, "PaidInPercents");
            grid.Children.Add(progressControl);

            var preBillImage = new Image
            {
                Margin = new Thickness(10, 0, 5, 0),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                Source = PreBillIcon(),
                WidthRequest = 40
            };
            // The same IsFinalized value passes through the inverse converter here, so the image's
            // visibility runs opposite to the progress ring's.
            preBillImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFinalized", converter: inverseBoolConverter));
            grid.Children.Add(preBillImage);

            var detailsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center
            };
            // No row is set, so it stays in row 0, the grid's only row.
            Grid.SetColumn(detailsLayout, 1);

            var clientNameLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 2),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = foregroundColor
            };
            clientNameLabel.SetBinding(Label.TextProperty, "ClientName");
            detailsLayout.Children.Add(clientNameLabel);

            var descriptionLabel = new Label
            {
                FontAttributes = FontAttributes.Italic,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = foregroundColor
            };
            descriptionLabel.SetBinding(Label.TextProperty, "InvoiceDescription");
            detailsLayout.Children.Add(descriptionLabel);

            // The negative top margin pulls the date line up against the description to keep the
            // three-line block compact.
            var dateLabel = new Label
            {
                Margin = new Thickness(0, -4, 0, 0),
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = foregroundColor
            };
            dateLabel.SetBinding(Label.TextProperty, "DateWithInvoiceNumber");
            detailsLayout.Children.Add(dateLabel);
            grid.Children.Add(detailsLayout);

            var firstDivider = new BoxView
            {
                Margin = new Thickness(5, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5,
                Color = dividerColor
            };
            // The 0.5-wide BoxView is a vertical rule. FillAndExpand with the 10-unit vertical
            // margin leaves a gap above and below it.
            Grid.SetColumn(firstDivider, 2);
            grid.Children.Add(firstDivider);

            var amountsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(amountsLayout, 3);

            var amountLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 2),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = foregroundColor
            };
            // The currency converter formats the amount. The paid and owing lines below use the
            // same converter.
            amountLabel.SetBinding(Label.TextProperty, new Binding("InvoiceAmount", converter: currencyConverter));
            amountsLayout.Children.Add(amountLabel);

            var paidLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // This binds Opacity rather than IsVisible, so the paid line keeps its space and the
            // amount column's height does not change with IsFinalized.
            paidLayout.SetBinding(VisualElement.OpacityProperty, new Binding("IsFinalized", converter: boolToIntConverter));

            // The caption is translated once, when the cell is built, and is not bound, so a
            // language change only appears in cells created afterwards.
            var paidCaptionLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("Invoices_Paid"),
                TextColor = foregroundColor
            };
            paidLayout.Children.Add(paidCaptionLabel);

            var paidAmountLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = foregroundColor
            };
            paidAmountLabel.SetBinding(Label.TextProperty, new Binding("PaidAmount", converter: currencyConverter));
            paidLayout.Children.Add(paidAmountLabel);
            amountsLayout.Children.Add(paidLayout);

            var owingLayout = new StackLayout
            {
                Margin = new Thickness(0, -4, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // Same opacity rule as the paid line, driven by IsFinalized.
            owingLayout.SetBinding(VisualElement.OpacityProperty, new Binding("IsFinalized", converter: boolToIntConverter));

            var owingCaptionLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = Translate("Invoices_Owing"),
                TextColor = foregroundColor
            };
            owingLayout.Children.Add(owingCaptionLabel);

            var owingAmountLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = foregroundColor
            };
            owingAmountLabel.SetBinding(Label.TextProperty, new Binding("OwingAmount", converter: currencyConverter));
            owingLayout.Children.Add(owingAmountLabel);
            amountsLayout.Children.Add(owingLayout);
            grid.Children.Add(amountsLayout);

            var secondDivider = new BoxView
            {
                Margin = new Thickness(5, 10, 0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5,
                Color = dividerColor
            };
            Grid.SetColumn(secondDivider, 4);
            grid.Children.Add(secondDivider);

            // The arrow has no bindings and is identical on every row.
            var arrowImage = new Image
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                Source = ArrowIcon(),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            Grid.SetColumn(arrowImage, 5);
            grid.Children.Add(arrowImage);

            // The grid goes in a vertical stack so that a 0.5-high full-width BoxView can sit
            // under it as the row separator.
            var rowLayout = new StackLayout();
            rowLayout.Children.Add(grid);
            rowLayout.Children.Add(new BoxView
            {
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = dividerColor
            });

            // Each cell asks for a fixed height of 80.
            return new ViewCell
            {
                Height = 80,
                View = rowLayout
            };
        }

        /// <summary>
        /// Page resources take precedence. If the page holds the key but the value is not an
        /// IValueConverter, the cast yields null and the application resources are not consulted.
        /// </summary>
        IValueConverter GetConverter(string key)
        {
            object value;
            // Resources is checked for null before use, and Application.Current and its Resources
            // are checked in the same way below.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            return null;
        }

        static string Translate(string key)
        {
            // The extension is called directly with a null service provider, and its result is
            // cast to string, so ProvideValue must cope without one.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        static GridLength AmountColumnWidth()
        {
            // Widths are in device-independent units: Android 70, iOS 100, any other platform 75.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return new GridLength(70);
                case Device.iOS:
                    return new GridLength(100);
                default:
                    return new GridLength(75);
            }
        }

        static string PreBillIcon()
        {
            // UWP loads a file path with its extension. iOS and Android use bare resource names,
            // and the Android name uses underscores in place of the hyphen.
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    return "Images/ic_pre-bill.png";
                case Device.iOS:
                    return "ic_pre-bill";
                case Device.Android:
                    return "ic_pre_bill";
                default:
                    // On any other platform the image gets a null Source and shows nothing.
                    return null;
            }
        }

        static string ArrowIcon()
        {
            // Only UWP gets a path under Images. Every other platform, including ones with no
            // pre-bill icon, gets the same bare resource name.
            return Device.RuntimePlatform == Device.UWP ? "Images/ic_arrow_right_grey.png" : "ic_arrow_right_grey";
        }
    }
}
