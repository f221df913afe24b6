/*
 * Supplies a product form: one product by optional id, taxes, categories, subcategories and
 * nullable pricing options, plus LastError and Timings strings.
 */
using Brimera.Objects;

namespace SelvoLio.Views.BlazorShared;

public interface IProductFormSource
{
    string LastError { get; }
    string Timings { get; }

    Task<Product> GetProductAsync(Guid? productId);

    Task<Tax[]> GetTaxesAsync();
    Task<ProductCategory[]> GetCategoriesAsync();
    Task<ProductSubCategory[]> GetSubCategoriesAsync();
    Task<PricingOptions?> GetPricingOptionsAsync();
}
