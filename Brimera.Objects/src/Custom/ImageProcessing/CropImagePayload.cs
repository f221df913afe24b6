/*
 * Crop request carrying the image bytes, a mode string and optional padding, threshold and square
 * settings.
 */
namespace Brimera.Objects.Custom.ImageProcessing;

public class CropImagePayload
{
    public byte[] Image { get; set; }
    public string Mode { get; set; }
    public int? Padding { get; set; }
    public int? Threshold { get; set; }
    public bool? Square { get; set; }
    /// <summary>
    /// Width and Height are non-nullable, so they are 0 when not set.
    /// </summary>
    public int Width { get; set; }
    public int Height { get; set; }
}
