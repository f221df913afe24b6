namespace Brimera.Objects;

/// <summary>
/// Unchecked is -1, so default(EHealthState) is Ok (0), not Unchecked.
/// </summary>
public enum EHealthState
{
    Unchecked = -1,
    Ok = 0,
    Warning = 1,
    Critical = 2,
    // Names another version gives to these states.
    Unknown = Unchecked,
    Error = Critical,
    Bad = Critical,
}
