/*
 * Customer account sort keys, numbered 0 (Customer) to 4 (LastPurchase) in order.
 */
namespace Brimera.Objects;

public enum ECustomerAccountSort
{
    Customer,
    Balance,
    ToBill,
    Overdue,
    LastPurchase
}
