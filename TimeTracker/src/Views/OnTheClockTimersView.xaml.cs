/*
 * Builds the On the Clock page in code: a header, a five-button filter strip, a collapsible sort
 * header over its option list, a map row, and a timer list that shares its last row with an empty
 * message. The view model drives everything through bound paths. Taps reach it only as commands
 * wired by AddTapCommand. Row templates are produced on demand by loader objects. The inverse bool
 * converter is copied into page resources before any cell template runs.
 */
using System;
using Caliburn.Micro;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using TimeTracker.Controls;
using TimeTracker.ViewModels;
using Xamarin.Forms;

namespace TimeTracker.Views
{
	/// <summary>
	/// Page that corresponds to the active timers view
	/// </summary>
	public partial class OnTheClockTimersView : ContentPage
	{
		/// <summary>
		/// Active timers view constructor
		/// </summary>
		public OnTheClockTimersView()
		{
			// Builds the whole layout in code; the view model must supply every bound path used
			// here.
			InitializeComponent();
		}

		/// <summary>
		/// Builds the page layout
		/// </summary>
		private void InitializeComponent()
		{
			var inverseBoolConverter = (IValueConverter)Application.Current.Resources["inverseBoolConverter"];
			// The timer cells look the converter up in the page's own resources.
			Resources["inverseBoolConverter"] = inverseBoolConverter;

			var rootGrid = new Grid
			{
				BackgroundColor = Theme.COLOR_PAGE_BACKGROUND,
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			// Header
			var header = new HeaderControl();
			Grid.SetRow(header, 0);
			header.SetBinding(HeaderControl.SearchCommandProperty, "SearchButtonCommand");
			header.SetValue(HeaderControl.ShowAllTimersIconProperty, false);
			header.SetValue(HeaderControl.ShowLocationIconProperty, false);
			header.SetValue(HeaderControl.ShowSearchIconProperty, true);
			header.SetValue(HeaderControl.TextProperty, "On the Clock");
			rootGrid.Children.Add(header);

			// Timer filter buttons
			var filterGrid = new Grid { ColumnSpacing = 0 };
			Grid.SetRow(filterGrid, 1);
			for (int i = 0; i < 5; i++)
			{
				filterGrid.ColumnDefinitions.Add(new ColumnDefinition());
			}
			filterGrid.Children.Add(CreateFilterFrame(0, "AllButtonBackgroundColor", "AllButtonCommand",
				CreateFilterLabel("All", "AllButtonTextColor")));
			filterGrid.Children.Add(CreateFilterFrame(1, "ActiveTimersButtonBackgroundColor", "ActiveTimersButtonCommand",
				CreateFilterContent("Active Timers", "ActiveTimersButtonTextColor", Theme.COLOR_BUTTON_GREEN)));
			filterGrid.Children.Add(CreateFilterFrame(2, "PausedTimersButtonBackgroundColor", "PausedTimersButtonCommand",
				CreateFilterContent("Paused Timers", "PausedTimersButtonTextColor", Theme.COLOR_BUTTON_ORANGE)));
			filterGrid.Children.Add(CreateFilterFrame(3, "StoppedTimersButtonBackgroundColor", "StoppedTimersButtonCommand",
				CreateFilterContent("Stopped Timers", "StoppedTimersButtonTextColor", Theme.COLOR_BUTTON_RED)));
			filterGrid.Children.Add(CreateFilterFrame(4, "NoTimersButtonBackgroundColor", "NoTimersButtonCommand",
				CreateFilterContent("No Timers", "NoTimersButtonTextColor", Color.White)));
			rootGrid.Children.Add(filterGrid);

			// Sort by header
			var sortGrid = new Grid
			{
				Padding = new Thickness(0, 3, 10, 4),
				BackgroundColor = Color.FromHex("#CBCBCB"),
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(sortGrid, 2);
			AddTapCommand(sortGrid, "VisibilitySortByItemsCommand");
			sortGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			sortGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			sortGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			sortGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var expandedImage = new Image
			{
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.Center,
				Source = PlatformImage("Images/ic_expand_more.png", "ic_expand_more"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 30
			};
			Grid.SetRow(expandedImage, 0);
			Grid.SetColumn(expandedImage, 0);
			expandedImage.SetBinding(VisualElement.IsVisibleProperty, "ShowSortItems");
			sortGrid.Children.Add(expandedImage);

			var collapsedImage = new Image
			{
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.Center,
				Source = PlatformImage("Images/ic_arrow_right_grey.png", "ic_arrow_right_grey"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 30
			};
			Grid.SetRow(collapsedImage, 0);
			Grid.SetColumn(collapsedImage, 0);
			collapsedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowSortItems", converter: inverseBoolConverter));
			sortGrid.Children.Add(collapsedImage);

			var sortByLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 16,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(sortByLabel, 0);
			Grid.SetColumn(sortByLabel, 1);
			sortByLabel.SetBinding(Label.TextProperty, "CurrentSortByLabel");
			sortGrid.Children.Add(sortByLabel);

			var orderLabel = new Label
			{
				FontSize = 12,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Theme.COLOR_TEXT_BLUE,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(orderLabel, 1);
			Grid.SetColumn(orderLabel, 1);
			var orderText = new FormattedString();
			orderText.Spans.Add(new Span { Text = "(" });
			var orderSpan = new Span { TextDecorations = TextDecorations.Underline };
			orderSpan.SetBinding(Span.TextProperty, "OrderLabel");
			orderText.Spans.Add(orderSpan);
			orderText.Spans.Add(new Span { Text = ")" });
			orderLabel.FormattedText = orderText;
			AddTapCommand(orderLabel, "OrderCommand");
			sortGrid.Children.Add(orderLabel);
			rootGrid.Children.Add(sortGrid);

			// Sort options
			var sortItemsLayout = new StackLayout { Spacing = 0 };
			Grid.SetRow(sortItemsLayout, 3);
			sortItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "SortItems");
			sortItemsLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowSortItems");
			var sortItemTemplate = new DataTemplate();
			var sortItemTemplateLoader = new SortItemTemplateLoader
			{
				parentValues = new object[] { sortItemTemplate, sortItemsLayout, rootGrid, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)sortItemTemplate).LoadTemplate = sortItemTemplateLoader.LoadDataTemplate;
			BindableLayout.SetItemTemplate(sortItemsLayout, sortItemTemplate);
			rootGrid.Children.Add(sortItemsLayout);

			// Map button
			var mapLayout = new StackLayout
			{
				Padding = new Thickness(30, 9),
				BackgroundColor = Color.FromHex("#E6E7E8"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(mapLayout, 4);
			mapLayout.SetBinding(VisualElement.IsVisibleProperty, "IsMapButtonVisible");
			AddTapCommand(mapLayout, "ShowMapForAllCommand");
			var mapLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				TextColor = Color.FromHex("#4A4A4A"),
				VerticalOptions = LayoutOptions.Center
			};
			mapLabel.SetBinding(Label.TextProperty, "OpenMapLabel");
			mapLayout.Children.Add(mapLabel);
			rootGrid.Children.Add(mapLayout);

			// Entries
			entryList = new ListView
			{
				BackgroundColor = Color.Transparent,
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.None,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(entryList, 5);
			entryList.SetBinding(VisualElement.IsVisibleProperty, "HasItems");
			entryList.SetBinding(ListView.ItemsSourceProperty, "Entries");
			var entryTemplate = new DataTemplate();
			var entryTemplateLoader = new EntryTemplateLoader
			{
				parentValues = new object[] { entryTemplate, entryList, rootGrid, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)entryTemplate).LoadTemplate = entryTemplateLoader.LoadDataTemplate;
			entryList.ItemTemplate = entryTemplate;
			rootGrid.Children.Add(entryList);

			// Empty message
			var emptyLabel = new Label
			{
				FontSize = 18,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex("#545454"),
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(emptyLabel, 5);
			emptyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems", converter: inverseBoolConverter));
			emptyLabel.SetBinding(Label.TextProperty, "EmptyMessage");
			rootGrid.Children.Add(emptyLabel);

			page = this;
			var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
			Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("page", this);
			if (StyleId == null)
			{
				StyleId = "page";
			}
			nameScope.RegisterName("entryList", entryList);
			if (entryList.StyleId == null)
			{
				entryList.StyleId = "entryList";
			}

			BackgroundColor = Theme.COLOR_PAGE_HEADER;
			Content = rootGrid;
		}

		/// <summary>
		/// Creates a bordered filter button frame
		/// </summary>
		private static Frame CreateFilterFrame(int column, string backgroundColorPath, string commandPath, View content)
		{
			// Zero padding lets the caption or caption-and-bar grid fill the frame right up to its
			// grey border.
			var frame = new Frame
			{
				Padding = new Thickness(0),
				BorderColor = Color.FromHex("#A8A8A8"),
				CornerRadius = 0,
				HasShadow = false
			};
			// The column must be 0 to 4 to land in one of the filter strip's five equal star
			// columns.
			Grid.SetColumn(frame, column);
			// Background color is bound by path, so the view model decides which filter looks
			// selected.
			frame.SetBinding(VisualElement.BackgroundColorProperty, backgroundColorPath);
			// The recognizer sits on the frame, so a tap anywhere inside the button, caption
			// included, runs the command.
			AddTapCommand(frame, commandPath);
			frame.Content = content;
			return frame;
		}

		/// <summary>
		/// Creates the caption of a filter button
		/// </summary>
		private static Label CreateFilterLabel(string text, string textColorPath)
		{
			var label = new Label
			{
				FontSize = 12,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = text,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The text color comes from its own bound path, so the view model can restyle the
			// selected caption along with its background.
			label.SetBinding(Label.TextColorProperty, textColorPath);
			return label;
		}

		/// <summary>
		/// Creates a filter button caption with a colored status bar below it
		/// </summary>
		private static Grid CreateFilterContent(string text, string textColorPath, Color barColor)
		{
			var grid = new Grid { RowSpacing = 0 };
			// The 0.7/0.3 star split gives the caption 70% of the button height and the status bar
			// 30%.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.7, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.3, GridUnitType.Star) });

			var label = CreateFilterLabel(text, textColorPath);
			Grid.SetRow(label, 0);
			grid.Children.Add(label);

			// On Android the status bar is inset by one unit on each side. Other platforms draw it
			// edge to edge.
			var bar = new BoxView
			{
				Margin = Device.RuntimePlatform == Device.Android ? new Thickness(1, 0) : new Thickness(0),
				BackgroundColor = barColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(bar, 1);
			grid.Children.Add(bar);
			return grid;
		}

		/// <summary>
		/// Adds a single tap recognizer bound to the given command
		/// </summary>
		private static void AddTapCommand(View view, string commandPath)
		{
			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// The command is resolved from the binding context, so a wrong path leaves the tap
			// silently inert.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
			// Each call adds a new recognizer, so calling this twice on one view would fire the
			// command twice per tap.
			view.GestureRecognizers.Add(tap);
		}

		/// <summary>
		/// Picks the image source for the current platform
		/// </summary>
		private static ImageSource PlatformImage(string uwpPath, string defaultName)
		{
			// On UWP the source is a relative image path; other platforms resolve a bare resource
			// name, so both arguments must name the same image.
			return Device.RuntimePlatform == Device.UWP ? uwpPath : defaultName;
		}
	}
}
