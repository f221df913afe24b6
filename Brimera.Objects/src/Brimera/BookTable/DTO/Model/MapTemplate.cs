/*
 * A named map layout made of rooms.
 */
namespace Brimera.BookTable.DTO.Model;

public class MapTemplate
{
    public string Name { get; set; } = string.Empty;
    public IEnumerable<MapRoom> Rooms { get; set; } = [];
}
