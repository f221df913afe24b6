/*
 * Immutable description of one gesture's rights. It holds the sales-type role flag and the general
 * role flag, either of which may be null, plus the lock that guards the gesture and whether a
 * licence is needed. Register is free text naming where the check is made.
 */
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Permissions;

/// <summary>Droits d'un geste, indépendants de l'interface.</summary>
public sealed class GestureRight
{
    public GestureRight(Gesture gesture, ESalesTypeRoleFlag1? salesRole, ERoleFlag1? generalRole, GestureLock lockKind, bool lockOnlyWithoutRoleSecurity, bool requiresLicence, string register)
    {
        Gesture = gesture;
        SalesRole = salesRole;
        GeneralRole = generalRole;
        Lock = lockKind;
        LockOnlyWithoutRoleSecurity = lockOnlyWithoutRoleSecurity;
        RequiresLicence = requiresLicence;
        Register = register;
    }

    public Gesture Gesture { get; }
    public ESalesTypeRoleFlag1? SalesRole { get; }
    public ERoleFlag1? GeneralRole { get; }
    public GestureLock Lock { get; }
    public bool LockOnlyWithoutRoleSecurity { get; }
    public bool RequiresLicence { get; }
    public string Register { get; }
}
