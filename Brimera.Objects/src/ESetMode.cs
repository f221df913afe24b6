namespace Brimera.Objects;

/// <summary>
/// Implicit values Default = 0, Grouped = 1, Individual = 2. Reordering the members changes them.
/// </summary>
public enum ESetMode
{
    Default,
    Grouped,
    Individual,
    // Names the pad settings give: like the till, grouped, one by one.
    ItemPOS = Default,
    GroupedItem = Grouped,
    SingleItem = Individual,
}
