/*
 * Three modes, with Off as the zero default, then Observe and Enforce.
 */
namespace SelvoLio.Services;

public enum UserPermissionMode
{
    Off,
    Observe,
    Enforce
}
