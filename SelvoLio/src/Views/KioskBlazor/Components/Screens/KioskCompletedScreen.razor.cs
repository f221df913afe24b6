/*
 * Renders the order-completed screen from Session state and the OrderCompleted appearance section:
 * wallpaper, success visuals, payment status, order number, optional table marker and customer
 * name, an instruction, and close and countdown controls. Three session flags decide which blocks
 * appear: IsPaymentSuccessfullOrPayAtPos, IsPaymentSuccessfull and IsPayAtPos. The order number
 * and table marker come from splitting the sales order name on square brackets. A replay token
 * taken once per component instance is appended to the GIF URL. If printing failed and receipt
 * items exist, an extra button opens the receipt through the session.
 */
using System;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Components.Shared;
using SelvoLio.Views.KioskBlazor.State;
using Brimera.Objects.Kiosk;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.KioskBlazor.Components.Screens;

/// <summary>
/// Final payment result: a framed animation (GIF / image), the payment-termination status,
/// and the order number (with its table marker and customer name when present).
/// </summary>
public class KioskCompletedScreen : KioskComponentBase
{
    /// <summary>
    /// Environment.TickCount64 gives milliseconds since system start and is read once at
    /// construction. A new screen instance gets a new value, while re-renders of the same instance
    /// reuse it.
    /// </summary>
    private readonly long _ReplayToken = Environment.TickCount64;

    /// <inheritdoc />
    protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language;

    /// <summary>
    /// This is re-read on every access and is null when any link in the chain is null, so every
    /// Config?.X below can pass null.
    /// </summary>
    private KioskOrderCompletedConfig Config => Session.KioskAppearanceConfig?.OrderCompleted;

    /// <summary>Gif URL with a replay token: the value changes each time the screen opens
    /// (to relaunch the animation from the start) while it stays stable within a render
    /// of the page.</summary>
    private string GifUrl
    {
        get
        {
            var url = Theme.ImageUrl(Config?.SuccessGif);
            // The token is joined with '&' when the URL already has a query and with '?'
            // otherwise. With token 5000, "a.gif" becomes "a.gif?r=5000" and "a.gif?v=2" becomes
            // "a.gif?v=2&r=5000". A null URL from Theme.ImageUrl stays null.
            return url == null ? null : url + (url.Contains('?') ? '&' : '?') + "r=" + _ReplayToken;
        }
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-screen k-completed");
        __builder.OpenComponent<KioskImage>(2);
        __builder.AddComponentParameter(3, "Config", General?.WallPaper);
        __builder.AddComponentParameter(4, "Class", "k-screen-bg");
        __builder.CloseComponent();
        __builder.AddMarkupContent(5, "\r\n\r\n    ");
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "k-completed-content");
        // The logo and GIF show for a successful payment or for pay-at-POS, but the title and
        // subtitle below need a successful payment.
        if (Session.IsPaymentSuccessfullOrPayAtPos)
        {
            __builder.OpenComponent<KioskImage>(8);
            __builder.AddComponentParameter(9, "Config", Config?.SuccessLogo);
            __builder.AddComponentParameter(10, "Class", "k-completed-logo");
            __builder.CloseComponent();
            __builder.AddMarkupContent(11, "\r\n            ");
            __builder.OpenComponent<KioskImage>(12);
            __builder.AddComponentParameter(13, "Config", Config?.SuccessGif);
            __builder.AddComponentParameter(14, "Url", GifUrl);
            __builder.AddComponentParameter(15, "Class", "k-completed-gif");
            __builder.CloseComponent();
        }
        if (Session.IsPaymentSuccessfull)
        {
            __builder.OpenComponent<KioskText>(16);
            __builder.AddComponentParameter(17, "Config", Config?.SuccessTitle);
            __builder.AddComponentParameter(18, "Class", "k-completed-title");
            __builder.CloseComponent();
            __builder.AddMarkupContent(19, "\r\n            ");
            __builder.OpenComponent<KioskText>(20);
            __builder.AddComponentParameter(21, "Config", Config?.SuccessSubTitle);
            __builder.AddComponentParameter(22, "Class", "k-completed-subtitle");
            __builder.CloseComponent();
        }
        __builder.OpenComponent<KioskText>(23);
        // Only the styling config changes with pay-at-POS; the text always comes from
        // CompletedPaymentStatusText.
        __builder.AddComponentParameter(24, "Config", Session.IsPayAtPos ? Config?.PayAtPosStatus : Config?.SuccessStatus);
        __builder.AddComponentParameter(25, "Text", Session.CompletedPaymentStatusText);
        __builder.AddComponentParameter(26, "Class", "k-completed-status");
        __builder.CloseComponent();
        if (Session.IsPayAtPos)
        {
            __builder.OpenComponent<KioskText>(27);
            __builder.AddComponentParameter(28, "Config", Config?.PayAtPosInstruction);
            __builder.AddComponentParameter(29, "Class", "k-completed-instruction");
            __builder.CloseComponent();
        }

        // The order name holds the number, then the table marker between brackets.
        var orderParts = (Session.KioskContext?.OpSalesOrder?.SalesOrder?.Name ?? string.Empty).Split('[', ']');
        __builder.OpenComponent<KioskText>(30);
        __builder.AddComponentParameter(31, "Config", Config?.OrderNumberLabel);
        __builder.AddComponentParameter(32, "Class", "k-completed-label");
        __builder.CloseComponent();
        __builder.AddMarkupContent(33, "\r\n        ");
        __builder.OpenComponent<KioskText>(34);
        __builder.AddComponentParameter(35, "Config", Config?.OrderNumber);
        // Split always returns at least one element, so index 0 exists even when the name was null
        // and became an empty string.
        __builder.AddComponentParameter(36, "Text", orderParts[0]);
        __builder.AddComponentParameter(37, "Class", "k-completed-number");
        __builder.CloseComponent();
        // "42[7]" splits into "42", "7" and "", which shows number 42 and table 7. "42" splits
        // into just "42", and "42[]" gives an empty second part, so neither shows a marker.
        if (orderParts.Length > 1 && orderParts[1].Length > 0)
        {
            __builder.OpenComponent<KioskText>(38);
            __builder.AddComponentParameter(39, "Config", Config?.OrderMarker);
            // The table value is passed as the format argument of the CompletedTableMarker
            // translation.
            __builder.AddComponentParameter(40, "Text", KioskTranslation.Get("CompletedTableMarker", new object[] { orderParts[1] }));
            __builder.AddComponentParameter(41, "Class", "k-completed-marker");
            __builder.CloseComponent();
        }
        // Information is shown as the customer name and reuses the OrderMarker config.
        var customerName = Session.KioskContext?.OpSalesOrder?.SalesOrder?.Information;
        if (!string.IsNullOrEmpty(customerName))
        {
            __builder.OpenComponent<KioskText>(42);
            __builder.AddComponentParameter(43, "Config", Config?.OrderMarker);
            __builder.AddComponentParameter(44, "Text", KioskTranslation.Get("CompletedCustomerName", new object[] { customerName }));
            __builder.AddComponentParameter(45, "Class", "k-completed-marker");
            __builder.CloseComponent();
        }
        if (Session.IsPaymentSuccessfull)
        {
            var instruction = Session.CompletedInstructionText;
            // Only null suppresses the instruction, so an empty string still renders an empty
            // text.
            if (instruction != null)
            {
                __builder.OpenComponent<KioskText>(46);
                // When the kiosk context reports a printing failure, the printing-failed
                // instruction style is used instead of the success one.
                __builder.AddComponentParameter(47, "Config", Session.KioskContext?.IsPrintingFailed == true ? Config?.PrintingFailedInstruction : Config?.SuccessInstruction);
                __builder.AddComponentParameter(48, "Text", instruction);
                __builder.AddComponentParameter(49, "Class", "k-completed-instruction");
                __builder.CloseComponent();
            }
        }
        __builder.OpenComponent<KioskButton>(50);
        __builder.AddComponentParameter(51, "Config", Config?.CloseButton);
        __builder.AddComponentParameter(52, "Class", "k-btn k-completed-close");
        // ReturnToWelcome is passed as a method group; EventCallback.Factory.Create ties it to
        // this component.
        __builder.AddComponentParameter(53, "OnClick", EventCallback.Factory.Create(this, Session.ReturnToWelcome));
        __builder.CloseComponent();
        __builder.AddMarkupContent(54, "\r\n\r\n        ");
        // The countdown button takes no parameters here.
        __builder.OpenComponent<KioskCountdownButton>(55);
        __builder.CloseComponent();
        // A receipt can be shown on screen when the ticket could not be printed.
        if (Session.KioskContext?.IsPrintingFailed == true && Session.HasReceiptTextItems)
        {
            // The receipt button needs both a failed print and at least one receipt text item.
            __builder.OpenComponent<KioskButton>(56);
            __builder.AddComponentParameter(57, "Config", Config?.PrintReceiptButton);
            __builder.AddComponentParameter(58, "Class", "k-btn k-completed-receipt");
            __builder.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create(this, Session.ShowReceiptAsync));
            __builder.CloseComponent();
        }
        __builder.CloseElement(); // <!-- .k-completed-content -->
        __builder.CloseElement(); // <!-- .k-screen -->
    }
}
