/*
 * Customer account filters, numbered 0 (NonZero) to 5 (NoMovement) in declaration order.
 */
namespace Brimera.Objects;

public enum ECustomerAccountFilter
{
    NonZero,
    Debtors,
    Creditors,
    ToBill,
    Overdue,
    NoMovement
}
