/*
 * Identification outcomes numbered 0 to 2, each with one alias that shares its number.
 */
namespace Brimera.Objects;

public enum EIdentificationOutcome
{
    Accepted,
    UnknownKey,
    InsufficientRights,
    Authorized = Accepted,
    Forbidden = InsufficientRights,
    UnknownCode = UnknownKey,
}
