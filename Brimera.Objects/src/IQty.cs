/*
 * Exposes a read-only quantity, as a double, for objects that hold one.
 */
namespace Brimera.Objects
{
    public interface IQty
    {
        double Qty { get; }
    }
}
