/*
 * Builds in code the group-header template for the invoice list. Each header shows the group's Key
 * on the left, and on the right it shows paid and owing totals with captions, formatted through a
 * currency converter. The template is assigned once, but its factory runs for each header cell the
 * list creates, so no header shares controls or bindings with another.
 */
using System;
using TimeTracker.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker.Views 
{
    public partial class InvoicesView : ContentPage
    {
		#region Constructors
        /// <summary>Called by the constructor after InitializeComponent, which creates invoicesList.</summary>
        private void SetGroupHeaderTemplate()
        {
		    // The lambda runs per header, so the converter lookup and every control below are
		    // rebuilt for each one.
		    invoicesList.GroupHeaderTemplate = new DataTemplate(() => {
				object currencyConverter;
				// Looks in the page's resources first and falls back to the application's; if
				// neither holds the key, the converter stays null and the totals bind without
				// conversion.
				if (!Resources.TryGetValue("currencyConverter", out currencyConverter) && Application.Current != null)
					Application.Current.Resources.TryGetValue("currencyConverter", out currencyConverter);

				var keyLabel = new Label
				{
					FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("13"),
					HorizontalOptions = LayoutOptions.Start,
					TextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR,
					VerticalOptions = LayoutOptions.Center				
				};
				// Bindings resolve against the header's binding context, the group object, and
				// read its Key, TotalPaid and TotalOwing properties.
				keyLabel.SetBinding(Label.TextProperty, "Key");

				var totalPaidLabel = new Label
				{
					FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("10"),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR
				};
				// This is a plain reference cast, so a non-null resource that isn't an
				// IValueConverter throws InvalidCastException when the header is built.
				totalPaidLabel.SetBinding(Label.TextProperty, "TotalPaid", converter: (IValueConverter)currencyConverter);

				var totalOwingLabel = new Label
				{
					FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("10"),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR
				};
				totalOwingLabel.SetBinding(Label.TextProperty, "TotalOwing", converter: (IValueConverter)currencyConverter);

				return new ViewCell
				{
					View = new Grid
					{
						BackgroundColor = Theme.COLOR_GROUPED_LIST_HEADER_BACKGROUND,
						ColumnSpacing = 0,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Padding = new OnPlatform<Thickness>()
						{
							Android = new Thickness(16,8),
							WinPhone = new Thickness(10),
							iOS = new Thickness(16,8)
						},
						RowSpacing = 0,
						ColumnDefinitions =
						{
							new ColumnDefinition
							{
								// Column 0 takes whatever width the auto-sized totals column
								// leaves.
								Width = new GridLength(1,GridUnitType.Star)
							},
							new ColumnDefinition
							{
								Width = GridLength.Auto
							}	
						},								
						Children =
						{
							keyLabel,
							{
								new StackLayout
								{
									// The trailing 1, 0 in the initializer places this block at
									// column 1, row 0. The right margin adds 25 units of space
									// beyond the grid padding.
									Margin = new Thickness(0,0,25,0),
									HorizontalOptions = LayoutOptions.EndAndExpand,
									Orientation = StackOrientation.Vertical,
									VerticalOptions = LayoutOptions.Center,
									Children =
									{
										new StackLayout
										{
											HorizontalOptions = LayoutOptions.FillAndExpand,
											Orientation = StackOrientation.Horizontal,
											Children =
											{
												new Label
												{
													// The caption is resolved once, when the cell is
													// built, and assigned as plain text rather than
													// bound.
													FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("10"),
													HorizontalOptions = LayoutOptions.Start,
													LineBreakMode = LineBreakMode.TailTruncation,
													Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Invoices_Paid" }).ProvideValue(null),
													TextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR
												},
												totalPaidLabel
											}
										},
										new StackLayout
										{
											Margin = new Thickness(0,-4,0,0),
											HorizontalOptions = LayoutOptions.FillAndExpand,
											Orientation = StackOrientation.Horizontal,
											Children =
											{
												new Label
												{
													// This row's -4 top margin pulls it up against the
													// paid row to tighten the two-line block.
													FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("10"),
													HorizontalOptions = LayoutOptions.Start,
													LineBreakMode = LineBreakMode.TailTruncation,
													Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Invoices_Owing" }).ProvideValue(null),
													TextColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR
												},
												totalOwingLabel
											}
										}
									}
								},
								1,
								0
							}
						}
					}
				};            
            });
        }
		#endregion
    }
}
