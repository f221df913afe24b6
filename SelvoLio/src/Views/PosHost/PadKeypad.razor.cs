/*
 * Lays out caller-supplied keys as buttons on a CSS grid and reports each press through OnKey.
 * Each key sets its own grid position and spans, so the caller controls the whole layout. A key
 * shows an SVG icon built from its Icon path data when it has one, and its Label text otherwise.
 * The styling comes from a style block emitted beside the keypad root, with sizes and colours read
 * from CSS custom properties that fall back to fixed defaults.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Renders a fixed-layout keypad from an explicit list of keys.
/// </summary>
public class PadKeypad : ComponentBase
{
    /// <summary>
    /// Keys are rendered in list order; an empty list gives a grid holding only ChildContent.
    /// </summary>
    [Parameter][EditorRequired] public IReadOnlyList<PadKey> Keys { get; set; } = Array.Empty<PadKey>();

    /// <summary>Raised with the pressed key.</summary>
    [Parameter] public EventCallback<PadKey> OnKey { get; set; }

    /// <summary>Extra classes on the keypad host (merged with `kp`).</summary>
    [Parameter] public string? Class { get; set; }

    /// <summary>
    /// Extra markup rendered inside the keypad root, before the keys.
    /// </summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Used only when a key's own Class is null. Clear and Decimal share the smaller amount style,
    /// and every kind other than Validate, Clear or Decimal gets the plain key style.
    /// </summary>
    private static string DefaultClass(EPadKey kind) => kind switch
    {
        EPadKey.Validate => "kp-validate",
        EPadKey.Clear or EPadKey.Decimal => "kp-amount",
        _ => "kp-key",
    };

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // The kp grid class is always present; a null Class leaves just "kp " with a trailing
        // space.
        __builder.AddAttribute(1, "class", "kp " + Class);
        __builder.AddContent(2, ChildContent);

        foreach (var key in Keys)
        {
            __builder.OpenElement(3, "button");
            __builder.AddAttribute(4, "type", "button");
            __builder.AddAttribute(5, "class", key.Class ?? DefaultClass(key.Kind));
            // For example, Col 1, ColSpan 2, Row 4 and RowSpan 1 give grid-column:1/span
            // 2;grid-row:4/span 1, so the key covers two columns of the fourth row.
            __builder.AddAttribute(6, "style", $"grid-column:{key.Col}/span {key.ColSpan};grid-row:{key.Row}/span {key.RowSpan}");
            // Only icon keys get an aria-label, carrying their Label, because text keys already
            // show it; a null value leaves the attribute out.
            __builder.AddAttribute(7, "aria-label", key.Icon is null ? null : key.Label);
            // The lambda captures this iteration's key, so each button reports its own key rather
            // than the last one in the list.
            __builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OnKey.InvokeAsync(key)));

            if (key.Icon is { } path)
            {
                __builder.OpenElement(9, "svg");
                __builder.AddAttribute(10, "viewBox", "0 0 24 24");
                __builder.AddAttribute(11, "width", "1em");
                __builder.AddAttribute(12, "height", "1em");
                __builder.AddAttribute(13, "fill", "currentColor");
                __builder.AddAttribute(14, "aria-hidden", "true");
                __builder.OpenElement(15, "path");
                // Icon is used as raw SVG path data in a 24-unit box, filled rather than stroked,
                // and sized to 1em so it scales with the keypad font.
                __builder.AddAttribute(16, "d", path);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                __builder.AddContent(17, key.Label);
            }

            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.AddMarkupContent(18, "\r\n\r\n");
        // Without --kp-cols the grid has four equal columns, and without --kp-rows the rows are
        // implicit and sized by their content.
        __builder.AddMarkupContent(19, "<style>\r\n.kp {\r\n    display: grid;\r\n    grid-template-columns: var(--kp-cols, repeat(4, 1fr));\r\n    grid-template-rows: var(--kp-rows, none);\r\n    grid-gap: var(--kp-gap, 4px);\r\n    font-size: var(--kp-font, 16px);\r\n}\r\n\r\n.kp-key,\r\n.kp-amount,\r\n.kp-validate {\r\n    border: 1px solid var(--p-divider, #e0e0e0);\r\n    border-radius: var(--pad-radius, 12px);\r\n    background: var(--p-surface-variant, #f2f2f4);\r\n    color: var(--p-on-surface, #1e1e2e);\r\n    font-family: inherit;\r\n    font-size: 1em;\r\n    font-weight: 700;\r\n    cursor: pointer;\r\n    touch-action: manipulation;\r\n}\r\n\r\n.kp-amount {\r\n    font-size: .875em;\r\n}\r\n\r\n.kp-validate {\r\n    border-color: transparent;\r\n    background: var(--p-primary, #2f6fed);\r\n    color: var(--p-on-primary, #ffffff);\r\n    font-size: 1.375em;\r\n}\r\n</style>");
    }
}
