/*
 * Flag set for cart behaviour, not a data contract: SetOnHold is bit 1.
 */
namespace Brimera.Objects;

[Flags]
public enum ECartBehaviourFlag
{
    None,
    SetOnHold = 1,
}
