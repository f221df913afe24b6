/*
 * Result of resolving a gesture lock: whether it is secured, which code check applies, and the
 * specific code. GestureRights.LockOf leaves the code null for locks that have none.
 */
namespace Brimera.Objects.Permissions;

/// <summary>Verrou résolu contre FunctionSecurityOptions.</summary>
public sealed class GestureLockState
{
    public GestureLockState(bool isSecured, ESecurityCodeCheck check, string specificCode)
    {
        IsSecured = isSecured;
        Check = check;
        SpecificCode = specificCode;
    }

    public bool IsSecured { get; }
    public ESecurityCodeCheck Check { get; }
    public string SpecificCode { get; }
}
