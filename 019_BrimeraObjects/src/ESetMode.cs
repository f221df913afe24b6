namespace Brimera.Objects;

/// <summary>
/// Implicit values Default = 0, Grouped = 1, Individual = 2. Reordering the members changes them.
/// </summary>
public enum ESetMode
{
    Default,
    Grouped,
    Individual
}
