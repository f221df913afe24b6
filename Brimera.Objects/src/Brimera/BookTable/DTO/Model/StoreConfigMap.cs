namespace Brimera.BookTable.DTO.Model;

public class StoreConfigMap
{
    public MapMode MapMode { get; set; }

    /// <summary>
    /// Map name that is currently in use (empty if default).
    /// </summary>
    public string CurrentMapName { get; set; } = string.Empty;
}
