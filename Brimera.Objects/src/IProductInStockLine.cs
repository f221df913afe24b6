/*
 * Read-only fields of a stock line: category, name, unit code and quantity in stock, all given as
 * strings.
 */
using System.Diagnostics.Contracts;

namespace Brimera.Objects
{
    public interface IProductInStockLine
    {
        string ProductCategoryName { get; }
        string NameString { get; }
        string UnitCodeString { get; }
        string QtyInStockString { get; }
    }
}
