/*
 * A single accent colour, stored as a hex colour string.
 */
namespace Brimera.BookTable.DTO.Model;

public class StoreConfigAppearance
{
    public string AccentColor { get; set; } = "#D65108";
}
