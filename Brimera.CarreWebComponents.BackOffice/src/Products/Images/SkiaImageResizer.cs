using SkiaSharp;

namespace Brimera.CarreWebComponents.BackOffice.Products.Images;

/// <summary>
/// <see cref="SkiaSharp"/> image resizer.
/// </summary>
public sealed class SkiaImageResizer : IImageResizer
{
	public byte[] ToSquarePng(byte[] image, int size)
	{
		using var source = SKBitmap.Decode(image);
		if (source is null || source.Width == 0 || source.Height == 0)
			return null;

		// Centred crop (tile image is 1:1)
		int edge;
		int left;

		if (source.Width > source.Height)
		{
			edge = source.Height;
			// For a 400 × 300 image the edge is 300 and the crop starts at x = 50.
			left = (source.Width - edge) / 2;
		}
		else
		{
			edge = source.Width;
			// Portrait or square images start at x = 0; the vertical offset comes from top below,
			// e.g. 300 × 400 gives top = 50.
			left = 0;
		}

		var top = (source.Height - edge) / 2;
		var crop = new SKRectI(left, top, left + edge, top + edge);

		// Bilinear whatever the direction, so both enlarging a small image and
		// shrinking a large one look the same.
		var sampling = new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None);

		using var cropped = new SKBitmap(crop.Width, crop.Height, source.ColorType, source.AlphaType);
		using (var canvas = new SKCanvas(cropped))
			canvas.DrawBitmap(source, crop, new SKRect(0, 0, crop.Width, crop.Height), sampling);

		// The square is scaled to the target in a second step, so the crop and the resize both use
		// the same sampling.
		using var resized = cropped.Resize(new SKImageInfo(size, size, source.ColorType, source.AlphaType), sampling);
		if (resized is null)
			return null;

		using var result = SKImage.FromBitmap(resized);
		using var encoded = result.Encode(SKEncodedImageFormat.Png, 100);

		return encoded.ToArray();
	}

	public byte[] ToTransportBytes(byte[] image, int maxDimension = 1600, int quality = 85)
	{
		try
		{
			using var source = SKBitmap.Decode(image);
			// Anything SkiaSharp cannot read is left exactly as it is, any
			// transport-size policy is the caller's problem.
			if (source is null || source.Width == 0 || source.Height == 0)
				return image;

			// Scale never exceeds 1, so images are only ever shrunk; a 3200 × 1600 image gets 0.5
			// and becomes 1600 × 800.
			var scale = Math.Min(1d, (double)maxDimension / Math.Max(source.Width, source.Height));

			// Each side is kept at least one pixel so very thin images still produce a valid
			// bitmap.
			using var reducing = scale < 1d
			  ? source.Resize(new SKImageInfo(Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale))), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear))
			  : source.Copy();
			if (reducing is null)
				return image;

			using var snapshot = SKImage.FromBitmap(reducing);
			using var encoded = snapshot.Encode(source.AlphaType == SKAlphaType.Opaque ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality);

			if (encoded is null || encoded.Size == 0)
				return image;

			var jpeg = encoded.ToArray();

			// Small PNG stays PNG, only the ones losing to the re-encoding switch over; an image with
			// transparency is re-encoded as PNG, never as JPEG.
			return jpeg.Length < image.Length ? jpeg : image;
		}
		catch (Exception)
		{
			// Any decoding or encoding failure sends the original bytes on unchanged.
			return image;
		}
	}
}
