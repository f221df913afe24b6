/*
 * Keyboard types: None is 0 and the default, Alpha is 1 and Numeric is 2.
 */
namespace Brimera.Objects;

public enum EKeyboardType
{
    None,
    Alpha,
    Numeric
}
