/*
 * Key for grouping preparation lines: none (0), by quantity, or by product name.
 */
namespace Brimera.Objects;

public enum EPrintPreparationLineGroupMode
{
    None = 0,
    Qty = 1,
    ProductName = 2,
}
