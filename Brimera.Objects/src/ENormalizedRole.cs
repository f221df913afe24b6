/*
 * Normalized roles numbered 0 to 2: User, which is the default, then Manager and Admin.
 */
namespace Brimera.Objects;

public enum ENormalizedRole
{
    User,
    Manager,
    Admin
}
