/*
 * Builds the order-completed kiosk page in code, stacking wallpaper, bound status texts and
 * buttons, a config header, a hidden receipt overlay and a busy overlay in one grid.
 */
using System.Text.Json;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;
using Brimera.Objects.Kiosk;
using UIButtonConfig = Brimera.Objects.UIConfig.UIButtonConfig;
using global::SelvoLio.Views.Kiosk;

namespace SelvoLio.Views;

public partial class KioskOrderCompletedView : ContentPage
{
    private ContentView FallbackReceiptOverlayContent;

    private void InitializeComponent()
    {
        Title = "Mode de consommation";
        SetBinding(BackgroundColorProperty, new Binding("KioskAppearanceConfig.General.Palette.Background", BindingMode.OneTime, (IValueConverter)FindStaticResource("StringToColorConverter")));
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        var rootGrid = new Grid();
        rootGrid.SetBinding(BackgroundColorProperty, new Binding("KioskAppearanceConfig.General.WallPaper.BackColor", BindingMode.OneTime, (IValueConverter)FindStaticResource("StringToColorConverter")));

        // Wallpaper
        var wallPaper = new Image();
        wallPaper.SetBinding(Image.AspectProperty, new Binding("KioskAppearanceConfig.General.WallPaper.StretchMode", BindingMode.OneTime, (IValueConverter)FindStaticResource("EStretchModeToAspectConverter")));
        wallPaper.SetBinding(BackgroundColorProperty, new Binding("KioskAppearanceConfig.General.WallPaper.BackColor", BindingMode.OneTime, (IValueConverter)FindStaticResource("StringToColorConverter")));
        wallPaper.SetBinding(Image.SourceProperty, new Binding("KioskAppearanceConfig.General.WallPaper.ActualSource", BindingMode.OneTime, (IValueConverter)FindStaticResource("BlobCodeToImageSourceConverter")));
        rootGrid.Children.Add(wallPaper);

        // Main content
        var mainGrid = new Grid();
        mainGrid.SetBinding(HeightRequestProperty, new Binding("KioskHeight"));
        mainGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star), new RowDefinition(new GridLength(100d)));
        mainGrid.SetBinding(View.VerticalOptionsProperty, new Binding("MainInnerGridVerticalOptions"));

        var contentStack = new VerticalStackLayout();
        Grid.SetRow(contentStack, 0);
        Grid.SetRowSpan(contentStack, 4);
        contentStack.VerticalOptions = LayoutOptions.End;

        var successTitle = new UITextView();
        successTitle.SetBinding(IsVisibleProperty, new Binding("IsPaymentSuccessfull"));
        successTitle.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.OrderCompleted.SuccessTitle.Text"));
        successTitle.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.SuccessTitle", BindingMode.OneTime));
        successTitle.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(successTitle);

        var successSubTitle = new UITextView();
        successSubTitle.SetBinding(IsVisibleProperty, new Binding("IsPaymentSuccessfull"));
        successSubTitle.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.OrderCompleted.SuccessSubTitle.Text", BindingMode.OneTime));
        successSubTitle.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.SuccessSubTitle", BindingMode.OneTime));
        successSubTitle.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(successSubTitle);

        var successStatus = new UITextView();
        successStatus.SetBinding(IsVisibleProperty, new Binding("IsPaymentSuccessfull"));
        successStatus.SetBinding(UITextView.TextProperty, new Binding("PaymentStatusText"));
        successStatus.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.SuccessStatus", BindingMode.OneTime));
        successStatus.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(successStatus);

        var payAtPosStatus = new UITextView();
        payAtPosStatus.SetBinding(IsVisibleProperty, new Binding("IsPayAtPos"));
        payAtPosStatus.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.OrderCompleted.PayAtPosStatus.Text", BindingMode.OneTime));
        payAtPosStatus.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.PayAtPosStatus", BindingMode.OneTime));
        payAtPosStatus.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(payAtPosStatus);

        var payAtPosInstruction = new UITextView();
        payAtPosInstruction.SetBinding(IsVisibleProperty, new Binding("IsPayAtPos"));
        payAtPosInstruction.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.OrderCompleted.PayAtPosInstruction.Text", BindingMode.OneTime));
        payAtPosInstruction.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.PayAtPosInstruction", BindingMode.OneTime));
        payAtPosInstruction.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(payAtPosInstruction);

        var orderNumberLabel = new UITextView();
        orderNumberLabel.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.OrderCompleted.OrderNumberLabel.Text", BindingMode.OneTime));
        orderNumberLabel.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.OrderNumberLabel", BindingMode.OneTime));
        orderNumberLabel.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(orderNumberLabel);

        var orderNumber = new UITextView();
        orderNumber.SetBinding(UITextView.TextProperty, new Binding("KioskContext.OpSalesOrder.SalesOrder.Name"));
        orderNumber.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.OrderNumber", BindingMode.OneTime));
        orderNumber.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(orderNumber);

        var successInstruction = new UITextView();
        successInstruction.SetBinding(IsVisibleProperty, new Binding("IsPaymentSuccessfull"));
        successInstruction.SetBinding(UITextView.TextProperty, new Binding("InstructionMessageText"));
        successInstruction.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.SuccessInstruction", BindingMode.OneTime));
        successInstruction.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(successInstruction);

        var closeButton = new UIVButtonView();
        closeButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.CloseButton", BindingMode.OneTime));
        closeButton.SetBinding(UIVButtonView.CommandProperty, new Binding("GoToWelcomeCommand"));
        closeButton.HorizontalOptions = LayoutOptions.Center;
        closeButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.OrderCompleted.CloseButton.Text.Text", BindingMode.OneTime));
        contentStack.Children.Add(closeButton);

        var countdown = new UITextView();
        countdown.SetBinding(UITextView.TextProperty, new Binding("CountdownText"));
        countdown.HorizontalOptions = LayoutOptions.Center;
        countdown.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.CountdownMessage", BindingMode.OneTime));
        countdown.VerticalOptions = LayoutOptions.Start;
        contentStack.Children.Add(countdown);

        var printReceiptButton = new UIVButtonView();
        printReceiptButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.OrderCompleted.PrintReceiptButton", BindingMode.OneTime));
        printReceiptButton.SetBinding(UIVButtonView.CommandProperty, new Binding("ShowReceiptCommand"));
        printReceiptButton.HorizontalOptions = LayoutOptions.Center;
        printReceiptButton.SetBinding(IsVisibleProperty, new Binding("HasReceiptTextItems"));
        printReceiptButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.OrderCompleted.PrintReceiptButton.Text.Text", BindingMode.OneTime));
        contentStack.Children.Add(printReceiptButton);

        mainGrid.Children.Add(contentStack);
        rootGrid.Children.Add(mainGrid);

        // Hidden back button (dev mode)
        var devBackButton = new Button();
        Grid.SetRow(devBackButton, 0);
        Grid.SetRowSpan(devBackButton, 2);
        Grid.SetColumn(devBackButton, 0);
        devBackButton.SetBinding(Button.CommandProperty, new Binding("GoBackwardCommand"));
        devBackButton.HeightRequest = 120d;
        devBackButton.HorizontalOptions = LayoutOptions.Start;
        devBackButton.SetBinding(IsVisibleProperty, new Binding("IsDevMode"));
        devBackButton.Style = (Style)FindStaticResource("TransparentButton");
        devBackButton.VerticalOptions = LayoutOptions.Start;
        devBackButton.WidthRequest = 120d;
        rootGrid.Children.Add(devBackButton);

        // Configuration header
        var headerGrid = new Grid();
        Grid.SetRow(headerGrid, 0);
        Grid.SetRowSpan(headerGrid, 2);
        headerGrid.Padding = new Thickness(0d);
        headerGrid.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(new GridLength(60d)), new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(60d)));
        headerGrid.HeightRequest = 60d;
        headerGrid.SetBinding(IsVisibleProperty, new Binding("IsConfigMode"));
        headerGrid.Opacity = 0.2;
        headerGrid.Style = (Style)FindStaticResource("HeaderGridStyle");
        headerGrid.VerticalOptions = LayoutOptions.Start;

        var headerBackButton = new Button();
        Grid.SetColumn(headerBackButton, 0);
        headerBackButton.SetBinding(Button.CommandProperty, new Binding("GoBackwardCommand"));
        headerBackButton.Style = (Style)FindStaticResource("HeaderGoBackwardButtonStyle");
        headerGrid.Children.Add(headerBackButton);

        var headerTitle = new Label();
        Grid.SetColumn(headerTitle, 1);
        headerTitle.Style = (Style)FindStaticResource("LabelTitleStyle");
        headerTitle.Text = "Écran de sélection mode de consommation";
        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
        titleTap.NumberOfTapsRequired = 2;
        headerTitle.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(headerTitle);

        var headerActions = new HorizontalStackLayout();
        Grid.SetColumn(headerActions, 1);
        headerActions.HorizontalOptions = LayoutOptions.End;
        headerActions.VerticalOptions = LayoutOptions.Fill;

        var resetButton = new Button();
        resetButton.SetBinding(Button.CommandProperty, new Binding("ResetConfigCommand"));
        resetButton.FontSize = (double)FindStaticResource("FontSizeMedium");
        resetButton.SetBinding(IsVisibleProperty, new Binding("IsDevMode"));
        resetButton.Style = (Style)FindStaticResource("HeaderButtonStyle");
        resetButton.Text = "Reset";
        resetButton.WidthRequest = 120d;
        headerActions.Children.Add(resetButton);

        var refreshButton = new Button();
        Grid.SetColumn(refreshButton, 2);
        refreshButton.SetBinding(Button.CommandProperty, new Binding("ForceRefreshCommand"));
        refreshButton.Style = (Style)FindStaticResource("HeaderButtonStyle");
        refreshButton.WidthRequest = 60d;
        var refreshIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)FindStaticResource("IconRefresh"),
            Size = 36d
        };
        refreshIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
        refreshButton.ImageSource = refreshIcon;
        headerActions.Children.Add(refreshButton);

        headerGrid.Children.Add(headerActions);

        var settingsButton = new Button();
        Grid.SetColumn(settingsButton, 2);
        settingsButton.SetBinding(Button.CommandProperty, new Binding("OpenConfigCommand"));
        settingsButton.Style = (Style)FindStaticResource("HeaderButtonStyle");
        var settingsIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)FindStaticResource("IconSettings"),
            Size = 36d
        };
        settingsIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
        settingsButton.ImageSource = settingsIcon;
        headerGrid.Children.Add(settingsButton);

        rootGrid.Children.Add(headerGrid);

        // Receipt overlay
        FallbackReceiptOverlayContent = new ContentView();
        Grid.SetRow(FallbackReceiptOverlayContent, 0);
        Grid.SetRowSpan(FallbackReceiptOverlayContent, 2);
        FallbackReceiptOverlayContent.IsVisible = false;
        rootGrid.Children.Add(FallbackReceiptOverlayContent);

        // Busy overlay
        var busyGrid = new Grid();
        Grid.SetRow(busyGrid, 0);
        Grid.SetRowSpan(busyGrid, 2);
        busyGrid.BackgroundColor = Colors.Transparent;
        busyGrid.SetBinding(IsVisibleProperty, new Binding("IsBusy"));

        var busyStack = new StackLayout();
        busyStack.VerticalOptions = LayoutOptions.Center;

        var busyLabel = new Label();
        busyLabel.HorizontalOptions = LayoutOptions.Center;
        busyLabel.SetBinding(Label.TextProperty, new Binding("BusyMessage"));
        busyLabel.TextColor = Colors.Silver;
        busyStack.Children.Add(busyLabel);

        var indicatorGrid = new Grid();
        indicatorGrid.HeightRequest = 100d;
        indicatorGrid.WidthRequest = 100d;

        var busyIndicator = new ActivityIndicator();
        busyIndicator.HeightRequest = 100d;
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
        busyIndicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
        busyIndicator.WidthRequest = 100d;
        busyIndicator.Color = Colors.Silver;
        indicatorGrid.Children.Add(busyIndicator);

        busyStack.Children.Add(indicatorGrid);
        busyGrid.Children.Add(busyStack);
        rootGrid.Children.Add(busyGrid);

        Content = rootGrid;
    }

    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        // Page resources take precedence over application ones; an unknown key, or no current
        // application, yields null.
        return Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) ? value : null;
    }
}
