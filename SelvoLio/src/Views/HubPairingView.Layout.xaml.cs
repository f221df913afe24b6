/*
 * Builds the hub pairing page in code: colors and styles go into the page resources, then a header
 * with a back-icon button and a body whose controls bind to view-model members.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;

using BarcodeScanning;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SelvoLio.Views;

public partial class HubPairingView : ContentPage
{
    /// <summary>
    /// Styles added without a key apply implicitly by target type, while keyed styles are assigned
    /// directly to header controls.
    /// </summary>
    private void InitializeComponent()
    {
        var stringNullOrEmptyToBoolConverter = new StringNullOrEmptyToBoolConverter();
        const string defaultFontFamily = "OpenSansRegular";
        const double fontSizeNormal = 14d;
        var gray300 = Color.FromRgb(172, 172, 172);
        var gray600 = Color.FromRgb(64, 64, 64);
        var gray900 = Color.FromRgb(33, 33, 33);
        var white = Colors.White;
        var black = Colors.Black;
        var gray100 = Color.FromRgb(225, 225, 225);
        var gray200 = Color.FromRgb(200, 200, 200);
        var gray400 = Color.FromRgb(145, 145, 145);
        var gray950 = Color.FromRgb(20, 20, 20);
        var ripple = Color.FromRgba(0, 0, 0, 64);
        var primary = Color.FromRgb(64, 64, 64);
        const string iconArrowBack = "\uE5C4";
        const double fontSizeLarge = 22d;
        const double fontSizeMedium = 18d;
        const string titleFontFamily = "NunitoRegular";
        var gray025 = Color.FromRgb(248, 248, 248);

        var backIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconArrowBack,
            Size = 36d,
        };
        backIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        var headerGoBackwardButtonStyle = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle",
            Setters =
            {
                new Setter { Property = Button.ImageSourceProperty, Value = backIcon },
            },
        };

        var labelTitleStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = titleFontFamily },
                CreateThemeSetter(Label.TextColorProperty, gray900, white),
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
                CreateThemeSetter(VisualElement.BackgroundColorProperty, gray025, gray600),
                new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) },
            },
        };

        var pageHeaderGridStyle = new Style(typeof(Grid))
        {
            BasedOn = headerGridStyle,
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") },
            },
        };

        var labelStyle = new Style(typeof(Label))
        {
            Setters =
            {
                CreateThemeSetter(Label.TextColorProperty, gray900, white),
                new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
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
                                        CreateThemeSetter(Label.TextColorProperty, gray300, gray600),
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
                new Setter { Property = iOSPage.UseSafeAreaProperty, Value = false },
                new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") },
                CreateThemeSetter(VisualElement.BackgroundColorProperty, white, black),
            },
        };

        var gridStyle = new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) },
                new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
            },
        };

        var buttonStyle = new Style(typeof(Button))
        {
            Setters =
            {
                CreateThemeSetter(Button.TextColorProperty, black, white),
                CreateThemeSetter(VisualElement.BackgroundColorProperty, gray100, gray600),
                new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal },
                new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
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
                                        CreateThemeSetter(Button.TextColorProperty, gray400, gray200),
                                        CreateThemeSetter(VisualElement.BackgroundColorProperty, gray200, gray600),
                                    },
                                },
                                new VisualState
                                {
                                    Name = "Pressed",
                                    Setters =
                                    {
                                        CreateThemeSetter(Button.TextColorProperty, gray950, gray200),
                                        CreateThemeSetter(VisualElement.BackgroundColorProperty, ripple, ripple),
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
                CreateThemeSetter(ActivityIndicator.ColorProperty, primary, white),
            },
        };

        var resources = new ResourceDictionary
        {
            { "StringNullOrEmptyToBoolConverter", stringNullOrEmptyToBoolConverter },
            { "DefaultFontFamily", defaultFontFamily },
            { "FontSizeNormal", fontSizeNormal },
            { "Gray300", gray300 },
            { "Gray600", gray600 },
            { "Gray900", gray900 },
            { "White", white },
            { "Black", black },
            { "Gray100", gray100 },
            { "Gray200", gray200 },
            { "Gray400", gray400 },
            { "Gray950", gray950 },
            { "Ripple", ripple },
            { "Primary", primary },
            { "IconArrowBack", iconArrowBack },
            { "FontSizeLarge", fontSizeLarge },
            { "FontSizeMedium", fontSizeMedium },
            { "TitleFontFamily", titleFontFamily },
            { "Gray025", gray025 },
            { "HeaderGoBackwardButtonStyle", headerGoBackwardButtonStyle },
            { "LabelTitleStyle", labelTitleStyle },
            { "HeaderGridStyle", headerGridStyle },
            { "PageHeaderGridStyle", pageHeaderGridStyle },
        };
        resources.Add(labelStyle);
        resources.Add(pageStyle);
        resources.Add(gridStyle);
        resources.Add(buttonStyle);
        resources.Add(activityIndicatorStyle);

        Title = "Appairage Hub";
        Shell.SetNavBarIsVisible(this, false);
        Resources = resources;
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        var validButton = new Button { Style = headerGoBackwardButtonStyle };
        validButton.SetBinding(Button.CommandProperty, nameof(HubPairingViewModel.ValidCommand));

        var titleLabel = new Label { Style = labelTitleStyle, Text = "Appairage Hub" };
        Grid.SetColumn(titleLabel, 1);

        var header = new Grid
        {
            Style = pageHeaderGridStyle,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60d, GridUnitType.Absolute)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60d, GridUnitType.Absolute)),
            },
            Children = { validButton, titleLabel },
        };

        var statusLabel = new Label();
        statusLabel.SetBinding(Label.TextProperty, "Status");

        var errorLabel = new Label { TextColor = Colors.Red };
        errorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Error", converter: stringNullOrEmptyToBoolConverter));
        errorLabel.SetBinding(Label.TextProperty, "Error");

        var scanButton = new Button { Text = "Scanner le QR de CarréPOS Plus" };
        scanButton.SetBinding(Button.CommandProperty, nameof(HubPairingViewModel.ScanCommand));

        var cameraView = new CameraView { HeightRequest = 300d };
        cameraView.SetBinding(CameraView.CameraEnabledProperty, nameof(HubPairingViewModel.IsScanning));
        cameraView.SetBinding(VisualElement.IsVisibleProperty, nameof(HubPairingViewModel.IsScanning));
        cameraView.OnDetectionFinished += OnDetectionFinished;

        var unpairButton = new Button { Text = "Désappairer" };
        unpairButton.SetBinding(Button.CommandProperty, nameof(HubPairingViewModel.UnpairCommand));
        unpairButton.SetBinding(VisualElement.IsVisibleProperty, "IsPaired");

        var busyIndicator = new ActivityIndicator();
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, static (HubPairingViewModel vm) => vm.IsBusy);
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, static (HubPairingViewModel vm) => vm.IsBusy);

        var body = new VerticalStackLayout
        {
            Padding = new Thickness(10d),
            Spacing = 10d,
            Children = { statusLabel, errorLabel, scanButton, cameraView, unpairButton, busyIndicator },
        };
        Grid.SetRow(body, 1);

        Content = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60d, GridUnitType.Absolute)),
                new RowDefinition(GridLength.Star),
            },
            Children = { header, body },
        };
    }

    /// <summary>
    /// Pairs a light and dark color so the property follows the app theme.
    /// </summary>
    private static Setter CreateThemeSetter(BindableProperty property, Color light, Color dark)
    {
        return new Setter
        {
            Property = property,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark }),
        };
    }
}
