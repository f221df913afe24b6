/*
 * Renders the payment-mode choice screen. OnInitialized refreshes payment availability in the
 * session before the first render builds the layout. The layout runs, in order: wallpaper, title,
 * total due, the available payment buttons, and a footer holding accessibility, back and language
 * controls. Every button hands control to a Session method, and the screen itself keeps no state.
 */
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Components.Shared;
using SelvoLio.Views.KioskBlazor.State;
using Brimera.Objects.Kiosk;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.KioskBlazor.Components.Screens;

/// <summary>
/// Pay / Pay later choice.
/// KIOSK< page de choix de paiement.
/// </summary>
public class KioskPaymentModeScreen : KioskComponentBase
{
    /// <inheritdoc />
    protected override EKioskChange Mask
        => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Cart;

    /// <summary>
    /// This is re-evaluated on every access, and null sections pass through as null Config
    /// parameters.
    /// </summary>
    private KioskPaymentModeSelectionConfig Config
        => Session.KioskAppearanceConfig?.PaymentModeSelection;

    /// <inheritdoc />
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // OnInitialized runs once per instance before the first render, so the kiosk-payment check
        // in BuildRenderTree sees refreshed availability every time the screen is created.
        Session.RefreshPaymentAvailability();
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Theme backdrop then content.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-screen k-paymentmode");
        __builder.OpenComponent<KioskImage>(2);
        __builder.AddComponentParameter(3, "Config", General?.WallPaper);
        __builder.AddComponentParameter(4, "Class", "k-screen-bg");
        __builder.CloseComponent();
        __builder.AddMarkupContent(5, "\r\n\r\n    ");
        __builder.OpenComponent<KioskText>(6);
        __builder.AddComponentParameter(7, "Config", Config?.Title);
        __builder.AddComponentParameter(8, "Class", "k-screen-title");
        __builder.CloseComponent();
        __builder.AddMarkupContent(9, "\r\n\r\n    ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "k-payment-center");
        __builder.OpenComponent<KioskText>(12);
        __builder.AddComponentParameter(13, "Config", Config?.TotalDueLabel);
        // Concatenation treats a null label text as empty. A label "Total" produces "Total : "
        // followed by the FormatAmount output, and a missing label leaves just " : " and the
        // amount.
        __builder.AddComponentParameter(14, "Text", Config?.TotalDueLabel?.Text + " : " + Brimera.ApplicationObjects.SystemConfig.FormatAmount(Session.TotalDue));
        __builder.AddComponentParameter(15, "Class", "k-payment-total");
        __builder.CloseComponent();
        __builder.AddMarkupContent(16, "\r\n\r\n        ");
        __builder.OpenElement(17, "div");
        __builder.AddAttribute(18, "class", "k-mode-choices");
        // The two choices depend on separate sources: session availability for kiosk payment, app
        // config for POS. When both are false, the choices div renders empty.
        if (Session.IsKioskPaymentAvailable)
        {
            __builder.OpenComponent<KioskButton>(19);
            __builder.AddComponentParameter(20, "Config", Config?.KioskPaymentButton);
            __builder.AddComponentParameter(21, "Class", "k-mode-choice");
            __builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create(this, Session.PayAtKioskAsync));
            __builder.CloseComponent();
        }
        // Pay at POS (pay later) only when it is enabled in the kiosk config.
        if (Session.KioskAppConfig?.IsPosPaymentActive ?? false)
        {
            // The `?? false` default hides the POS button when the app config is null.
            __builder.OpenComponent<KioskButton>(23);
            __builder.AddComponentParameter(24, "Config", Config?.PosPaymentButton);
            __builder.AddComponentParameter(25, "Class", "k-mode-choice");
            __builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create(this, Session.PayAtPosAsync));
            __builder.CloseComponent();
        }
        __builder.CloseElement(); // <!-- .k-mode-choices -->
        __builder.CloseElement(); // <!-- .k-payment-center -->
        __builder.AddMarkupContent(27, "\r\n\r\n    ");
        __builder.OpenElement(28, "div");
        __builder.AddAttribute(29, "class", "k-screen-footer");
        // Start group: the accessibility trigger.
        __builder.OpenElement(30, "div");
        __builder.AddAttribute(31, "class", "k-screen-footer-start");
        // The accessibility button sits in the start group, while the back button goes straight
        // into the footer between the start and end groups.
        __builder.OpenComponent<KioskAccessibilityButton>(32);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(33, "\r\n        ");
        __builder.OpenComponent<KioskButton>(34);
        __builder.AddComponentParameter(35, "Config", Config?.BackButton);
        __builder.AddComponentParameter(36, "Class", "k-btn");
        // BackToOrder is passed as a method group, like ReturnToWelcome on the completed screen.
        __builder.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create(this, Session.BackToOrder));
        __builder.CloseComponent();
        __builder.AddMarkupContent(38, "\r\n        ");
        __builder.OpenElement(39, "div");
        __builder.AddAttribute(40, "class", "k-screen-footer-end");
        // The language picker is rendered with no parameters and fills the footer's end group.
        __builder.OpenComponent<KioskLanguagePicker>(41);
        __builder.CloseComponent();
        __builder.CloseElement(); // <!-- .k-screen-footer-end -->
        __builder.CloseElement(); // <!-- .k-screen-footer -->
        __builder.CloseElement(); // <!-- .k-screen -->
    }
}
