/*
 * Keyboard display modes: NameFirst is 0 and the default, and CodeNameFirst is 1.
 */
namespace Brimera.Objects;

public enum EKeyboardDisplayMode
{
    NameFirst,
    CodeNameFirst
}
