/*
 * Text decorations; Strikethrough is a second spelling of StrikeThrough, and both equal 2.
 */
namespace Brimera.Objects.UIConfig
{
    public enum EUITextDecorations
    {
        None = 0,
        Underline = 1,
        StrikeThrough = 2,
        Strikethrough = StrikeThrough
    }
}
