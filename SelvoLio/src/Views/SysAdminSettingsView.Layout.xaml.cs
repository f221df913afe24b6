/*
 * Builds the SysAdmin settings page in code: theme-aware styles, a header with back button and
 * double-tap title, and one kiosk-settings row.
 */
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SysAdminSettingsView : ContentPage
{
    /// <summary>
    /// Styles added without a key apply implicitly to the Labels, Buttons and Grids inside this
    /// page.
    /// </summary>
    private void InitializeComponent()
    {
        static Setter CreateSetter(BindableProperty property, object value) => new Setter { Property = property, Value = value };
        static global::Microsoft.Maui.Controls.BindingBase CreateThemeBinding(object light, object dark) => AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });

        const double fontSizeMedium = 18d;
        const double fontSizeSmall = 12d;
        const string defaultFontFamily = "OpenSansRegular";
        const double fontSizeNormal = 14d;
        const string iconArrowBack = "\uE5C4";
        const double fontSizeLarge = 22d;
        const string titleFontFamily = "NunitoRegular";

        var gray025 = Color.FromRgb(248, 248, 248);
        var gray100 = Color.FromRgb(225, 225, 225);
        var gray200 = Color.FromRgb(200, 200, 200);
        var gray300 = Color.FromRgb(172, 172, 172);
        var gray400 = Color.FromRgb(145, 145, 145);
        var gray600 = Color.FromRgb(64, 64, 64);
        var gray900 = Color.FromRgb(33, 33, 33);
        var gray950 = Color.FromRgb(20, 20, 20);
        var white = Colors.White;
        var black = Colors.Black;
        var ripple = Color.FromRgba(0, 0, 0, 64);

        var resources = new ResourceDictionary();
        resources.Add("FontSizeMedium", fontSizeMedium);
        resources.Add("FontSizeSmall", fontSizeSmall);
        resources.Add("DefaultFontFamily", defaultFontFamily);
        resources.Add("FontSizeNormal", fontSizeNormal);
        resources.Add("Gray300", gray300);
        resources.Add("Gray600", gray600);
        resources.Add("Gray900", gray900);
        resources.Add("White", white);
        resources.Add("Black", black);
        resources.Add("Gray100", gray100);
        resources.Add("Gray200", gray200);
        resources.Add("Gray400", gray400);
        resources.Add("Gray950", gray950);
        resources.Add("Ripple", ripple);
        resources.Add("IconArrowBack", iconArrowBack);
        resources.Add("FontSizeLarge", fontSizeLarge);
        resources.Add("TitleFontFamily", titleFontFamily);
        resources.Add("Gray025", gray025);

        var goBackwardIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconArrowBack,
            Size = 36d
        };
        goBackwardIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
        var headerGoBackwardButtonStyle = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        headerGoBackwardButtonStyle.Setters.Add(CreateSetter(Button.ImageSourceProperty, goBackwardIcon));
        resources.Add("HeaderGoBackwardButtonStyle", headerGoBackwardButtonStyle);

        var labelViewModelNameStyle = new Style(typeof(Label));
        labelViewModelNameStyle.Setters.Add(CreateSetter(Label.FontFamilyProperty, defaultFontFamily));
        labelViewModelNameStyle.Setters.Add(CreateSetter(View.HorizontalOptionsProperty, LayoutOptions.Center));
        labelViewModelNameStyle.Setters.Add(CreateSetter(Label.HorizontalTextAlignmentProperty, TextAlignment.Center));
        labelViewModelNameStyle.Setters.Add(CreateSetter(Label.VerticalTextAlignmentProperty, TextAlignment.Start));
        labelViewModelNameStyle.Setters.Add(CreateSetter(Label.TextColorProperty, CreateThemeBinding(gray900, white)));
        resources.Add("LabelViewModelNameStyle", labelViewModelNameStyle);

        var labelTitleStyle = new Style(typeof(Label));
        labelTitleStyle.Setters.Add(CreateSetter(Label.FontFamilyProperty, titleFontFamily));
        labelTitleStyle.Setters.Add(CreateSetter(Label.TextColorProperty, CreateThemeBinding(gray900, white)));
        labelTitleStyle.Setters.Add(CreateSetter(Label.FontAttributesProperty, FontAttributes.Bold));
        labelTitleStyle.Setters.Add(CreateSetter(Label.HorizontalTextAlignmentProperty, TextAlignment.Center));
        labelTitleStyle.Setters.Add(CreateSetter(Label.VerticalTextAlignmentProperty, TextAlignment.Center));
        labelTitleStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge));
        resources.Add("LabelTitleStyle", labelTitleStyle);

        var headerGridStyle = new Style(typeof(Grid));
        headerGridStyle.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, CreateThemeBinding(gray025, gray600)));
        headerGridStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(0d)));
        headerGridStyle.Setters.Add(CreateSetter(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0d)));
        resources.Add("HeaderGridStyle", headerGridStyle);

        var pageHeaderGridStyle = new Style(typeof(Grid)) { BasedOn = headerGridStyle };
        pageHeaderGridStyle.Setters.Add(CreateSetter(View.MarginProperty, new DynamicResource("PageHeaderSafeAreaMargin")));
        pageHeaderGridStyle.Setters.Add(CreateSetter(Microsoft.Maui.Controls.Layout.PaddingProperty, new DynamicResource("PageHeaderSafeAreaPadding")));
        resources.Add("PageHeaderGridStyle", pageHeaderGridStyle);

        var labelStates = new VisualStateGroup { Name = "CommonStates" };
        labelStates.States.Add(new VisualState { Name = "Normal" });
        var labelDisabledState = new VisualState { Name = "Disabled" };
        labelDisabledState.Setters.Add(CreateSetter(Label.TextColorProperty, CreateThemeBinding(gray300, gray600)));
        labelStates.States.Add(labelDisabledState);
        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(CreateSetter(Label.TextColorProperty, CreateThemeBinding(gray900, white)));
        labelStyle.Setters.Add(CreateSetter(Label.FontFamilyProperty, defaultFontFamily));
        labelStyle.Setters.Add(CreateSetter(Label.PaddingProperty, new Thickness(0d)));
        labelStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(0d)));
        labelStyle.Setters.Add(CreateSetter(Label.FontSizeProperty, fontSizeNormal));
        labelStyle.Setters.Add(CreateSetter(VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { labelStates }));
        resources.Add(labelStyle);

        var pageStyle = new Style(typeof(Page)) { ApplyToDerivedTypes = true };
        pageStyle.Setters.Add(CreateSetter(Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, false));
        pageStyle.Setters.Add(CreateSetter(Page.PaddingProperty, new DynamicResource("PageSafeAreaPadding")));
        pageStyle.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, CreateThemeBinding(white, black)));
        resources.Add(pageStyle);

        var gridStyle = new Style(typeof(Grid));
        gridStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(0d)));
        gridStyle.Setters.Add(CreateSetter(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0d)));
        gridStyle.Setters.Add(CreateSetter(Grid.ColumnSpacingProperty, 0d));
        gridStyle.Setters.Add(CreateSetter(Grid.RowSpacingProperty, 0d));
        resources.Add(gridStyle);

        var buttonStates = new VisualStateGroup { Name = "CommonStates" };
        buttonStates.States.Add(new VisualState { Name = "Normal" });
        var buttonDisabledState = new VisualState { Name = "Disabled" };
        buttonDisabledState.Setters.Add(CreateSetter(Button.TextColorProperty, CreateThemeBinding(gray400, gray200)));
        buttonDisabledState.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, CreateThemeBinding(gray200, gray600)));
        buttonStates.States.Add(buttonDisabledState);
        var buttonPressedState = new VisualState { Name = "Pressed" };
        buttonPressedState.Setters.Add(CreateSetter(Button.TextColorProperty, CreateThemeBinding(gray950, gray200)));
        buttonPressedState.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, CreateThemeBinding(ripple, ripple)));
        buttonStates.States.Add(buttonPressedState);
        var buttonStyle = new Style(typeof(Button));
        buttonStyle.Setters.Add(CreateSetter(Button.TextColorProperty, CreateThemeBinding(black, white)));
        buttonStyle.Setters.Add(CreateSetter(VisualElement.BackgroundColorProperty, CreateThemeBinding(gray100, gray600)));
        buttonStyle.Setters.Add(CreateSetter(Button.FontFamilyProperty, defaultFontFamily));
        buttonStyle.Setters.Add(CreateSetter(Button.FontSizeProperty, fontSizeNormal));
        buttonStyle.Setters.Add(CreateSetter(Button.CornerRadiusProperty, 8));
        buttonStyle.Setters.Add(CreateSetter(Button.PaddingProperty, new Thickness(10d)));
        buttonStyle.Setters.Add(CreateSetter(View.MarginProperty, new Thickness(0d)));
        buttonStyle.Setters.Add(CreateSetter(VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { buttonStates }));
        resources.Add(buttonStyle);

        Title = "Paramètre SysAdmin";
        Shell.SetNavBarIsVisible(this, false);
        Resources = resources;

        var backButton = new Button { Style = headerGoBackwardButtonStyle };
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));

        var viewModelNameLabel = new Label { Style = labelViewModelNameStyle };
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsViewModelNameVisible"));
        viewModelNameLabel.SetBinding(Label.TextProperty, new Binding("ViewModelName"));

        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
        var titleLabel = new Label
        {
            Style = labelTitleStyle,
            Text = "Paramètre SysAdmin"
        };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.GestureRecognizers.Add(titleTap);

        var headerGrid = new Grid
        {
            Style = pageHeaderGridStyle,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(60d) },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = new GridLength(60d) }
            }
        };
        Grid.SetRow(headerGrid, 0);
        headerGrid.Add(backButton);
        headerGrid.Add(viewModelNameLabel);
        headerGrid.Add(titleLabel);

        var kioskSettingsImage = new Image
        {
            Margin = new Thickness(0d, 0d, 0d, 0d),
            HeightRequest = 48d,
            WidthRequest = 48d
        };
        Grid.SetRow(kioskSettingsImage, 0);
        Grid.SetRowSpan(kioskSettingsImage, 2);
        Grid.SetColumn(kioskSettingsImage, 0);
        kioskSettingsImage.SetAppTheme<ImageSource>(Image.SourceProperty, "account_noir.png", "account_blanc.png");

        var kioskSettingsTitle = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = fontSizeMedium,
            Text = "Paramètre borne",
            VerticalTextAlignment = TextAlignment.End
        };
        Grid.SetRow(kioskSettingsTitle, 0);
        Grid.SetColumn(kioskSettingsTitle, 1);

        var kioskSettingsCaption = new Label
        {
            FontSize = fontSizeSmall,
            Text = SettingsRes.Ids
        };
        Grid.SetRow(kioskSettingsCaption, 1);
        Grid.SetColumn(kioskSettingsCaption, 1);

        var kioskSettingsGrid = new Grid
        {
            Margin = new Thickness(0d, 0d, 0d, 0d),
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(60d) },
                new ColumnDefinition { Width = GridLength.Star }
            },
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(30d) },
                new RowDefinition { Height = new GridLength(30d) }
            }
        };
        kioskSettingsGrid.Add(kioskSettingsImage);
        kioskSettingsGrid.Add(kioskSettingsTitle);
        kioskSettingsGrid.Add(kioskSettingsCaption);

        var kioskSettingsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        kioskSettingsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(Binding.SelfPath));
        var kioskSettingsItem = new ContentView
        {
            Padding = new Thickness(0d),
            HeightRequest = 60d,
            Content = kioskSettingsGrid
        };
        kioskSettingsItem.Behaviors.Add(new PressTouchBehavior());
        kioskSettingsItem.GestureRecognizers.Add(kioskSettingsTap);

        var settingsList = new StackLayout { Spacing = 10d };
        Grid.SetRow(settingsList, 1);
        settingsList.Add(kioskSettingsItem);

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(60d) },
                new RowDefinition { Height = GridLength.Star }
            }
        };
        rootGrid.Add(headerGrid);
        rootGrid.Add(settingsList);

        Content = rootGrid;
    }
}
