/*
 * Builds the whole page in code: a resource dictionary of colours, fonts and styles, then a header
 * with a back button and a double-tap title, and a body that layers a loading overlay over the
 * WebView. The header, the title and the WebView source all bind to the view model's WebViewUrl,
 * and the header hides when its HideNavigationBar is true. ThemeBinding gives styles light or dark
 * values by binding to the application's requested theme. OnAppearing re-arms the navigation
 * handlers that OnDisappearing removes, and the hardware back button is always consumed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using SelvoLio.Converters;
using SelvoLio.ViewModels;

using Microsoft.Extensions.Logging;

using MudBlazor;
using Page = Microsoft.Maui.Controls.Page;

namespace SelvoLio.Views;

/// <summary>
/// Code-behind pour la WebViewView (Page - écran fullscreen standard)
/// </summary>
public partial class WebViewView : ContentPage
{
    /// <summary>
    /// Assigned only by the constructor that takes a logger, after the chained constructor has
    /// already built and bound the page.
    /// </summary>
    private readonly ILogger<WebViewView> _logger;

    /// <summary>
    /// Created by InitializeComponent; the navigation handlers and the speech-end script call all
    /// go through this instance.
    /// </summary>
    private Microsoft.Maui.Controls.WebView WebView;
    /// <summary>
    /// Shown when a trusted navigation starts and hidden when any navigation completes, whether it
    /// succeeded or not.
    /// </summary>
    private Grid LoadingOverlay;
    private ActivityIndicator LoadingIndicator;

    // The container takes this constructor (it has the most parameters it can give): the page is
    // built, bound and wired by the one of WebViewView.xaml.cs.
    public WebViewView(WebViewViewModel viewModel, ILogger<WebViewView> logger) : this(viewModel)
    {
        _logger = logger;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // OnDisappearing unwires the navigation checks, so they are wired again on each return to
        // the page; each is removed first, so the constructor's wiring is never doubled.
        WebView.Navigating -= OnWebViewNavigating;
        WebView.Navigating += OnWebViewNavigating;
        WebView.Navigated -= OnWebViewNavigated;
        WebView.Navigated += OnWebViewNavigated;
        Shell.Current.ForceLayout();
        // The constructor always sets a WebViewViewModel, so this cast holds unless BindingContext
        // is replaced elsewhere.
        var viewModel = (WebViewViewModel)BindingContext;
        viewModel.NotifyPageName();
        try
        {
            // The lambda is not awaited, so exceptions thrown inside it stay in the discarded
            // task; this catch only sees failures raised while scheduling it.
            var _ = MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await viewModel.EnsureNavigationBarHiddenAsync();
            });
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error occurred when masking the navigation bar.");
        }
    }

    /// <summary>
    /// Returning true consumes the hardware back press, so leaving the page goes only through
    /// GoBackwardCommand in the header.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        // Empêcher la navigation arrière native de WebKit
        // On désactive les boutons natifs et on utilise uniquement les commandes personnalisées
        return true; // Consomme l'événement pour empêcher la navigation par défaut
    }

    /// <summary>
    /// This tells the compiler that the non-nullable fields are assigned here, so the constructor
    /// needs no initializers.
    /// </summary>
    [MemberNotNull(nameof(WebView), nameof(LoadingOverlay), nameof(LoadingIndicator))]
    private void InitializeComponent()
    {
        var black = Microsoft.Maui.Graphics.Colors.Black;
        var white = Microsoft.Maui.Graphics.Colors.White;
        var primary = Microsoft.Maui.Graphics.Color.FromArgb("#404040");
        var gray025 = Microsoft.Maui.Graphics.Color.FromArgb("#F8F8F8");
        var gray100 = Microsoft.Maui.Graphics.Color.FromArgb("#E1E1E1");
        var gray200 = Microsoft.Maui.Graphics.Color.FromArgb("#C8C8C8");
        var gray300 = Microsoft.Maui.Graphics.Color.FromArgb("#ACACAC");
        var gray400 = Microsoft.Maui.Graphics.Color.FromArgb("#919191");
        var gray600 = Microsoft.Maui.Graphics.Color.FromArgb("#404040");
        var gray900 = Microsoft.Maui.Graphics.Color.FromArgb("#212121");
        var gray950 = Microsoft.Maui.Graphics.Color.FromArgb("#141414");
        var ripple = Microsoft.Maui.Graphics.Color.FromArgb("#40000000");
        const string defaultFontFamily = "OpenSansRegular";
        const string titleFontFamily = "NunitoRegular";
        const string iconArrowBack = "\uE5C4";
        const double fontSizeNormal = 14d;
        const double fontSizeMedium = 18d;
        const double fontSizeLarge = 22d;

        var inverseBoolConverter = new InverseBoolConverter();

        // Styles
        var headerGoBackwardIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconArrowBack,
            Size = 36d,
        };
        headerGoBackwardIcon.SetAppThemeColor(FontImageSource.ColorProperty, black, white);

        var headerGoBackwardButtonStyle = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle",
            Setters =
            {
                new Setter { Property = Button.ImageSourceProperty, Value = headerGoBackwardIcon },
            },
        };

        var labelTitleStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = titleFontFamily },
                new Setter { Property = Label.TextColorProperty, Value = ThemeBinding(gray900, white) },
                new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge,
                },
            },
        };

        var headerGridStyle = new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(gray025, gray600) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
            },
        };

        var pageHeaderGridStyle = new Style(typeof(Grid))
        {
            BasedOn = headerGridStyle,
            Setters =
            {
                new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin"),
                },
                new Setter
                {
                    Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding"),
                },
            },
        };

        var labelStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = ThemeBinding(gray900, white) },
                new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList
                    {
                        new VisualStateGroup
                        {
                            Name = "CommonStates",
                            States =
                            {
                                new VisualState { Name = "Normal" },
                                new VisualState
                                {
                                    Name = "Disabled",
                                    Setters =
                                    {
                                        new Setter { Property = Label.TextColorProperty, Value = ThemeBinding(gray300, gray600) },
                                    },
                                },
                            },
                        },
                    },
                },
            },
        };

        var pageStyle = new Style(typeof(Page))
        {
            ApplyToDerivedTypes = true,
            Setters =
            {
                new Setter
                {
                    Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                    Value = false,
                },
                new Setter
                {
                    Property = Page.PaddingProperty,
                    Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding"),
                },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(white, black) },
            },
        };

        var gridStyle = new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
            },
        };

        var buttonStyle = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(black, white) },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(gray100, gray600) },
                new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal },
                new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList
                    {
                        new VisualStateGroup
                        {
                            Name = "CommonStates",
                            States =
                            {
                                new VisualState { Name = "Normal" },
                                new VisualState
                                {
                                    Name = "Disabled",
                                    Setters =
                                    {
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(gray400, gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(gray200, gray600) },
                                    },
                                },
                                new VisualState
                                {
                                    Name = "Pressed",
                                    Setters =
                                    {
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(gray950, gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(ripple, ripple) },
                                    },
                                },
                            },
                        },
                    },
                },
            },
        };

        var activityIndicatorStyle = new Style(typeof(ActivityIndicator))
        {
            Setters =
            {
                new Setter { Property = ActivityIndicator.ColorProperty, Value = ThemeBinding(primary, white) },
            },
        };

        Resources = new ResourceDictionary
        {
            { "Black", black },
            { "White", white },
            { "InverseBoolConverter", inverseBoolConverter },
            { "Primary", primary },
            { "DefaultFontFamily", defaultFontFamily },
            { "FontSizeNormal", fontSizeNormal },
            { "Gray300", gray300 },
            { "Gray600", gray600 },
            { "Gray900", gray900 },
            { "Gray100", gray100 },
            { "Gray200", gray200 },
            { "Gray400", gray400 },
            { "Gray950", gray950 },
            { "Ripple", ripple },
            { "IconArrowBack", iconArrowBack },
            { "FontSizeLarge", fontSizeLarge },
            { "FontSizeMedium", fontSizeMedium },
            { "TitleFontFamily", titleFontFamily },
            { "Gray025", gray025 },
            { "HeaderGoBackwardButtonStyle", headerGoBackwardButtonStyle },
            { "LabelTitleStyle", labelTitleStyle },
            { "HeaderGridStyle", headerGridStyle },
            { "PageHeaderGridStyle", pageHeaderGridStyle },
            labelStyle,
            pageStyle,
            gridStyle,
            buttonStyle,
            activityIndicatorStyle,
        };

        // Page
        BackgroundColor = DeviceInfo.Platform == DevicePlatform.WinUI ? black : white;
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        // En-tête
        var backButton = new Button { Style = headerGoBackwardButtonStyle };
        backButton.SetBinding(Button.CommandProperty, nameof(WebViewViewModel.GoBackwardCommand));
        Grid.SetColumn(backButton, 0);

        var titleLabel = new Label
        {
            LineBreakMode = LineBreakMode.MiddleTruncation,
            Style = labelTitleStyle,
        };
        titleLabel.SetBinding(Label.TextProperty, "WebViewUrl.Title");
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(WebViewViewModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);
        Grid.SetColumn(titleLabel, 1);

        var header = new Grid
        {
            HeightRequest = 60,
            Style = pageHeaderGridStyle,
            ColumnDefinitions =
            {
                new ColumnDefinition(60),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(60),
            },
            Children = { backButton, titleLabel },
        };
        header.SetBinding(VisualElement.IsVisibleProperty, "WebViewUrl.HideNavigationBar", converter: inverseBoolConverter);
        Grid.SetRow(header, 0);

        // Contenu web
        WebView = new Microsoft.Maui.Controls.WebView
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
        };
        WebView.SetBinding(Microsoft.Maui.Controls.WebView.SourceProperty, "WebViewUrl.Url");

        LoadingIndicator = new ActivityIndicator
        {
            IsRunning = true,
            Color = primary,
            WidthRequest = 50,
            HeightRequest = 50,
        };

        LoadingOverlay = new Grid
        {
            IsVisible = false,
            BackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb("#80000000"),
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            Children =
            {
                new VerticalStackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 10,
                    Children =
                    {
                        LoadingIndicator,
                        new Label
                        {
                            Text = "Chargement...",
                            TextColor = white,
                            FontSize = 16,
                            HorizontalOptions = LayoutOptions.Center,
                        },
                    },
                },
            },
        };

        var body = new Grid
        {
            Children = { WebView, LoadingOverlay },
        };
        Grid.SetRow(body, 1);

        Content = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
            },
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            Children = { header, body },
        };
    }

    /// <summary>
    /// Binds to Application.Current's RequestedTheme and lets the converter pick a value, e.g.
    /// ThemeBinding(gray900, white) yields gray900 for Light and white for Dark.
    /// </summary>
    private static Binding ThemeBinding(object light, object dark)
        => new(nameof(Application.RequestedTheme), converter: new ThemeValueConverter(light, dark), source: Application.Current);

    /// <summary>
    /// Each ThemeBinding call creates its own instance, holding a fixed light and dark pair.
    /// </summary>
    private sealed class ThemeValueConverter : IValueConverter
    {
        private readonly object _light;
        private readonly object _dark;

        public ThemeValueConverter(object light, object dark)
        {
            _light = light;
            _dark = dark;
        }

        /// <summary>
        /// Only AppTheme.Dark selects the dark value; Light and Unspecified both give the light
        /// value.
        /// </summary>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
            => value is AppTheme theme && theme == AppTheme.Dark ? _dark : _light;

        /// <summary>
        /// This binding is used one-way from the theme, so the value is passed back unchanged.
        /// </summary>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
            => value;
    }
}
