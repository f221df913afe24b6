/*
 * Merge options for fidelity program data items: three choices numbered 0 to 2, plus Delete.
 */
namespace Brimera.Objects;

public enum EFidelityProgramDataItemMergeOption
{
    QtyAndTotalDue = 0,
    QtyOnly,
    TotalDueOnly,
    /// <summary>
    /// Delete is bit 2 (4), clear of the values 1 and 2, so QtyOnly plus Delete gives 5.
    /// </summary>
    Delete = 1 << 2,
}
