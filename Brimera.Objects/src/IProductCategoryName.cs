/*
 * Exposes a read-only product category name for objects that carry one.
 */
namespace Brimera.Objects
{
    public interface IProductCategoryName
    {
        string ProductCategoryName { get; }
    }
}
