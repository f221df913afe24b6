/*
 * Pad keyboard styles Flow, Pad and Pos; the last two names reuse Flow and Pad.
 */
namespace Brimera.Objects.Pad
{
    public enum EPadKeyboardStyle
    {
        Flow,
        Pad,
        Pos,
        ProductFlow = Flow,
        IdeKeyboard = Pad,
    }
}
