/*
 * Image description result: a title and a description text.
 */
namespace Brimera.Objects.Custom.Ai;

public class AiImageDescription
{
    public string Title { get; set; }
    public string Description { get; set; }
}
