namespace Brimera.BookTable.DTO.Model;

public class StoreLicence
{
    /// <summary>
    /// Licence level (1: free, 2: premium, 3: ...)
    /// </summary>
    public int Level { get; set; } = 1;
}
