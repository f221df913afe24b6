/*
 * Parameters for GetPrinter; both strings default to empty rather than null.
 */
namespace Brimera.TechnicalServices;

public class GetPrinterRequest
{
    public string Address { get; set; } = string.Empty;

    public string PrinterName { get; set; } = string.Empty;
}
