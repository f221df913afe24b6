/*
 * Builds the card-transaction dialog page in code: a header with the amount, an options button and
 * the status, a body with a trace list and validation buttons, and an options overlay. Every text,
 * visibility flag and command is bound by property name to CreditCartTransactionFormDialogModel,
 * so the page only works once its BindingContext exposes those members.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class KioskCreditCartTransactionFormDialog : ContentPage
{
    private void InitializeComponent()
    {
        Title = "KioskCreditCartTransactionFormDialog";
        this.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        // Header: amount, options button and transaction status
        var amountCaptionLabel = CreateSettingsLabel();
        amountCaptionLabel.Text = "MONTANT";

        var paymentTypeLabel = CreateSettingsLabel();
        paymentTypeLabel.SetBinding(Label.TextProperty, nameof(CreditCartTransactionFormDialogModel.PaymentType));

        var separatorLabel = CreateSettingsLabel();
        separatorLabel.Text = " : ";

        var amountLabel = CreateSettingsLabel();
        amountLabel.SetBinding(Label.TextProperty, nameof(CreditCartTransactionFormDialogModel.AmountToDebit), stringFormat: "{0:c}");

        var amountStack = new HorizontalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Children = { amountCaptionLabel, paymentTypeLabel, separatorLabel, amountLabel }
        };

        var optionsButton = new Button
        {
            HorizontalOptions = LayoutOptions.End,
            Padding = new Thickness(10),
            Style = (Style)FindResource("TransparentButton"),
            ImageSource = ImageSource.FromFile("options_blanc.png")
        };
        optionsButton.SetBinding(Button.CommandProperty, nameof(CreditCartTransactionFormDialogModel.OptionsCommand));

        var statusLabel = CreateSettingsLabel();
        statusLabel.SetBinding(Label.TextProperty, nameof(CreditCartTransactionFormDialogModel.TransactionStatus));
        Grid.SetRow(statusLabel, 1);
        statusLabel.FontAttributes = FontAttributes.Bold;
        statusLabel.HorizontalOptions = LayoutOptions.Center;
        statusLabel.VerticalOptions = LayoutOptions.Center;

        var headerGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Star)
            },
            Children = { amountStack, optionsButton, statusLabel }
        };

        var headerBorder = new Border
        {
            BackgroundColor = (Color)FindResource("Black"),
            Style = (Style)FindResource("FormBorderStyle"),
            Content = headerGrid
        };

        // Body: trace log and validation buttons
        var traceList = new CollectionView
        {
            ItemTemplate = new DataTemplate(LoadDataTemplate)
        };
        traceList.SetBinding(ItemsView.ItemsSourceProperty, nameof(CreditCartTransactionFormDialogModel.TraceMessages));
        Grid.SetColumnSpan(traceList, 5);
        traceList.SetBinding(VisualElement.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.IsTraceMode));

        var refreshTraceButton = new Button
        {
            Style = (Style)FindResource("TransparentButton")
        };
        Grid.SetRow(refreshTraceButton, 1);
        Grid.SetColumnSpan(refreshTraceButton, 5);
        refreshTraceButton.SetBinding(Button.CommandProperty, nameof(CreditCartTransactionFormDialogModel.RefreshTraceCommand));
        refreshTraceButton.SetBinding(VisualElement.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.IsTraceMode));

        var autoValidationButton = new Button
        {
            Text = "Auto validation",
            Style = (Style)FindResource("TransparentButton")
        };
        Grid.SetRow(autoValidationButton, 2);
        Grid.SetColumn(autoValidationButton, 3);
        autoValidationButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "valider_noir.png", "valider_blanc.png");
        autoValidationButton.SetBinding(VisualElement.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.IsAutoEnabled));
        autoValidationButton.SetBinding(Button.CommandProperty, nameof(CreditCartTransactionFormDialogModel.AutoValidationCommand));

        var manualValidationButton = new Button
        {
            Text = "Forcer validation",
            Style = (Style)FindResource("TransparentButton")
        };
        Grid.SetRow(manualValidationButton, 2);
        Grid.SetColumn(manualValidationButton, 3);
        manualValidationButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "valider_noir.png", "valider_blanc.png");
        manualValidationButton.SetBinding(VisualElement.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.IsManualValidation));
        manualValidationButton.SetBinding(Button.CommandProperty, nameof(CreditCartTransactionFormDialogModel.ManualValidationCommand));

        var bodyGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(150)),
                new RowDefinition(new GridLength(100)),
                new RowDefinition(new GridLength(10))
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(20)),
                new ColumnDefinition(new GridLength(180)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(180)),
                new ColumnDefinition(new GridLength(20))
            },
            Children = { traceList, refreshTraceButton, autoValidationButton, manualValidationButton }
        };
        Grid.SetRow(bodyGrid, 1);

        // Options overlay: cancel or force validation
        var optionsStack = new StackLayout
        {
            Margin = new Thickness(10),
            Children =
            {
                CreateMenuOption("annuler_noir.png", "annuler_blanc.png", "Abandon", nameof(CreditCartTransactionFormDialogModel.CancelTransactionCommand)),
                CreateMenuOption("valider_noir.png", "valider_blanc.png", "Forcer validation", nameof(CreditCartTransactionFormDialogModel.ManualValidationCommand))
            }
        };
        Grid.SetRow(optionsStack, 0);

        var optionsMenu = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)FindResource("MenuGrid"),
            WidthRequest = 360,
            Children = { optionsStack }
        };

        var optionsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        optionsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CreditCartTransactionFormDialogModel.OptionsCommand));

        var optionsOverlay = new Grid
        {
            Children = { optionsMenu }
        };
        Grid.SetRow(optionsOverlay, 1);
        Grid.SetRowSpan(optionsOverlay, 2);
        optionsOverlay.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, nameof(CreditCartTransactionFormDialogModel.OptionsVisible));
        optionsOverlay.GestureRecognizers.Add(optionsTap);

        var mainGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(160)),
                new RowDefinition(GridLength.Star)
            },
            Children = { headerBorder, bodyGrid, optionsOverlay }
        };

        Content = new Border
        {
            Margin = new Thickness(0, 10, 0, 10),
            HorizontalOptions = LayoutOptions.Fill,
            HeightRequest = 470,
            MaximumWidthRequest = 720,
            Style = (Style)FindResource("FormBorderStyle"),
            VerticalOptions = LayoutOptions.Fill,
            Content = mainGrid
        };
    }

    /// <summary>
    /// Looks keys up in the application-wide resource dictionary, so Application.Current must
    /// already be set.
    /// </summary>
    private static object FindResource(string key) => Application.Current!.Resources[key];

    private static Label CreateSettingsLabel() => new Label
    {
        Style = (Style)FindResource("KioskSettingsLabelStyle"),
        TextColor = (Color)FindResource("White")
    };

    private static ContentView CreateMenuOption(string lightIcon, string darkIcon, string text, string commandPath)
    {
        var icon = new Image
        {
            Style = (Style)FindResource("ImageMenuOption")
        };
        // The first icon is used in the light theme and the second in the dark theme.
        icon.SetAppTheme<ImageSource>(Image.SourceProperty, lightIcon, darkIcon);

        var label = new Label
        {
            Style = (Style)FindResource("LabelMenuOption"),
            Text = text
        };

        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // The path resolves against the inherited BindingContext, so commandPath must name a
        // command on the page's view model.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

        var option = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60,
            Content = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(60)),
                    new ColumnDefinition(GridLength.Star)
                },
                Children = { icon, label }
            }
        };
        option.Behaviors.Add(new PressTouchBehavior());
        // The tap is attached to the whole row, so tapping either the icon or the label runs the
        // command.
        option.GestureRecognizers.Add(tap);
        return option;
    }
}
