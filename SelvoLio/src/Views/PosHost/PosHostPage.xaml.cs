/*
 * Eleven keypad key kinds; Digit is member 0, so a default EPadKey is Digit.
 */
namespace SelvoLio.Views.PosHost
{
    public enum EPadKey
    {
        Digit,
        Decimal,
        Clear,
        Backspace,
        Sign,
        Multiply,
        Validate,
        Amount,
        Calculator,
        Operator,
        Percent,
    }
}
