/*
 * New customer mail, with the source and the user name.
 */
namespace Brimera.BookTable.DTO.Request;

public class UpdateCustomerMailRequest
{
    public string CustomerMail { get; set; } = string.Empty;
    public string Source { get; set; } = string.Empty;
    public string? UserName { get; set; }
}
