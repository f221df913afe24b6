/*
 * Each public method passes its own shapes to Icon, which wraps them in one svg element on a
 * 24-unit viewBox with unfilled lines stroked in currentColor. The icon therefore takes the colour
 * of the surrounding text and scales to the pixel size it is asked for.
 */
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.Agent.Components;

/// <summary>
/// The agent's line icons as inline SVG, drawn in the current text colour at the given size in pixels.
/// </summary>
public static class AppIcons
{
    /// <summary>
    /// Every icon's shapes use the 24×24 coordinate space of Icon's viewBox, so the size argument
    /// alone scales them.
    /// </summary>
    public static MarkupString Sparkles(int size) => Icon(size, "<path d=\"M12 3l1.8 5.2L19 10l-5.2 1.8L12 17l-1.8-5.2L5 10l5.2-1.8z\"/><path d=\"M19 15l.8 2.2L22 18l-2.2.8L19 21l-.8-2.2L16 18l2.2-.8z\"/>");

    public static MarkupString Mic(int size) => Icon(size, "<rect x=\"9\" y=\"2\" width=\"6\" height=\"12\" rx=\"3\"/><path d=\"M5 10a7 7 0 0 0 14 0\"/><path d=\"M12 17v5\"/>");

    public static MarkupString PhoneOff(int size) => Icon(size, "<path d=\"M5 4h4l2 5-2.5 1.5a11 11 0 0 0 5 5L15 13l5 2v4a2 2 0 0 1-2 2A16 16 0 0 1 3 6a2 2 0 0 1 2-2\"/><path d=\"M22 2L2 22\"/>");

    public static MarkupString Stop(int size) => Icon(size, "<rect x=\"6\" y=\"6\" width=\"12\" height=\"12\" rx=\"1\"/>");

    public static MarkupString Volume(int size) => Icon(size, "<path d=\"M11 5L6 9H2v6h4l5 4z\"/><path d=\"M15.5 8.5a5 5 0 0 1 0 7\"/><path d=\"M19 5a10 10 0 0 1 0 14\"/>");

    public static MarkupString Send(int size) => Icon(size, "<path d=\"M22 2L11 13\"/><path d=\"M22 2l-7 20-4-9-9-4z\"/>");

    public static MarkupString AudioLines(int size) => Icon(size, "<path d=\"M2 10v4\"/><path d=\"M6 6v12\"/><path d=\"M10 3v18\"/><path d=\"M14 8v8\"/><path d=\"M18 5v14\"/><path d=\"M22 10v4\"/>");

    public static MarkupString Camera(int size) => Icon(size, "<path d=\"M3 7h4l2-3h6l2 3h4v13H3z\"/><circle cx=\"12\" cy=\"13\" r=\"4\"/>");

    public static MarkupString Key(int size) => Icon(size, "<circle cx=\"7.5\" cy=\"15.5\" r=\"4.5\"/><path d=\"M10.7 12.3L21 2\"/><path d=\"M16 7l3 3\"/><path d=\"M18 5l3 3\"/>");

    /// <summary>
    /// Wrapping the text in MarkupString makes Blazor render the body as elements instead of
    /// escaped text. Size sets both width and height: 20 gives a 20×20 px icon, with the 24-unit
    /// drawing scaled by 20/24. aria-hidden keeps the icon out of the accessibility tree.
    /// </summary>
    private static MarkupString Icon(int size, string body)
        => new($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{size}\" height=\"{size}\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\" stroke-linecap=\"round\" stroke-linejoin=\"round\" aria-hidden=\"true\">{body}</svg>");
}
