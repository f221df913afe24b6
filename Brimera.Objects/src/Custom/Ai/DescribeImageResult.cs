/*
 * Image description output with a title and description, or an error text.
 */
namespace Brimera.Objects.Custom.Ai;

public class DescribeImageResult
{
    public string Title { get; set; }
    public string Description { get; set; }
    public string Error { get; set; }
}
