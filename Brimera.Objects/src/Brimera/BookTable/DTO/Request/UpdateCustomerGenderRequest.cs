/*
 * New customer gender, with the source and the user name.
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateCustomerGenderRequest
{
    public string CustomerGender { get; set; } = string.Empty;
    public string Source { get; set; } = string.Empty;
    public string? UserName { get; set; }
}
