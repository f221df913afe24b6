/*
 * A client for a product's recipe sheet that forwards each call to the injected universal API
 * service. The /Recipe/Sheet path serves read (GET), create (POST with id) and delete, all keyed
 * by the product Guid as a string. Line and portion edits build a request object from their
 * arguments, and their results are typed as the whole RecipeSheet rather than the changed part.
 * The PDF is fetched as raw bytes by a with-id POST.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class RecipeApiService
{
    private readonly Brimera.TechnicalServices.IUniversalApiService _UniversalApiRequestService;

    public RecipeApiService(Brimera.TechnicalServices.IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>> GetRecipeSheetApiAsync(System.Guid productId)
    {
        return _UniversalApiRequestService.ExecuteGetWithId<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>(
            "/Recipe/Sheet",
            productId.ToString(),
            "app/json",
            EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>> CreateRecipeSheetApiAsync(System.Guid productId)
    {
        return _UniversalApiRequestService.ExecutePostWithId<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>(
            "/Recipe/Sheet",
            productId.ToString(),
            "app/json");
    }

    public Task<ApiResult<bool>> DeleteRecipeSheetApiAsync(System.Guid productId)
    {
        return _UniversalApiRequestService.ExecuteDelete(
            "/Recipe/Sheet",
            productId.ToString());
    }

    public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>> AddRecipeLineApiAsync(
        System.Guid productId, System.Guid componentProductId, decimal qty)
    {
        // Adding a line identifies it by the recipe's own product and the component product.
        // RecipeProductId is left at its default here.
        RecipeLineRequest request = new()
        {
            ProductId = productId,
            ComponentProductId = componentProductId,
            Qty = qty
        };

        return _UniversalApiRequestService.ExecutePost<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>(
            "/Recipe/Line",
            request,
            "app/json");
    }

    public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>> ChangeRecipeLineQtyApiAsync(
        System.Guid recipeProductId, decimal qty)
    {
        // Changing a quantity reuses RecipeLineRequest but fills only RecipeProductId and Qty,
        // leaving ProductId and ComponentProductId at their defaults. It goes by PUT to the same
        // /Recipe/Line path that the add uses with POST.
        RecipeLineRequest request = new()
        {
            RecipeProductId = recipeProductId,
            Qty = qty
        };

        return _UniversalApiRequestService.ExecutePut<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>(
            "/Recipe/Line",
            request);
    }

    public Task<ApiResult<byte[]>> GetRecipeSheetPdfApiAsync(System.Guid productId)
    {
        // The PDF comes back as a byte array inside the ApiResult. Unlike the sheet creation, this
        // with-id POST selects the Medium configuration.
        return _UniversalApiRequestService.ExecutePostWithId<byte[]>(
            "/Recipe/Pdf",
            productId.ToString(),
            "app/json",
            EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>> SetRecipePortionsApiAsync(
        System.Guid productId, int portions)
    {
        // The portion count is passed through unchecked, together with the product id, in a
        // RecipePortionsRequest sent by PUT.
        RecipePortionsRequest request = new()
        {
            ProductId = productId,
            Portions = portions
        };

        return _UniversalApiRequestService.ExecutePut<Brimera.Objects.Api.Universal.Payloads.RecipeSheet>(
            "/Recipe/Portions",
            request);
    }
}
