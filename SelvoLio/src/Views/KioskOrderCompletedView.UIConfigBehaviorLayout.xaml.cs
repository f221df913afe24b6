/*
 * Builds the order-completed kiosk page in code and binds it to the view model passed in. The
 * constructor swaps in the grid built by CreateContent, then sets the view model as binding
 * context so every path-based binding in that tree resolves against it. Text, styling, wallpaper
 * and sizing come from paths into the view model's appearance config, while visibility follows the
 * payment-success and pay-at-POS flags. The constructor also hands a diagnostic snapshot to Log
 * once at construction and again on every property change of the view model.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskOrderCompletedView : ContentPage
{
    /// <summary>
    /// Both prefixes end in a dot so a member name can be appended directly, e.g.
    /// WallPaperConfigPath + "BackColor" gives "KioskAppearanceConfig.General.WallPaper.BackColor".
    /// </summary>
    private const string OrderCompletedConfigPath = "KioskAppearanceConfig.OrderCompleted.";
    private const string WallPaperConfigPath = "KioskAppearanceConfig.General.WallPaper.";

    public KioskOrderCompletedView(KioskOrderCompletedViewModel viewModel)
    {
        InitializeComponent();
        // Content is replaced before BindingContext is set, so the bindings created in
        // CreateContent resolve when the context arrives on the next line.
        Content = CreateContent();
        BindingContext = viewModel;

        Log("H4,H5", "KioskOrderCompletedView.xaml.cs", "ctor", new
        {
            hasVM = viewModel is not null,
            mainPanelLabelIsBound = MainPaymentStatusLabel?.BindingContext is not null,
            cfgWallpaperBg = ((viewModel as BaseKioskPageViewModel)?.KioskAppearanceConfig?.General?.WallPaper?.BackColor),
            cfgPageBg = ((viewModel as BaseKioskPageViewModel)?.KioskAppearanceConfig?.General?.Palette?.Background),
        });

        if (viewModel is not null)
        {
            // The handler is an anonymous lambda, so it cannot be detached later. Its
            // wouldShowPanel value is true only when both flags are false, e.g.
            // IsPaymentSuccessfull false and IsPayAtPos false.
            viewModel.PropertyChanged += (_, e) =>
            {
                Log("H4", "KioskOrderCompletedView.xaml.cs", "VM.PropertyChanged", new
                {
                    prop = e.PropertyName,
                    bodyVisibility = KioskOrderCompletedViewModel.BodyVisibility,
                    wouldShowPanel = !viewModel.IsPaymentSuccessfull && !viewModel.IsPayAtPos,
                    kioskHeight = viewModel.KioskHeight,
                    mgTitleText = viewModel.KioskAppearanceConfig?.OrderCompleted?.SuccessTitle?.Text,
                    mgTitleFont = viewModel.KioskAppearanceConfig?.OrderCompleted?.SuccessTitle?.FontSize,
                    mgTitleFg = viewModel.KioskAppearanceConfig?.OrderCompleted?.SuccessTitle?.FontColor,
                    mgTitleX = viewModel.KioskAppearanceConfig?.OrderCompleted?.SuccessTitle?.PositionX,
                    mgTitleY = viewModel.KioskAppearanceConfig?.OrderCompleted?.SuccessTitle?.PositionY,
                    mgTitleFlow = viewModel.KioskAppearanceConfig?.OrderCompleted?.SuccessTitle?.Flow,
                    mgSubText = viewModel.KioskAppearanceConfig?.OrderCompleted?.SuccessSubTitle?.Text,
                    isSuccessful = viewModel.IsPaymentSuccessfull,
                    statusText = viewModel.PaymentStatusText,
                    instructionText = viewModel.InstructionMessageText,
                    countdown = viewModel.CountdownText,
                });
            };
        }
    }

    private Grid CreateContent()
    {
        // This sets the page's own background, while the root grid gets the wallpaper BackColor
        // further down, so the palette colour shows only where the root grid does not cover the
        // page.
        SetBinding(BackgroundColorProperty, "KioskAppearanceConfig.General.Palette.Background");

        var wallpaper = new Image();
        wallpaper.SetBinding(Image.AspectProperty, WallPaperConfigPath + "StretchMode");
        wallpaper.SetBinding(BackgroundColorProperty, WallPaperConfigPath + "BackColor");
        wallpaper.SetBinding(Image.SourceProperty, WallPaperConfigPath + "ActualSource");

        var body = new VerticalStackLayout();
        // The whole title block is hidden unless IsPaymentSuccessfull is true.
        body.SetBinding(IsVisibleProperty, nameof(KioskOrderCompletedViewModel.IsPaymentSuccessfull));
        body.Children.Add(CreateLabel(OrderCompletedConfigPath + "SuccessTitle.Text", "SuccessTitle", null));
        body.Children.Add(CreateLabel(OrderCompletedConfigPath + "SuccessSubTitle.Text", "SuccessSubTitle", nameof(KioskOrderCompletedViewModel.IsPaymentSuccessfull)));

        // Each label here carries its own visibility flag. The two order-number labels pass null,
        // so they stay visible in every state.
        var statusPanel = new VerticalStackLayout
        {
            Children =
            {
                CreateLabel(nameof(KioskOrderCompletedViewModel.PaymentStatusText), "SuccessStatus", nameof(KioskOrderCompletedViewModel.IsPaymentSuccessfull)),
                CreateLabel(OrderCompletedConfigPath + "PayAtPosStatus.Text", "PayAtPosStatus", nameof(KioskOrderCompletedViewModel.IsPayAtPos)),
                CreateLabel(OrderCompletedConfigPath + "PayAtPosInstruction.Text", "PayAtPosInstruction", nameof(KioskOrderCompletedViewModel.IsPayAtPos)),
                CreateLabel(OrderCompletedConfigPath + "OrderNumberLabel.Text", "OrderNumberLabel", null),
                CreateLabel("KioskContext.OpSalesOrder.SalesOrder.Name", "OrderNumber", null),
                CreateLabel(nameof(KioskOrderCompletedViewModel.InstructionMessageText), "SuccessInstruction", nameof(KioskOrderCompletedViewModel.IsPaymentSuccessfull)),
            },
        };

        var closeButton = new Button();
        // The attached property receives the whole CloseButton config object for styling, while
        // the button text is bound separately to its nested Text.Text value.
        closeButton.SetBinding(UIConfigBehavior.ButtonConfigProperty, OrderCompletedConfigPath + "CloseButton");
        closeButton.SetBinding(Button.CommandProperty, nameof(KioskOrderCompletedViewModel.GoToWelcomeCommand));
        closeButton.SetBinding(Button.TextProperty, OrderCompletedConfigPath + "CloseButton.Text.Text");

        var countdownLabel = CreateLabel(nameof(KioskOrderCompletedViewModel.CountdownText), "CountdownMessage", null);

        var printReceiptButton = new Button();
        // Only styling and the command are bound here; no Text binding is set on this button.
        printReceiptButton.SetBinding(UIConfigBehavior.ButtonConfigProperty, OrderCompletedConfigPath + "PrintReceiptButton");
        printReceiptButton.SetBinding(Button.CommandProperty, nameof(KioskOrderCompletedViewModel.ShowReceiptCommand));

        var innerGrid = new Grid
        {
            Children =
            {
                new VerticalStackLayout
                {
                    // The order of this list is the top-to-bottom order on screen.
                    Children = { body, statusPanel, closeButton, countdownLabel, printReceiptButton },
                },
            },
        };
        // Height and vertical alignment both come from the view model, so the content block
        // follows KioskHeight and MainInnerGridVerticalOptions.
        innerGrid.SetBinding(HeightRequestProperty, nameof(KioskOrderCompletedViewModel.KioskHeight));
        innerGrid.SetBinding(VerticalOptionsProperty, nameof(KioskOrderCompletedViewModel.MainInnerGridVerticalOptions));

        // Both children share the single grid cell, and the wallpaper is added first so innerGrid
        // draws above it.
        var root = new Grid
        {
            Children = { wallpaper, innerGrid },
        };
        root.SetBinding(BackgroundColorProperty, WallPaperConfigPath + "BackColor");
        return root;
    }

    /// <summary>
    /// textPath is bound as given against the view model, but configName is appended to the
    /// order-completed prefix, e.g. "SuccessTitle" becomes
    /// "KioskAppearanceConfig.OrderCompleted.SuccessTitle". A null visibilityPath leaves IsVisible
    /// at its default of true.
    /// </summary>
    private static Label CreateLabel(string textPath, string configName, string visibilityPath)
    {
        var label = new Label();
        if (visibilityPath is not null)
        {
            label.SetBinding(IsVisibleProperty, visibilityPath);
        }

        label.SetBinding(Label.TextProperty, textPath);
        label.SetBinding(UIConfigBehavior.TextConfigProperty, OrderCompletedConfigPath + configName);
        return label;
    }
}
