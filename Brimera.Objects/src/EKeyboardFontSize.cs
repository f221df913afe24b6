/*
 * Each keyboard font size's value equals the number in its name, from 8 to 18; 0 names no member.
 */
namespace Brimera.Objects;

public enum EKeyboardFontSize
{
    Font_8 = 8,
    Font_9,
    Font_10,
    Font_11,
    Font_12,
    Font_13,
    Font_14,
    Font_15,
    Font_16,
    Font_17,
    Font_18
}
