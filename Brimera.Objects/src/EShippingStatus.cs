/*
 * Delivery state: not shipped (0, the default), shipped, or partial; partial is 2, after full.
 */
namespace Brimera.Objects;

public enum EShippingStatus
{
    NotShipped = 0,
    Shipped = 1,
    Partial = 2
}
