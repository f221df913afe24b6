/*
 * Raw image bytes together with the item's current name.
 */
namespace Brimera.Objects.Custom.Ai;

public class DescribeImagePayload
{
    public byte[] Image { get; set; }
    public string CurrentName { get; set; }
}
