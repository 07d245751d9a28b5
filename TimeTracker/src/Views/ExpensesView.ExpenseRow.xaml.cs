/*
 * Builds, in code, the Xamarin.Forms ViewCell that shows one expense in the expenses list. A
 * five-column grid holds a selector in column 0, the employee, client, type and offline text in
 * column 1, a thin divider, the total cost and a status color strip, and a hairline below the grid
 * separates rows. Item-level bindings read the row's expense, while page-level ones read flags and
 * commands from the page's view model. ByPlatform picks sizes and margins per platform, and
 * GetConverter finds value converters by key. root must be set before LoadDataTemplate runs,
 * because both the root-sourced bindings and GetConverter read it.
 */
using Caliburn.Micro;
using TimeTracker.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using TimeTracker.Controls;

namespace TimeTracker.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExpensesView : ContentPage
	{
		/// <summary>
		/// Builds one expense row in code. Bindings without a source resolve against the row's
		/// item; bindings with source: root go through the page's BindingContext, so page-level
		/// flags apply to every row.
		/// </summary>
		private sealed class ExpenseItemTemplateLoader
		{
			internal ExpensesView root;
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				// The two theme colors are read once per row and shared by all labels and dividers
				// built below.
				var itemColor = Theme.COLOR_GROUPED_LIST_ITEM_FOREGROUND_COLOR;
				var dividerColor = Theme.COLOR_GROUPED_LIST_ITEM_LABELS_DIVIDER_COLOR;

				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					Margin = ByPlatform(new Thickness(0), new Thickness(0, 0, 12.5, 0), new Thickness(0))
				};
				// The column order is auto selector, star details, auto divider, fixed-width cost
				// and auto status strip, so the details column absorbs whatever width is left.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				// A fixed cost column (90 on Android and UWP, 100 on iOS) keeps totals lined up
				// across rows whatever their text length.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ByPlatform(new GridLength(90), new GridLength(90), new GridLength(100)) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var placeholderImage = new Image
				{
					HeightRequest = 25,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 25,
					Margin = new Thickness(20, 2, 6, 0),
					Source = ByPlatform("ic_expense_nocheck_placeholder.png", "Images/ic_expense_nocheck_placeholder.png", "ic_expense_nocheck_placeholder.png")
				};
				// The placeholder and the checkbox are both added without Grid.SetColumn, so they
				// share column 0. Each binds its visibility to the same page flag
				// IsAllFilterSelected, the checkbox through the converter stored under
				// inverseBoolConverter.
				placeholderImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsAllFilterSelected", source: root));
				grid.Children.Add(placeholderImage);

				var checkBox = new CheckBoxControl
				{
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = ByPlatform(30d, 25d, 30d),
					WidthRequest = ByPlatform(30d, 25d, 30d),
					VerticalOptions = LayoutOptions.Center,
					Margin = ByPlatform(new Thickness(16, 2, 6, 0), new Thickness(10, 2, 0, 0), new Thickness(16, 2, 6, 0))
				};
				// TwoWay lets a tap on the checkbox write back into the item's IsChecked, not just
				// display it.
				checkBox.SetBinding(CheckBoxControl.IsCheckedProperty, new Binding("IsChecked", BindingMode.TwoWay));
				checkBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsAllFilterSelected", converter: GetConverter("inverseBoolConverter"), source: root));
				// The command comes from the page's view model, so every row reports its tap to
				// the same handler.
				checkBox.SetBinding(CheckBoxControl.ItemCheckedCommandProperty, new Binding("BindingContext.SingleCheckboxTapCommand", source: root));
				grid.Children.Add(checkBox);

				var detailsStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0,
					VerticalOptions = LayoutOptions.Center
				};
				// The details stack goes in the star column, and its labels use tail truncation so
				// long names shorten instead of pushing the cost column aside.
				Grid.SetColumn(detailsStack, 1);

				var employeeLabel = new Label
				{
					FontSize = 13,
					HorizontalOptions = LayoutOptions.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = itemColor,
					VerticalOptions = LayoutOptions.Start
				};
				// The employee name is shown only while the page's IsTeamManaging flag is true.
				employeeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsTeamManaging", source: root));
				employeeLabel.SetBinding(Label.TextProperty, new Binding("EmployeeName"));
				detailsStack.Children.Add(employeeLabel);

				var clientStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center
				};

				var clientLabel = new Label
				{
					FontAttributes = FontAttributes.Italic,
					FontSize = 12,
					HorizontalOptions = LayoutOptions.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = itemColor,
					VerticalOptions = LayoutOptions.Center
				};
				clientLabel.SetBinding(Label.TextProperty, new Binding("ClientName"));
				clientStack.Children.Add(clientLabel);

				var separatorLabel = new Label
				{
					FontSize = 12,
					HorizontalOptions = LayoutOptions.Start,
					Text = "-",
					TextColor = itemColor,
					VerticalOptions = LayoutOptions.Center
				};
				// The dash and the expense type both bind to HasAttachedActivity, so they appear
				// or disappear together and no lone dash is left after the client name.
				separatorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAttachedActivity"));
				clientStack.Children.Add(separatorLabel);

				var expenseTypeLabel = new Label
				{
					FontAttributes = FontAttributes.Italic,
					FontSize = 12,
					HorizontalOptions = LayoutOptions.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = itemColor,
					VerticalOptions = LayoutOptions.Center
				};
				expenseTypeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAttachedActivity"));
				expenseTypeLabel.SetBinding(Label.TextProperty, new Binding("ExpenseTypeName"));
				clientStack.Children.Add(expenseTypeLabel);

				detailsStack.Children.Add(clientStack);

				var offlineStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.Start,
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					VerticalOptions = LayoutOptions.Center
				};

				var offlineLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					FontSize = 8,
					HorizontalOptions = LayoutOptions.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Common_Offline" }).ProvideValue(null),
					TextColor = itemColor,
					VerticalOptions = LayoutOptions.Center
				};
				offlineLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOffline"));
				offlineStack.Children.Add(offlineLabel);

				detailsStack.Children.Add(offlineStack);
				grid.Children.Add(detailsStack);

				var columnDivider = new BoxView
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 1,
					Color = dividerColor,
					Margin = new Thickness(2, 10, 2, 10)
				};
				Grid.SetColumn(columnDivider, 2);
				grid.Children.Add(columnDivider);

				var totalCostLabel = new Label
				{
					Margin = new Thickness(0, 0, 5, 0),
					FontSize = 15,
					HorizontalOptions = LayoutOptions.End,
					TextColor = itemColor,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(totalCostLabel, 3);
				// TotalCost is shown as text produced by the converter registered under
				// currencyConverter.
				totalCostLabel.SetBinding(Label.TextProperty, new Binding("TotalCost", converter: GetConverter("currencyConverter")));
				grid.Children.Add(totalCostLabel);

				var statusBox = new BoxView
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					WidthRequest = 7,
					Margin = ByPlatform(new Thickness(2, 0, 0, 0), new Thickness(4, 0, 0, 0), new Thickness(2, 0, 0, 0))
				};
				Grid.SetColumn(statusBox, 4);
				// The 7-wide strip takes its color from the item's StatusColor and is shown only
				// when the page's ShowStatusPicker flag is set.
				statusBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowStatusPicker", source: root));
				statusBox.SetBinding(BoxView.ColorProperty, new Binding("StatusColor"));
				grid.Children.Add(statusBox);

				var rowStack = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0
				};
				// Zero spacing in the outer stack places the 0.5-high divider directly under the
				// grid.
				rowStack.Children.Add(grid);

				var rowDivider = new BoxView
				{
					HeightRequest = 0.5,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.End,
					Color = dividerColor
				};
				rowStack.Children.Add(rowDivider);

				// The cell is returned as object, so callers cast the result themselves.
				return new ViewCell { View = rowStack };
			}

			private IValueConverter GetConverter(string key)
			{
				// Page resources are checked first, so a converter defined on the page overrides
				// one with the same key in Application.Current.Resources. A key found in neither
				// place fails at the application-level indexer.
				if (root.Resources != null && root.Resources.TryGetValue(key, out var converter))
					return (IValueConverter)converter;
				return (IValueConverter)Application.Current.Resources[key];
			}

			/// <summary>
			/// Arguments are ordered Android, UWP, then iOS, and any platform other than Android or
			/// UWP gets the third value; ByPlatform(30d, 25d, 30d) gives 25 on UWP and 30
			/// elsewhere.
			/// </summary>
			private static T ByPlatform<T>(T android, T uwp, T iOS)
			{
				switch (Device.RuntimePlatform)
				{
					case Device.Android:
						return android;
					case Device.UWP:
						return uwp;
					default:
						return iOS;
				}
			}
		}
	}
}
