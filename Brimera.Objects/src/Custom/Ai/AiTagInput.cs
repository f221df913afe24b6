/*
 * Tag input consisting of a code and a name.
 */
namespace Brimera.Objects.Custom.Ai;

public class AiTagInput
{
    public string Code { get; set; }
    public string Name { get; set; }
}
