/*
 * Image input described by a code, a name and a description.
 */
namespace Brimera.Objects.Custom.Ai;

public class AiImageInput
{
    public string Code { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
