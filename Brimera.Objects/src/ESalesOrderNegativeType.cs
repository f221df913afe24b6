/*
 * Kind of negative order: plain negative, Avoir, customer account, or custom (0 to 3).
 */
namespace Brimera.Objects;

public enum ESalesOrderNegativeType
{
    Negative = 0,
    Avoir = 1,
    CustomerAccount = 2,
    Custom = 3
}
