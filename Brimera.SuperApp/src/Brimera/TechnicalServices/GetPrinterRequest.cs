/*
 * Carries a printer address and a printer name; neither starts null.
 */
namespace Brimera.TechnicalServices
{
    public class GetPrinterRequest
    {
        public String Address { get; set; } = String.Empty;
        public String PrinterName { get; set; } = String.Empty;
    }
}
