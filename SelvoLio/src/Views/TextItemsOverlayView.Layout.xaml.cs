/*
 * Constructs the text-items overlay entirely in code: CreateResources fills a dictionary of
 * colours, converters, icon glyphs and styles, and InitializeComponent assigns it to Resources
 * before building any control that looks keys up in it. The tree is a rounded Border around a
 * three-row grid. The rows are a 60-unit header with an options button, a double-tappable title
 * and a close button; a message label whose visibility is converted from Message; and a
 * CollectionView of text items filling the remaining height. An options overlay with a print entry
 * spans rows 1 and 2, and a busy panel spans all three. Both are added after the content, so the
 * Grid draws them on top whenever their bound visibility is true. Bindings name properties and
 * commands of whatever BindingContext the view receives, and ThemeSetter, State and
 * CommonStatesSetter compose the theme-aware setters and visual states that the styles share.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using CommunityToolkit.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

[XamlFilePath("Views\\Common\\Overlays\\TextItemsOverlayView.xaml")]
[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class TextItemsOverlayView : ContentView
{
	/// <summary>
	/// Builds the whole view tree in code instead of loading XAML. Resources must be assigned
	/// first, because every Resources[...] lookup below throws KeyNotFoundException if a key is
	/// missing from CreateResources.
	/// </summary>
	private void InitializeComponent()
	{
		Resources = CreateResources();

		var border = new Border
		{
			HorizontalOptions = LayoutOptions.Fill,
			MaximumWidthRequest = 360d,
			MinimumHeightRequest = 240d,
			StrokeThickness = 1d,
			VerticalOptions = LayoutOptions.Center,
			StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) }
		};
		border.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime, (IValueConverter)Resources["StringToBrushConverter"]));
		border.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

		var mainGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(new GridLength(60d, GridUnitType.Absolute)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)
			}
		};
		mainGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

		var headerGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(60d, GridUnitType.Absolute)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(60d, GridUnitType.Absolute))
			}
		};
		headerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));

		var optionsButton = new Button
		{
			Padding = new Thickness(6d),
			BackgroundColor = Colors.Transparent
		};
		optionsButton.SetBinding(Button.CommandProperty, new Binding("OptionsCommand"));
		optionsButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("OptionsEnabled"));
		optionsButton.Style = (Style)Resources["HeaderButtonStyle"];
		var menuIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = (string)Resources["IconMenu"],
			Size = 32d
		};
		menuIcon.SetBinding(FontImageSource.ColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
		optionsButton.ImageSource = menuIcon;
		headerGrid.Children.Add(optionsButton);

		var titleLabel = new Label
		{
			FontAutoScalingEnabled = true,
			LineBreakMode = LineBreakMode.NoWrap,
			Style = (Style)Resources["LabelDialogTitleStyle"]
		};
		Grid.SetColumn(titleLabel, 1);
		titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneTime));
		titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
		var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
		titleLabel.GestureRecognizers.Add(titleTap);
		headerGrid.Children.Add(titleLabel);

		var closeButton = new Button
		{
			BackgroundColor = Colors.Transparent
		};
		Grid.SetColumn(closeButton, 2);
		closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
		closeButton.Style = (Style)Resources["HeaderButtonStyle"];
		var closeIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = (string)Resources["IconClose"],
			Size = 32d
		};
		closeIcon.SetBinding(FontImageSource.ColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
		closeButton.ImageSource = closeIcon;
		headerGrid.Children.Add(closeButton);
		mainGrid.Children.Add(headerGrid);

		var messageLabel = new Label
		{
			Margin = new Thickness(16d, 10d, 16d, 0d),
			HorizontalTextAlignment = TextAlignment.Center,
			LineBreakMode = LineBreakMode.WordWrap
		};
		Grid.SetRow(messageLabel, 1);
		messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Message", BindingMode.OneTime, (IValueConverter)Resources["StringNullOrEmptyToBoolConverter"]));
		messageLabel.SetBinding(Label.TextProperty, new Binding("Message", BindingMode.OneTime));
		messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
		mainGrid.Children.Add(messageLabel);

		var textItemsView = new CollectionView
		{
			Margin = new Thickness(2d, 0d, 2d, 0d),
			SelectionMode = SelectionMode.Single,
			VerticalOptions = LayoutOptions.Fill
		};
		Grid.SetRow(textItemsView, 2);
		textItemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("TextItemsModel.DisplayedTextItems"));
		if (Application.Current != null && Application.Current.Resources.TryGetValue("TextItemDataTemplate", out var itemTemplate))
		{
			textItemsView.ItemTemplate = itemTemplate as DataTemplate;
		}
		mainGrid.Children.Add(textItemsView);

		var optionsOverlay = new Grid();
		Grid.SetRow(optionsOverlay, 1);
		Grid.SetRowSpan(optionsOverlay, 2);
		optionsOverlay.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resources["OpacityLight"], (Color)Resources["OpacityDark"]);
		optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("OptionsVisible"));
		var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OptionsCommand"));
		optionsOverlay.GestureRecognizers.Add(overlayTap);

		var menuGrid = new Grid
		{
			HorizontalOptions = LayoutOptions.Start,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(200d, GridUnitType.Absolute))
			},
			Style = (Style)Resources["MenuGrid"],
			WidthRequest = 240d
		};

		var menuStack = new StackLayout
		{
			Margin = new Thickness(10d)
		};
		Grid.SetRow(menuStack, 0);

		var printOption = new ContentView
		{
			Padding = new Thickness(0d),
			HeightRequest = 60d
		};
		printOption.Behaviors.Add(new PressTouchBehavior());
		var printTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		printTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PrintCommand"));
		printOption.GestureRecognizers.Add(printTap);

		var printGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(48d, GridUnitType.Absolute)),
				new ColumnDefinition(GridLength.Star)
			}
		};
		var printImage = new Image();
		printImage.SetAppTheme<ImageSource>(Image.SourceProperty, ImageSource.FromFile("imprimante_noir.png"), ImageSource.FromFile("imprimante_blanc.png"));
		printImage.Style = (Style)Resources["ImageMenuOption"];
		printGrid.Children.Add(printImage);
		var printLabel = new Label
		{
			Style = (Style)Resources["LabelMenuOption"],
			Text = global::SelvoLio.Resources.Languages.AppRes.Print
		};
		printGrid.Children.Add(printLabel);
		printOption.Content = printGrid;
		menuStack.Children.Add(printOption);
		menuGrid.Children.Add(menuStack);
		optionsOverlay.Children.Add(menuGrid);
		mainGrid.Children.Add(optionsOverlay);

		var busyGrid = new Grid
		{
			BackgroundColor = Colors.Transparent
		};
		Grid.SetRowSpan(busyGrid, 3);
		busyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

		var busyStack = new StackLayout
		{
			VerticalOptions = LayoutOptions.Center
		};
		var busyLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			TextColor = Colors.Silver
		};
		busyLabel.SetBinding(Label.TextProperty, new Binding("BusyMessage"));
		busyStack.Children.Add(busyLabel);

		var busyIndicator = new ActivityIndicator
		{
			HeightRequest = 100d,
			WidthRequest = 100d,
			Color = Colors.Silver
		};
		busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
		busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
		busyStack.Children.Add(busyIndicator);
		busyGrid.Children.Add(busyStack);
		mainGrid.Children.Add(busyGrid);

		border.Content = mainGrid;
		Content = border;
	}

	/// <summary>
	/// Keyed entries are looked up by name in InitializeComponent. Entries added without a key
	/// become implicit styles for every Label, Grid, Border and Button in this view that sets no
	/// explicit Style (the constructor adds the ActivityIndicator's).
	/// </summary>
	private static ResourceDictionary CreateResources()
	{
		// The grey ramp runs from light (gray050, 241) to dark (gray950, 20), and the theme
		// setters below take their light and dark values from pairs in it. For example, the
		// implicit Label style uses gray900 text in the light theme and white in the dark theme.
		var gray050 = Color.FromRgb(241, 241, 241);
		var gray100 = Color.FromRgb(225, 225, 225);
		var gray200 = Color.FromRgb(200, 200, 200);
		var gray300 = Color.FromRgb(172, 172, 172);
		var gray400 = Color.FromRgb(145, 145, 145);
		var gray500 = Color.FromRgb(110, 110, 110);
		var gray600 = Color.FromRgb(64, 64, 64);
		var gray750 = Color.FromRgb(48, 48, 48);
		var gray900 = Color.FromRgb(33, 33, 33);
		var gray950 = Color.FromRgb(20, 20, 20);
		var white = Colors.White;
		var black = Colors.Black;
		// Alpha 64 of 255 is about 25% black, laid over the button while it is pressed.
		var ripple = Color.FromRgba(0, 0, 0, 64);
		// primary has the same RGB as gray600, so "Primary" and "Gray600" resolve to equal
		// colours. The constructor's ActivityIndicator style reads "Primary" and "White" from this
		// dictionary, so both keys must stay here.
		var primary = Color.FromRgb(64, 64, 64);
		const string defaultFontFamily = "OpenSansRegular";
		const string titleFontFamily = "NunitoRegular";
		// These three sizes (14, 18 and 22) feed the OnIdiom choices in the title and menu label
		// styles, and the fixed size in the implicit Label and Button styles.
		const double fontSizeNormal = 14d;
		const double fontSizeLarge = 22d;
		const double fontSizeMedium = 18d;

		// Every lookup in InitializeComponent casts the stored value to IValueConverter, string,
		// Color or Style. Each entry's type must therefore match its cast, and each key may be
		// added only once, since Add throws on a duplicate.
		var resources = new ResourceDictionary();
		resources.Add("StringToBrushConverter", new StringToBrushConverter());
		// These glyph strings are drawn with the MaterialIcons font by the header buttons'
		// FontImageSource, not shown as readable text.
		resources.Add("IconMenu", "\uE5D2");
		resources.Add("IconClose", "\uE5CD");
		resources.Add("StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter());
		// Alpha 136 of 255 is about 53% black behind the side menu in the light theme, and 153 of
		// 255 is 60% in the dark theme.
		resources.Add("OpacityLight", Color.FromRgba(0, 0, 0, 136));
		resources.Add("OpacityDark", Color.FromRgba(0, 0, 0, 153));

		// The row span of 2 and column 0 place the icon in the first column of the print grid. The
		// label style takes column 1, so neither element sets Grid.Column itself.
		var imageMenuOption = new Style(typeof(Image));
		imageMenuOption.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
		imageMenuOption.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 2 });
		imageMenuOption.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
		// The 36-unit icon sits inside the 48-unit first column of the print grid, which leaves 12
		// units of slack beside it.
		imageMenuOption.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
		imageMenuOption.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d });
		resources.Add("ImageMenuOption", imageMenuOption);

		// The Gray, Primary, White and Ripple entries are also read by key and cast to Color by
		// the style builders that run on this view's Resources after InitializeComponent. Changing
		// any of them to a non-Color value makes those casts throw.
		resources.Add("DefaultFontFamily", defaultFontFamily);
		resources.Add("FontSizeNormal", fontSizeNormal);
		resources.Add("Gray300", gray300);
		resources.Add("Gray600", gray600);
		resources.Add("Gray900", gray900);
		resources.Add("White", white);
		resources.Add("Gray200", gray200);
		resources.Add("Gray500", gray500);
		resources.Add("Black", black);
		resources.Add("Gray100", gray100);
		resources.Add("Gray400", gray400);
		resources.Add("Gray950", gray950);
		resources.Add("Ripple", ripple);
		resources.Add("Primary", primary);
		resources.Add("FontSizeLarge", fontSizeLarge);
		resources.Add("FontSizeMedium", fontSizeMedium);
		resources.Add("TitleFontFamily", titleFontFamily);
		resources.Add("Gray050", gray050);
		resources.Add("Gray750", gray750);

		// This keyed style serves the options and close buttons. Their local values outrank its
		// setters, so both keep the transparent background they set themselves. The options button
		// also keeps its own padding of 6, while the close button gets the style's padding of 0.
		var headerButtonStyle = new Style(typeof(Button));
		headerButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
		headerButtonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
		headerButtonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
		headerButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
		headerButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
		headerButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = gray200 });
		headerButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
		// The Disabled and Pressed states must sit beside a Normal state, which CommonStatesSetter
		// adds, so that leaving a state restores the style's base values.
		headerButtonStyle.Setters.Add(CommonStatesSetter(
			State("Disabled",
				ThemeSetter(Button.TextColorProperty, gray950, gray200),
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent }),
			State("Pressed",
				ThemeSetter(Button.TextColorProperty, gray950, gray200),
				ThemeSetter(VisualElement.BackgroundColorProperty, ripple, ripple))));
		resources.Add("HeaderButtonStyle", headerButtonStyle);

		// The title label names this style explicitly, so the implicit Label style never reaches
		// it. Its text colour comes only from the ColorPalette.OnPrimary binding.
		var labelDialogTitleStyle = new Style(typeof(Label));
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = titleFontFamily });
		// OnIdiom is resolved once, when this method runs, and the cast stores a plain double. The
		// title font therefore does not change if the idiom is read differently later; a phone
		// gets 18 and anything else gets 22.
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = fontSizeLarge, Phone = fontSizeMedium, Tablet = fontSizeLarge } });
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		resources.Add("LabelDialogTitleStyle", labelDialogTitleStyle);

		// The 240-unit side menu gets gray050 in the light theme and gray750 in the dark theme,
		// which sets it apart from the translucent black overlay behind it.
		var menuGridStyle = new Style(typeof(Grid));
		menuGridStyle.Setters.Add(ThemeSetter(VisualElement.BackgroundColorProperty, gray050, gray750));
		menuGridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		menuGridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
		resources.Add("MenuGrid", menuGridStyle);

		// Column 1 places the option text in the star column of the print grid, to the right of
		// the 48-unit icon column.
		var labelMenuOption = new Style(typeof(Label));
		labelMenuOption.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily });
		labelMenuOption.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
		labelMenuOption.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
		labelMenuOption.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		labelMenuOption.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		// Only Phone is overridden, so a tablet and a desktop both get 18, and a phone gets 14.
		labelMenuOption.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = fontSizeMedium, Phone = fontSizeNormal } });
		resources.Add("LabelMenuOption", labelMenuOption);

		// The message label binds TextColor to ColorPalette.OnSurface, and the busy label sets
		// Silver locally. Both local values outrank this style's colour, so those labels take only
		// its font, padding, margin and size from it.
		var labelStyle = new Style(typeof(Label));
		labelStyle.Setters.Add(ThemeSetter(Label.TextColorProperty, gray900, white));
		labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily });
		labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
		labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });
		labelStyle.Setters.Add(CommonStatesSetter(
			State("Disabled",
				ThemeSetter(Label.TextColorProperty, gray300, gray600))));
		// No key is given, so this becomes the implicit Label style. The title and menu labels use
		// explicit styles and do not pick it up; the message and busy labels do.
		resources.Add(labelStyle);

		var gridStyle = new Style(typeof(Grid));
		gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
		gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		// The implicit Grid style zeroes spacing so that the fixed 60-unit rows and columns in the
		// header add up exactly. The menu grid uses its own explicit style and loses these
		// setters.
		resources.Add(gridStyle);

		// The outer border sets a RoundRectangle with radius 10 and binds Stroke to
		// ColorPalette.Primary. Those local values override this style's plain Rectangle and theme
		// stroke, leaving only the margin and the thickness of 1 from here.
		var borderStyle = new Style(typeof(Border));
		borderStyle.Setters.Add(ThemeSetter(Border.StrokeProperty, gray200, gray500));
		borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
		borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
		resources.Add(borderStyle);

		// This is the implicit Button style, with a grey fill, a corner radius of 8 and padding of
		// 10. Buttons that name a Style explicitly, like the two header buttons, do not receive
		// any of it.
		var buttonStyle = new Style(typeof(Button));
		buttonStyle.Setters.Add(ThemeSetter(Button.TextColorProperty, black, white));
		buttonStyle.Setters.Add(ThemeSetter(VisualElement.BackgroundColorProperty, gray100, gray600));
		buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily });
		buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal });
		buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
		buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
		buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		// A disabled button shows gray400 text on gray200 in the light theme and gray200 on
		// gray600 in the dark theme. A pressed button shows the translucent ripple in both themes,
		// under gray950 text in the light theme or gray200 text in the dark theme.
		buttonStyle.Setters.Add(CommonStatesSetter(
			State("Disabled",
				ThemeSetter(Button.TextColorProperty, gray400, gray200),
				ThemeSetter(VisualElement.BackgroundColorProperty, gray200, gray600)),
			State("Pressed",
				ThemeSetter(Button.TextColorProperty, gray950, gray200),
				ThemeSetter(VisualElement.BackgroundColorProperty, ripple, ripple))));
		resources.Add(buttonStyle);

		return resources;
	}

	/// <summary>
	/// Wraps the colour pair in an AppThemeColor binding, so the value follows light and dark theme
	/// changes while the app runs, not only at creation.
	/// </summary>
	private static Setter ThemeSetter(BindableProperty property, Color light, Color dark) =>
		new Setter { Property = property, Value = new AppThemeColor { Light = light, Dark = dark }.GetBinding() };

	/// <summary>
	/// Setters are added in argument order. If the same property appears twice, the later setter is
	/// the one the state applies.
	/// </summary>
	private static VisualState State(string name, params Setter[] setters)
	{
		var state = new VisualState { Name = name };
		foreach (var setter in setters)
		{
			state.Setters.Add(setter);
		}
		return state;
	}

	/// <summary>
	/// The group must be named CommonStates and contain Normal, Disabled and Pressed, because the
	/// visual state manager switches among those names. Each call builds a new group list, so
	/// styles do not share state objects.
	/// </summary>
	private static Setter CommonStatesSetter(params VisualState[] states)
	{
		var commonStates = new VisualStateGroup { Name = "CommonStates" };
		commonStates.States.Add(new VisualState { Name = "Normal" });
		foreach (var state in states)
		{
			commonStates.States.Add(state);
		}
		// The group list is wrapped in a Setter, so the states apply to any control the style
		// reaches without that control declaring them itself.
		return new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { commonStates } };
	}
}
