/*
 * Image bytes together with a model name string.
 */
namespace Brimera.Objects.Custom.ImageProcessing;

public class RemoveBackgroundPayload
{
    public byte[] Image { get; set; }
    public string Model { get; set; }
}
