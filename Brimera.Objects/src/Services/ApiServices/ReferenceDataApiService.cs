using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

/// <summary>
/// Back-office maintenance for the small product reference tables —
/// colours, sizes, prepared messages.
/// </summary>
public class ReferenceDataApiService
{
    /// <summary>
    /// Shared request service; every reference table below goes through it.
    /// </summary>
    private readonly IUniversalApiService _UniversalApiRequestService;

    public ReferenceDataApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    // --- Product colours ------------------------------------------------

    /// <summary>Create — inserts a colour and returns the saved row.</summary>
    public Task<ApiResult<ProductColor>> CreateProductColorApiAsync(ProductColor color)
    {
        // POST creates; the returned row carries whatever the server assigned on insert.
        return _UniversalApiRequestService.ExecutePost<ProductColor>(
            "/ProductColor/ProductColor", color, "app/json");
    }

    /// <summary>Update — saves an edited colour.</summary>
    public Task<ApiResult<ProductColor>> UpdateProductColorApiAsync(ProductColor color)
    {
        // PUT sends the whole colour object, not only changed fields.
        return _UniversalApiRequestService.ExecutePut<ProductColor>(
            "/ProductColor/ProductColor", color);
    }

    /// <summary>Delete — removes a colour.</summary>
    public Task<ApiResult<bool>> DeleteProductColorApiAsync(System.Guid productColorId)
    {
        // Deletes by id only; the bool result reports the outcome.
        return _UniversalApiRequestService.ExecuteDelete(
            "/ProductColor/ProductColor",
            productColorId.ToString());
    }

    // --- Product sizes --------------------------------------------------

    /// <summary>Create — inserts a size and returns the saved row.</summary>
    public Task<ApiResult<ProductSize>> CreateProductSizeApiAsync(ProductSize size)
    {
        // Same create pattern as colours, on the size path.
        return _UniversalApiRequestService.ExecutePost<ProductSize>(
            "/ProductSize/ProductSize", size, "app/json");
    }

    /// <summary>Update — saves an edited size.</summary>
    public Task<ApiResult<ProductSize>> UpdateProductSizeApiAsync(ProductSize size)
    {
        // PUT replaces the size with the object sent.
        return _UniversalApiRequestService.ExecutePut<ProductSize>(
            "/ProductSize/ProductSize", size);
    }

    /// <summary>Delete — removes a size.</summary>
    public Task<ApiResult<bool>> DeleteProductSizeApiAsync(System.Guid productSizeId)
    {
        // Only the id is sent, as a string.
        return _UniversalApiRequestService.ExecuteDelete(
            "/ProductSize/ProductSize",
            productSizeId.ToString());
    }

    // --- Prepared messages ----------------------------------------------

    /// <summary>Create — inserts a prepared message and returns the saved row.</summary>
    public Task<ApiResult<PreparedMessage>> CreatePreparedMessageApiAsync(PreparedMessage message)
    {
        // Same create pattern, on the prepared message path.
        return _UniversalApiRequestService.ExecutePost<PreparedMessage>(
            "/PreparedMessage/PreparedMessage", message, "app/json");
    }

    /// <summary>Update — saves an edited prepared message.</summary>
    public Task<ApiResult<PreparedMessage>> UpdatePreparedMessageApiAsync(PreparedMessage message)
    {
        // PUT replaces the message with the object sent.
        return _UniversalApiRequestService.ExecutePut<PreparedMessage>(
            "/PreparedMessage/PreparedMessage", message);
    }

    /// <summary>Delete — removes a prepared message.</summary>
    public Task<ApiResult<bool>> DeletePreparedMessageApiAsync(System.Guid preparedMessageId)
    {
        // Only the id is sent, as a string.
        return _UniversalApiRequestService.ExecuteDelete(
            "/PreparedMessage/PreparedMessage",
            preparedMessageId.ToString());
    }
}
