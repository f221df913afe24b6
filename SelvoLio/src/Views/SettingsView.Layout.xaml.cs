/*
 * Builds the settings page in code. It first fills a resource dictionary with fonts, greys and
 * styles that follow the light or dark theme. It then lays out a two-row grid: a header bar on top
 * and a stack of tappable settings entries below. The static helpers assemble those styles from
 * setters and visual states. Commands and visibility come from bindings resolved against the
 * page's binding context.
 */
using System;
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using IosPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SelvoLio.Views;

public partial class SettingsView : ContentPage
{
    /// <summary>
    /// The local CreateSettingsItem builds each menu row: an image spanning two 30-unit rows beside
    /// a bold title over a small description.
    /// </summary>
    private void InitializeComponent()
    {
        var fontSizeMedium = 18d;
        var fontSizeSmall = 12d;
        var fontSizeNormal = 14d;
        var fontSizeLarge = 22d;
        var defaultFontFamily = "OpenSansRegular";
        var titleFontFamily = "NunitoRegular";
        var iconArrowBack = "\uE5C4";

        var gray025 = Color.FromArgb("#F8F8F8");
        var gray100 = Color.FromArgb("#E1E1E1");
        var gray200 = Color.FromArgb("#C8C8C8");
        var gray300 = Color.FromArgb("#ACACAC");
        var gray400 = Color.FromArgb("#919191");
        var gray600 = Color.FromArgb("#404040");
        var gray900 = Color.FromArgb("#212121");
        var gray950 = Color.FromArgb("#141414");
        var white = Colors.White;
        var black = Colors.Black;
        var ripple = Color.FromArgb("#40000000");

        var resources = new ResourceDictionary();
        resources["FontSizeMedium"] = fontSizeMedium;
        resources["FontSizeSmall"] = fontSizeSmall;
        resources["DefaultFontFamily"] = defaultFontFamily;
        resources["FontSizeNormal"] = fontSizeNormal;
        resources["Gray300"] = gray300;
        resources["Gray600"] = gray600;
        resources["Gray900"] = gray900;
        resources["White"] = white;
        resources["Black"] = black;
        resources["Gray100"] = gray100;
        resources["Gray200"] = gray200;
        resources["Gray400"] = gray400;
        resources["Gray950"] = gray950;
        resources["Ripple"] = ripple;
        resources["IconArrowBack"] = iconArrowBack;
        resources["FontSizeLarge"] = fontSizeLarge;
        resources["TitleFontFamily"] = titleFontFamily;
        resources["Gray025"] = gray025;

        var arrowBackImage = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconArrowBack,
            Size = 36d
        };
        arrowBackImage.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
        var headerGoBackwardButtonStyle = CreateStyle(typeof(Button),
            Set(Button.ImageSourceProperty, arrowBackImage));
        headerGoBackwardButtonStyle.BaseResourceKey = "HeaderButtonStyle";
        resources["HeaderGoBackwardButtonStyle"] = headerGoBackwardButtonStyle;

        var labelViewModelNameStyle = CreateStyle(typeof(Label),
            Set(Label.FontFamilyProperty, defaultFontFamily),
            Set(View.HorizontalOptionsProperty, LayoutOptions.Center),
            Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
            Set(Label.VerticalTextAlignmentProperty, TextAlignment.Start),
            Set(Label.TextColorProperty, Themed(gray900, white)));
        resources["LabelViewModelNameStyle"] = labelViewModelNameStyle;

        var labelTitleStyle = CreateStyle(typeof(Label),
            Set(Label.FontFamilyProperty, titleFontFamily),
            Set(Label.TextColorProperty, Themed(gray900, white)),
            Set(Label.FontAttributesProperty, FontAttributes.Bold),
            Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
            Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center),
            Set(Label.FontSizeProperty, DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge));
        resources["LabelTitleStyle"] = labelTitleStyle;

        var transparentButton = CreateStyle(typeof(Button),
            Set(Button.CornerRadiusProperty, 8),
            Set(Button.BorderWidthProperty, 0d),
            Set(Button.PaddingProperty, new Thickness(0d, 10d)),
            Set(View.MarginProperty, new Thickness(0d)),
            Set(VisualElement.BackgroundColorProperty, Colors.Transparent),
            Set(Button.TextColorProperty, Themed(gray900, white)),
            Set(VisualStateManager.VisualStateGroupsProperty, CreateCommonStates(
                CreateState("Normal",
                    Set(VisualElement.OpacityProperty, 1d)),
                CreateState("Disabled",
                    Set(VisualElement.BackgroundColorProperty, Colors.Transparent),
                    Set(VisualElement.OpacityProperty, 0.25)),
                CreateState("Pressed",
                    Set(VisualElement.OpacityProperty, 1d),
                    Set(Button.TextColorProperty, Themed(gray950, gray200)),
                    Set(VisualElement.BackgroundColorProperty, Themed(ripple, ripple))))));
        resources["TransparentButton"] = transparentButton;

        var headerGridStyle = CreateStyle(typeof(Grid),
            Set(VisualElement.BackgroundColorProperty, Themed(gray025, gray600)),
            Set(View.MarginProperty, new Thickness(0d)),
            Set(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0d)));
        resources["HeaderGridStyle"] = headerGridStyle;

        var pageHeaderGridStyle = CreateStyle(typeof(Grid),
            Set(View.MarginProperty, new DynamicResource("PageHeaderSafeAreaMargin")),
            Set(Microsoft.Maui.Controls.Layout.PaddingProperty, new DynamicResource("PageHeaderSafeAreaPadding")));
        pageHeaderGridStyle.BasedOn = headerGridStyle;
        resources["PageHeaderGridStyle"] = pageHeaderGridStyle;

        resources.Add(CreateStyle(typeof(Label),
            Set(Label.TextColorProperty, Themed(gray900, white)),
            Set(Label.FontFamilyProperty, defaultFontFamily),
            Set(Label.PaddingProperty, new Thickness(0d)),
            Set(View.MarginProperty, new Thickness(0d)),
            Set(Label.FontSizeProperty, fontSizeNormal),
            Set(VisualStateManager.VisualStateGroupsProperty, CreateCommonStates(
                CreateState("Normal"),
                CreateState("Disabled",
                    Set(Label.TextColorProperty, Themed(gray300, gray600)))))));

        var pageStyle = CreateStyle(typeof(Page),
            Set(IosPage.UseSafeAreaProperty, false),
            Set(Page.PaddingProperty, new DynamicResource("PageSafeAreaPadding")),
            Set(VisualElement.BackgroundColorProperty, Themed(white, black)));
        pageStyle.ApplyToDerivedTypes = true;
        resources.Add(pageStyle);

        resources.Add(CreateStyle(typeof(Grid),
            Set(View.MarginProperty, new Thickness(0d)),
            Set(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0d)),
            Set(Grid.ColumnSpacingProperty, 0d),
            Set(Grid.RowSpacingProperty, 0d)));

        resources.Add(CreateStyle(typeof(Button),
            Set(Button.TextColorProperty, Themed(black, white)),
            Set(VisualElement.BackgroundColorProperty, Themed(gray100, gray600)),
            Set(Button.FontFamilyProperty, defaultFontFamily),
            Set(Button.FontSizeProperty, fontSizeNormal),
            Set(Button.CornerRadiusProperty, 8),
            Set(Button.PaddingProperty, new Thickness(10d)),
            Set(View.MarginProperty, new Thickness(0d)),
            Set(VisualStateManager.VisualStateGroupsProperty, CreateCommonStates(
                CreateState("Normal"),
                CreateState("Disabled",
                    Set(Button.TextColorProperty, Themed(gray400, gray200)),
                    Set(VisualElement.BackgroundColorProperty, Themed(gray200, gray600))),
                CreateState("Pressed",
                    Set(Button.TextColorProperty, Themed(gray950, gray200)),
                    Set(VisualElement.BackgroundColorProperty, Themed(ripple, ripple)))))));

        Resources = resources;
        Title = SettingsRes.Parameters;
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        var backButton = new Button { Style = headerGoBackwardButtonStyle };
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));

        var viewModelNameLabel = new Label { Style = labelViewModelNameStyle };
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsViewModelNameVisible"));
        viewModelNameLabel.SetBinding(Label.TextProperty, new Binding("ViewModelName"));

        var titleLabel = new Label { Style = labelTitleStyle, Text = SettingsRes.Parameters };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.GestureRecognizers.Add(CreateTap("DisplayViewModelNameCommand", 2));

        var sysAdminButton = new Button { Style = transparentButton };
        Grid.SetColumn(sysAdminButton, 2);
        sysAdminButton.SetBinding(Button.CommandProperty, new Binding("GotoSysAdminCommand"));

        var header = new Grid
        {
            Style = pageHeaderGridStyle,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(60d)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60d)))
        };
        Grid.SetRow(header, 0);
        header.Children.Add(backButton);
        header.Children.Add(viewModelNameLabel);
        header.Children.Add(titleLabel);
        header.Children.Add(sysAdminButton);

        ContentView CreateSettingsItem(string commandPath, string lightImage, string darkImage, double imageSize, string title, string description, bool centerImage = false)
        {
            var itemImage = new Image
            {
                Margin = new Thickness(0d, 0d, 0d, 0d),
                HeightRequest = imageSize,
                WidthRequest = imageSize
            };
            if (centerImage)
            {
                itemImage.VerticalOptions = LayoutOptions.Center;
            }
            itemImage.SetAppTheme<ImageSource>(Image.SourceProperty, ImageSource.FromFile(lightImage), ImageSource.FromFile(darkImage));
            Grid.SetRow(itemImage, 0);
            Grid.SetRowSpan(itemImage, 2);
            Grid.SetColumn(itemImage, 0);

            var itemTitle = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSizeMedium,
                Text = title,
                VerticalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(itemTitle, 0);
            Grid.SetColumn(itemTitle, 1);

            var itemDescription = new Label
            {
                FontSize = fontSizeSmall,
                Text = description
            };
            Grid.SetRow(itemDescription, 1);
            Grid.SetColumn(itemDescription, 1);

            var itemGrid = new Grid
            {
                Margin = new Thickness(0d, 0d, 0d, 0d),
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(60d)),
                    new ColumnDefinition(GridLength.Star)),
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(new GridLength(30d)),
                    new RowDefinition(new GridLength(30d)))
            };
            itemGrid.Children.Add(itemImage);
            itemGrid.Children.Add(itemTitle);
            itemGrid.Children.Add(itemDescription);

            var item = new ContentView
            {
                Padding = new Thickness(0d),
                HeightRequest = 60d,
                Content = itemGrid
            };
            item.Behaviors.Add(new PressTouchBehavior());
            item.GestureRecognizers.Add(CreateTap(commandPath, 1));
            return item;
        }

        var securityItem = CreateSettingsItem("GotoSecuritySettingsCommand", "securite_noir.png", "securite_blanc.png", 48d, SettingsRes.Security, SettingsRes.Biometry, true);
        securityItem.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSecuritySettingsVisible", BindingMode.OneTime));

        var menu = new StackLayout { Spacing = 10d };
        Grid.SetRow(menu, 1);
        menu.Children.Add(CreateSettingsItem("GotoAccountSettingsCommand", "account_noir.png", "account_blanc.png", 48d, SettingsRes.Account, SettingsRes.Ids));
        menu.Children.Add(securityItem);
        menu.Children.Add(CreateSettingsItem("GotoAboutSettingsCommand", "about_noir.png", "about_blanc.png", 36d, SettingsRes.AboutApp, SettingsRes.DeviceId));
        menu.Children.Add(CreateSettingsItem("GotoTechnicalLogsCommand", "log_file_noir.png", "log_file_blanc.png", 36d, SettingsRes.LogFile, SettingsRes.LogFile));

        var root = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(60d)),
                new RowDefinition(GridLength.Star))
        };
        root.Children.Add(header);
        root.Children.Add(menu);

        Content = root;
    }

    private static Setter Set(BindableProperty property, object value)
    {
        return new Setter { Property = property, Value = value };
    }

    private static global::Microsoft.Maui.Controls.BindingBase Themed(object light, object dark)
    {
        // Wraps the light and dark values in a binding, so a setter's value switches when the app
        // theme changes.
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
    }

    private static Style CreateStyle(Type targetType, params Setter[] setters)
    {
        var style = new Style(targetType);
        foreach (var setter in setters)
        {
            style.Setters.Add(setter);
        }
        return style;
    }

    private static VisualState CreateState(string name, params Setter[] setters)
    {
        var state = new VisualState { Name = name };
        foreach (var setter in setters)
        {
            state.Setters.Add(setter);
        }
        return state;
    }

    private static VisualStateGroupList CreateCommonStates(params VisualState[] states)
    {
        var group = new VisualStateGroup { Name = "CommonStates" };
        foreach (var state in states)
        {
            group.States.Add(state);
        }
        // All states go into a single group named CommonStates, which the visual state manager
        // uses for Normal, Disabled and Pressed.
        var groups = new VisualStateGroupList();
        groups.Add(group);
        return groups;
    }

    private static TapGestureRecognizer CreateTap(string commandPath, int numberOfTaps)
    {
        // The header title uses 2 here, so only a double tap fires its command; menu rows use 1.
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = numberOfTaps };
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
        return tap;
    }
}
