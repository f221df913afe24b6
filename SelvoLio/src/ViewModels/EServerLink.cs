/*
 * Server link states; Checking is member 0 and so the default value.
 */
namespace SelvoLio.ViewModels;

public enum EServerLink
{
    Checking,
    Connected,
    Unreachable
}
