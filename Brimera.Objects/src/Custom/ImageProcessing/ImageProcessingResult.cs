/*
 * Processed image bytes, or an error text.
 */
namespace Brimera.Objects.Custom.ImageProcessing;

public class ImageProcessingResult
{
    public byte[] Image { get; set; }
    public string Error { get; set; }
}
