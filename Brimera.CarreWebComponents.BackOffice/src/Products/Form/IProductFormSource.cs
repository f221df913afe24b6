using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// What the product form reads and writes: the product, its settings, its lists (taxes, brands,
/// suppliers, pages, tags) and the AI description. <see cref="ApiProductFormSource"/> does it through the API.
/// </summary>
public interface IProductFormSource
{
    Task<ApiResult<Product>> GetProductAsync(Guid productId);
    Task<ApiResult<Product>> SaveProductAsync(Product product);
    Task<bool> IsNameTakenAsync(Guid productId, string name);
    Task<ApiResult<bool>> DeleteProductAsync(Product product, bool withdrawStock = false);
    Task<decimal> GetRemainingStockAsync(Guid productId);
    Task<ApiResult<ProductFormSettings>> GetSettingsAsync();
    Task<ApiResult<Supplier[]>> GetSuppliersAsync();
    Task<ApiResult<Supplier[]>> GetProductSuppliersAsync(Guid productId);
    Task<ApiResult<Product>> SaveProductSuppliersAsync(Product product, Supplier[] suppliers);
    Task<ApiResult<Brand[]>> GetBrandsAsync();
    Task<ApiResult<Tax[]>> GetTaxesAsync();
    Task<ApiResult<string[]>> GetSideDishPageNamesAsync();
    Task<ApiResult<string[]>> GetGroupNamesAsync();
    Task<ApiResult<string[]>> GetAdjectiveCategoriesAsync();
    Task<ApiResult<(Label[] Labels, string[] ProductLabels)>> GetTagsAsync(Guid productId);
    Task<ApiResult<bool>> SaveTagsAsync(Guid productId, string[] codes);
    Task<string> DescribeProductAsync(string productName);
    Task<string> GetAiQualifierAsync();
}
