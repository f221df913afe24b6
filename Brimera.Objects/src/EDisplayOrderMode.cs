/*
 * Order display filters, numbered 0 to 3; NotPaid is 0, so it is the default value.
 */
namespace Brimera.Objects;

public enum EDisplayOrderMode
{
    NotPaid,
    Paid,
    Shipped,
    All
}
