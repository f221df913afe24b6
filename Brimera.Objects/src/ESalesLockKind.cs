/*
 * Reason a sale is locked, 1 to 3; the default value 0 matches no member.
 */
namespace Brimera.Objects;

public enum ESalesLockKind
{
    ReplacedBase = 1,
    SalesLocked = 2,
    LateZ = 3,
}
