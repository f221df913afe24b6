namespace Brimera.BookTable.DTO.Model;

public class MapRoom
{
    public string Name { get; set; } = string.Empty;

    public IEnumerable<MapLocation> Locations { get; set; } = [];

    /// <summary>
    /// Inactive meaning that this room won't be loaded when the map is loaded.
    /// </summary>
    public bool IsActive { get; set; } = true;
}
