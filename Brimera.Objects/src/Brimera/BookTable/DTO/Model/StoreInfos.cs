/*
 * Store display name and address; the address starts as a default instance.
 */
using System.ComponentModel.DataAnnotations;

namespace Brimera.BookTable.DTO.Model;

public class StoreInfos
{
    public string DisplayName { get; set; } = string.Empty;
    public Address Address { get; set; } = new();
}
