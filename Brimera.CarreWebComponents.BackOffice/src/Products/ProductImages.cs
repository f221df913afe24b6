/*
 * Turns a product image name into a URL. Names with the ProductMin or ProductNormal prefix are
 * read from blob storage and returned as a PNG data URL, and other names come from the touch image
 * set.
 */
using Brimera.CarreWebComponents.Catalog;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.CarreWebComponents.BackOffice.Products;

public static class ProductImages
{
    public static async Task<string?> ResolveAsync(BlobDataApiService api, string? name,
        Dictionary<string, string?> cache)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return null;
        }
        if (!name.StartsWith("ProductMin") && !name.StartsWith("ProductNormal"))
        {
            return TouchImages.Find(name)?.Url;
        }
        if (!cache.TryGetValue(name, out var value))
        {
            var response = await api.GetBlobDataThumbnailApiAsync(name);
            // A "404" thumbnail error retries with the full blob.
            if (response.ErrorMessage == "404")
            {
                response = await api.GetBlobDataApiAsync(name);
            }
            var data = response.IsSuccess ? response.Data?.Data : null;
            value = data is { Length: > 0 } ? "data:image/png;base64," + Convert.ToBase64String(data) : null;
            // Null results are cached too, so a missing image is not fetched again through the
            // same cache.
            cache[name] = value;
        }
        return value;
    }
}
