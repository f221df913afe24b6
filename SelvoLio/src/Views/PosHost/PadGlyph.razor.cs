/*
 * Draws one of a small fixed set of line icons as an inline SVG, chosen by Name. The svg element
 * and its stroke styling are always emitted, and the switch only adds the inner shapes, so every
 * icon takes its colour from the surrounding text through currentColor.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Small stroke line-art glyphs.
/// </summary>
public class PadGlyph : ComponentBase
{
    /// <summary>
    /// Matched by exact, case-sensitive comparison; any value outside the five cases, including the
    /// empty default, renders an empty 22-pixel svg with no shapes.
    /// </summary>
    [Parameter][EditorRequired] public string Name { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "svg");
        __builder.AddAttribute(1, "width", "22");
        __builder.AddAttribute(2, "height", "22");
        // Shapes use 24-unit coordinates that are scaled into the 22-pixel box.
        __builder.AddAttribute(3, "viewBox", "0 0 24 24");
        __builder.AddAttribute(4, "fill", "none");
        __builder.AddAttribute(5, "stroke", "currentColor");
        __builder.AddAttribute(6, "stroke-width", "2");
        __builder.AddAttribute(7, "stroke-linecap", "round");
        __builder.AddAttribute(8, "stroke-linejoin", "round");
        // The icon is hidden from assistive technology, so the control around it must carry its
        // own accessible label.
        __builder.AddAttribute(9, "aria-hidden", "true");

        // Each case has its own sequence number, so the renderer can tell the markup blocks apart
        // when Name changes between renders.
        switch (Name)
        {
            case "minus":
                __builder.AddMarkupContent(10, "<path d=\"M3 12h8\"></path>\r\n            <path d=\"M15 8l3-2v12\"></path>");
                break;
            case "plus":
                __builder.AddMarkupContent(11, "<path d=\"M3 12h8M7 8v8\"></path>\r\n            <path d=\"M15 8l3-2v12\"></path>");
                break;
            case "comment":
                // Comment (bubble, two lines of text).
                __builder.AddMarkupContent(12, "<rect x=\"3\" y=\"4\" width=\"18\" height=\"14\" rx=\"2\"></rect>\r\n            <path d=\"M7 9h10M7 13h6\"></path>");
                break;
            case "arrow":
                __builder.AddMarkupContent(13, "<path d=\"M4 12h15\"></path>\r\n            <path d=\"M13 6l6 6-6 6\"></path>");
                break;
            case "search":
                // Search.
                __builder.AddMarkupContent(14, "<circle cx=\"10.5\" cy=\"10.5\" r=\"6.5\"></circle>\r\n            <path d=\"M15.5 15.5 L21 21\"></path>");
                break;
        }

        __builder.CloseElement();
    }
}
