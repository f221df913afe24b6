/*
 * Names of the store parameter keys.
 */
namespace Brimera.BookTable.DTO.Model;

public class StoreParameterConstants
{
    public const string QrCodeUrl = "QrCodeUrl";
}
