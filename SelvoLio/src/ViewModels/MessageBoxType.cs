/*
 * Five message box kinds; Info is member 0 and so the default.
 */
namespace SelvoLio.ViewModels;

public enum MessageBoxType
{
    Info,
    Confirm,
    Warning,
    Error,
    Success
}
