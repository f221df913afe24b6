/*
 * Renders a receipt-style popup from a KioskReceiptModel, placed with the k-overlay-top class: a
 * title header, one paragraph per entry of Model.Lines with its own alignment, and a single OK
 * button. The OK button calls Model.Cancel, and a tap on the backdrop goes to OnBackdropTapped.
 * Clicks inside the panel are stopped before they reach the backdrop.
 */
namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

using Brimera.Objects;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

/// <summary>Receipt-style popup: OK only, top-of-screen.</summary>
public class KioskReceiptOverlay : KioskOverlayComponentBase<KioskReceiptModel>
{
    /// <summary>
    /// Maps a line's alignment to an inline CSS rule. Center and Right get their own rule and any
    /// other value falls back to text-align:left, so Right yields "text-align:right;".
    /// </summary>
    private static string Align(ETextAlignment alignment) => alignment switch
    {
        ETextAlignment.Center => "text-align:center;", ETextAlignment.Right => "text-align:right;", _ => "text-align:left;"
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay k-overlay-top");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-receipt");
        builder.AddAttribute(5, "style", Frame(null));
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        builder.OpenElement(7, "header");
        builder.AddAttribute(8, "class", "k-receipt-head");
        builder.AddContent(9, Model.Title);
        builder.CloseElement();
        builder.AddMarkupContent(10, "\r\n\r\n        ");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "k-receipt-body");
        // Lines carry no key, so Blazor diffs the paragraphs by position, and each paragraph
        // reuses sequence numbers 13 to 16.
        foreach (TextItem line in Model.Lines)
        {
            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "k-receipt-line");
            builder.AddAttribute(15, "style", Align(line.TextAlignment));
            builder.AddContent(16, line.Text);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(17, "\r\n\r\n        ");

        builder.OpenElement(18, "footer");
        builder.AddAttribute(19, "class", "k-receipt-foot k-confirm-actions");
        builder.OpenComponent<KioskButton>(20);
        builder.AddComponentParameter(21, "Class", "k-btn k-btn-primary");
        builder.AddComponentParameter(22, "Text", "OK");
        builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
