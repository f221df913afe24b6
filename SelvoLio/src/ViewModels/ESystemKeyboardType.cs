/*
 * Four keyboard kinds; Text is member 0 and so the default value.
 */
namespace SelvoLio.ViewModels
{
    public enum ESystemKeyboardType
    {
        Text,
        Phone,
        Mail,
        Numeric
    }
}
