/*
 * Builds the order-mode selection page in code and binds its controls to the binding context. Page
 * resources take priority over application-wide ones.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class KioskOrderModeSelectionView : ContentPage
{
    private void InitializeComponent()
    {
        Title = "Mode de consommation";
        this.SetBinding(BackgroundColorProperty, new Binding("KioskAppearanceConfig.General.Palette.Background", BindingMode.OneTime, (IValueConverter)FindStaticResource("StringToColorConverter")));
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        var rootGrid = new Grid();

        // Wallpaper
        var wallPaper = new Image();
        wallPaper.SetBinding(BackgroundColorProperty, new Binding("KioskAppearanceConfig.General.WallPaper.BackColor", BindingMode.OneTime, (IValueConverter)FindStaticResource("StringToColorConverter")));
        wallPaper.SetBinding(Image.AspectProperty, new Binding("KioskAppearanceConfig.General.WallPaper.StretchMode", BindingMode.OneTime, (IValueConverter)FindStaticResource("EStretchModeToAspectConverter")));
        wallPaper.SetBinding(Image.SourceProperty, new Binding("KioskAppearanceConfig.General.WallPaper.ActualSource", BindingMode.OneTime, (IValueConverter)FindStaticResource("BlobCodeToImageSourceConverter")));
        rootGrid.Children.Add(wallPaper);

        // Main content
        var mainInnerGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(100d)),
            }
        };
        mainInnerGrid.SetBinding(HeightRequestProperty, new Binding("KioskHeight"));
        mainInnerGrid.SetBinding(View.VerticalOptionsProperty, new Binding("MainInnerGridVerticalOptions"));

        var titleText = new UITextView { VerticalOptions = LayoutOptions.Start };
        titleText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.Title"));
        titleText.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.Title.Text"));
        mainInnerGrid.Children.Add(titleText);

        var bottomStack = new VerticalStackLayout { VerticalOptions = LayoutOptions.End };
        Grid.SetRow(bottomStack, 0);
        Grid.SetRowSpan(bottomStack, 4);

        var orderModeButtons = new HorizontalStackLayout { HorizontalOptions = LayoutOptions.Center };

        var eatInButton = new UIVButtonView();
        eatInButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.EatInButton", BindingMode.OneTime));
        eatInButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.EatInButton.Text.Text"));
        eatInButton.SetBinding(UIVButtonView.CommandProperty, new Binding("GoToOrderCommand"));
        eatInButton.SetValue(UIVButtonView.CommandParameterProperty, "SP");
        eatInButton.SetBinding(IsVisibleProperty, new Binding("KioskAppConfig.IsEatInActive"));
        orderModeButtons.Children.Add(eatInButton);

        var takeAwayButton = new UIVButtonView();
        takeAwayButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.TakeAwayButton", BindingMode.OneTime));
        takeAwayButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.TakeAwayButton.Text.Text"));
        takeAwayButton.SetBinding(UIVButtonView.CommandProperty, new Binding("GoToOrderCommand"));
        takeAwayButton.SetValue(UIVButtonView.CommandParameterProperty, "EMP");
        takeAwayButton.SetBinding(IsVisibleProperty, new Binding("KioskAppConfig.IsTakeAwayActive"));
        orderModeButtons.Children.Add(takeAwayButton);

        bottomStack.Children.Add(orderModeButtons);

        var messageText = new UITextView();
        messageText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.Message"));
        messageText.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.Message.Text"));
        bottomStack.Children.Add(messageText);

        var backButton = new UIHButtonView { HorizontalOptions = LayoutOptions.Center };
        backButton.SetBinding(UIHButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.OrderModeSelection.BackButton", BindingMode.OneTime));
        backButton.SetBinding(UIHButtonView.CommandProperty, new Binding("GoBackwardCommand"));
        bottomStack.Children.Add(backButton);

        mainInnerGrid.Children.Add(bottomStack);

        var accessibilityButton = new Button
        {
            Margin = new Thickness(10d),
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)FindStaticResource("KioskButtonPMR"),
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(accessibilityButton, 1);
        accessibilityButton.SetBinding(Button.CommandProperty, new Binding("ToggleAccessibilityModeCommand"));
        mainInnerGrid.Children.Add(accessibilityButton);

        var languageButton = new Button
        {
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)FindStaticResource("KioskButtonPMR"),
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(languageButton, 1);
        languageButton.SetBinding(Button.CommandProperty, new Binding("OpenLanguageMenuCommand"));
        languageButton.SetBinding(Button.ImageSourceProperty, new Binding("CurrentLanguage", converter: (IValueConverter)FindStaticResource("KioskLanguageImageConverter")));
        languageButton.SetBinding(IsVisibleProperty, new Binding("KioskAppConfig.IsTranslationEnabled"));
        mainInnerGrid.Children.Add(languageButton);

        // Language menu
        var languageMenu = new VerticalStackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.End
        };
        Grid.SetRow(languageMenu, 0);
        languageMenu.SetBinding(IsVisibleProperty, new Binding("IsLanguageMenuVisible"));

        var languageList = new VerticalStackLayout();
        languageList.SetBinding(IsVisibleProperty, new Binding("IsLanguageMenuVisible"));

        Button CreateLanguageButton(string language, string flagFile, string selectedPath)
        {
            var button = new Button
            {
                CommandParameter = language,
                ImageSource = ImageSource.FromFile(flagFile),
                Style = (Style)FindStaticResource("KioskButtonPMR")
            };
            button.SetBinding(Button.CommandProperty, new Binding("SelectLanguageCommand"));
            button.SetBinding(IsVisibleProperty, new Binding(selectedPath, converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));
            return button;
        }

        languageList.Children.Add(CreateLanguageButton("French", "drapeau_france.png", "IsFrenchSelected"));
        languageList.Children.Add(CreateLanguageButton("English", "drapeau_angleterre.png", "IsEnglishSelected"));
        languageList.Children.Add(CreateLanguageButton("Spanish", "drapeau_espagne.png", "IsSpanishSelected"));
        languageList.Children.Add(CreateLanguageButton("Deutsch", "drapeau_allemand.png", "IsDeutschSelected"));

        languageMenu.Children.Add(languageList);
        mainInnerGrid.Children.Add(languageMenu);
        rootGrid.Children.Add(mainInnerGrid);

        // Configuration header
        var headerGrid = new Grid
        {
            Padding = new Thickness(0d),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60d)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60d)),
            },
            HeightRequest = 60d,
            Opacity = 0.2d,
            Style = (Style)FindStaticResource("HeaderGridStyle"),
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(headerGrid, 0);
        Grid.SetRowSpan(headerGrid, 2);
        headerGrid.SetBinding(IsVisibleProperty, new Binding("IsConfigMode"));

        var headerBackButton = new Button { Style = (Style)FindStaticResource("HeaderGoBackwardButtonStyle") };
        Grid.SetColumn(headerBackButton, 0);
        headerBackButton.SetBinding(Button.CommandProperty, new Binding("GoBackwardCommand"));
        headerGrid.Children.Add(headerBackButton);

        var headerTitle = new Label
        {
            Style = (Style)FindStaticResource("LabelTitleStyle"),
            Text = "Écran de sélection mode de consommation"
        };
        Grid.SetColumn(headerTitle, 1);
        var headerTitleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        headerTitleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
        headerTitle.GestureRecognizers.Add(headerTitleTap);
        headerGrid.Children.Add(headerTitle);

        var headerActions = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetColumn(headerActions, 1);

        var resetButton = new Button
        {
            FontSize = (double)FindStaticResource("FontSizeMedium"),
            Style = (Style)FindStaticResource("HeaderButtonStyle"),
            Text = "Reset",
            WidthRequest = 120d
        };
        resetButton.SetBinding(Button.CommandProperty, new Binding("ResetConfigCommand"));
        resetButton.SetBinding(IsVisibleProperty, new Binding("IsDevMode"));
        headerActions.Children.Add(resetButton);

        var refreshIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)FindStaticResource("IconRefresh"),
            Size = 36d
        };
        refreshIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        var refreshButton = new Button
        {
            Style = (Style)FindStaticResource("HeaderButtonStyle"),
            WidthRequest = 60d,
            ImageSource = refreshIcon
        };
        Grid.SetColumn(refreshButton, 2);
        refreshButton.SetBinding(Button.CommandProperty, new Binding("ForceRefreshCommand"));
        headerActions.Children.Add(refreshButton);

        headerGrid.Children.Add(headerActions);

        var settingsIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)FindStaticResource("IconSettings"),
            Size = 36d
        };
        settingsIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        var configButton = new Button
        {
            Style = (Style)FindStaticResource("HeaderButtonStyle"),
            ImageSource = settingsIcon
        };
        Grid.SetColumn(configButton, 2);
        configButton.SetBinding(Button.CommandProperty, new Binding("OpenConfigCommand"));
        headerGrid.Children.Add(configButton);

        rootGrid.Children.Add(headerGrid);

        // Busy overlay
        var busyGrid = new Grid { BackgroundColor = Colors.Transparent };
        Grid.SetRow(busyGrid, 0);
        Grid.SetRowSpan(busyGrid, 2);
        busyGrid.SetBinding(IsVisibleProperty, new Binding("IsBusy"));

        var busyStack = new StackLayout { VerticalOptions = LayoutOptions.Center };

        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Silver
        };
        busyLabel.SetBinding(Label.TextProperty, new Binding("BusyMessage"));
        busyStack.Children.Add(busyLabel);

        var indicatorGrid = new Grid
        {
            HeightRequest = 100d,
            WidthRequest = 100d
        };

        var busyIndicator = new ActivityIndicator
        {
            HeightRequest = 100d,
            WidthRequest = 100d,
            Color = Colors.Silver
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
        busyIndicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
        indicatorGrid.Children.Add(busyIndicator);

        busyStack.Children.Add(indicatorGrid);
        busyGrid.Children.Add(busyStack);
        rootGrid.Children.Add(busyGrid);

        Content = rootGrid;
    }

    private object FindStaticResource(string key)
    {
        // Page-level resources win, and only keys missing here are looked up in the application's
        // resources.
        if (Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current.Resources[key];
    }
}
