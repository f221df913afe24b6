using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.CarreWebComponents.BackOffice.Products.Images;

/// <summary>
/// The images of a whole BlobDataCategory, fetched in a single call. When that call
/// answers 404, every image is loaded on its own.
/// </summary>
public static class BlobThumbnails
{
	/// <summary>Loads every thumbnail of <paramref name="category"/> into <paramref name="images"/>.
	/// Returns the error message of the category call, else null.</summary>
	public static async Task<string?> LoadAsync(
		BlobDataApiService api, string category, IEnumerable<BlobDataLine> lines, Dictionary<string, string?> images, Func<Task> changed)
	{
		var lResult = await api.GetBlobDataThumbnailsApiAsync(new BlobDataFilter { Category = category });

		if (lResult.IsSuccess)
		{
			foreach (var lData in lResult.Data?.BlobDataList ?? [])
			{
				// Empty or null image data leaves any existing entry for that code untouched.
				if (lData.Data is { Length: > 0 } lBytes)
				{
					images[lData.Code] = DataUri(lBytes);
				}
			}

			return null;
		}

		// Only the literal "404" message falls back to per-image loads; any other failure is
		// handed back to the caller.
		if (lResult.ErrorMessage != "404")
		{
			return lResult.ErrorMessage;    // a real failure, not merely an incomplete category
		}

		// The lines are copied first, so the caller's collection can change while the loads are
		// awaited.
		foreach (var lLine in lines.ToList())
		{
			var lDetail = await api.GetBlobDataApiAsync(lLine.Code);

			// Failed or empty images are skipped quietly; the fallback never returns an error.
			if (lDetail.IsSuccess && lDetail.Data?.Data is { Length: > 0 } lBytes)
			{
				images[lLine.Code] = DataUri(lBytes);
				// Called after each image so the screen fills in one by one; the single-call path
				// never calls it.
				await changed();
			}
		}

		return null;
	}

	public static string DataUri(byte[] data)
		=> "data:image/png;base64," + Convert.ToBase64String(data);
}
