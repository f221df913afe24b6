/*
 * Whether preparation documents are grouped: not at all (0), or by sales order.
 */
namespace Brimera.Objects;

public enum EPrintPreparationDocumentGroupMode
{
    None = 0,
    SalesOrder = 1,
}
