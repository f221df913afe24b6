/*
 * A phone and mail contact; both start empty.
 */
namespace Brimera.BookTable.DTO.Model;

public class UserContact
{
    public string Phone { get; set; } = string.Empty;
    public string EMail { get; set; } = string.Empty;
}
