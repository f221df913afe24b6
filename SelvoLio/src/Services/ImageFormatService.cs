using System.Diagnostics.CodeAnalysis;
using SkiaSharp;

namespace SelvoLio.Services;

/// <summary>
/// Contrôle la décodabilité des images avant stockage et normalise les images
/// trop lourdes avant envoi au backend.
/// </summary>
public static class ImageFormatService
{
    /// <summary>
    /// Indique si les octets fournis sont décodables par Skia.
    /// </summary>
    public static bool IsDecodable(byte[] imageData)
    {
        if (imageData == null || imageData.Length == 0)
        {
            return false;
        }

        // A codec that cannot be created, or one that throws, both count as not decodable; only
        // the header is probed, not a full decode.
        try
        {
            using var stream = new SKMemoryStream(imageData);
            using var codec = SKCodec.Create(stream);
            return codec != null;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Retourne les octets s'ils sont décodables, sinon null.
    /// </summary>
    public static byte[]? EnsureDecodable(byte[] imageData)
    {
        if (imageData == null || imageData.Length == 0)
        {
            return null;
        }

        return IsDecodable(imageData) ? imageData : null;
    }

    /// <summary>
    /// Normalise les grosses images avant l'envoi au backend.
    /// Les petits fichiers déjà acceptables sont laissés tels quels.
    /// </summary>
    [return: NotNullIfNotNull(nameof(imageData))]
    public static byte[]? ToTransportBytes(byte[]? imageData, int maxDimension = 1600, int quality = 85)
    {
        if (imageData == null || imageData.Length == 0)
        {
            return imageData;
        }

        try
        {
            using var source = SKBitmap.Decode(imageData);
            if (source == null || source.Width == 0 || source.Height == 0)
            {
                return imageData;
            }

            // Scale is capped at 1.0, so images are only ever shrunk; for example a 4000×3000
            // photo with maxDimension 1600 gets scale 0.4 and becomes 1600×1200.
            var scale = Math.Min(1.0, maxDimension / (double)Math.Max(source.Width, source.Height));
            // The cast truncates, and the floor of 1 keeps a very thin image from reaching a
            // zero-width bitmap.
            var width = Math.Max(1, (int)(source.Width * scale));
            var height = Math.Max(1, (int)(source.Height * scale));

            // When no downscale is needed the bitmap is still copied so it can be re-encoded as
            // JPEG, which may shrink a heavy PNG; an image with transparency is re-encoded as PNG.
            using var normalized = scale < 1.0
                ? source.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear))
                : source.Copy();

            if (normalized == null)
            {
                return imageData;
            }

            using var image = SKImage.FromBitmap(normalized);
            using var encoded = image.Encode(source.AlphaType == SKAlphaType.Opaque ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality);
            if (encoded == null || encoded.Size == 0)
            {
                return imageData;
            }

            var jpegBytes = encoded.ToArray();
            // The re-encoded bytes are kept only when strictly smaller, so a small or already
            // compressed file passes through unchanged.
            return jpegBytes.Length < imageData.Length ? jpegBytes : imageData;
        }
        catch
        {
            // Any decode or encode failure returns the input unchanged, so callers never lose the
            // image here.
            return imageData;
        }
    }
}
