/*
 * Menu item: name, section, description and an optional decimal price.
 */
namespace Brimera.Objects.Custom.Ai;

public class AiMenuItem
{
    public string Name { get; set; }
    public string Section { get; set; }
    public decimal? Price { get; set; }
    public string Description { get; set; }
}
