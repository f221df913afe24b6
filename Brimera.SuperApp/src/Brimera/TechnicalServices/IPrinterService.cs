/*
 * Declares printing text to a network printer by IP and port, or to a named USB printer.
 */
using System.Threading.Tasks;

namespace Brimera.TechnicalServices
{
    public interface IPrinterService
    {
        Task<PrintResult> PrintAsync(string printerIP, int printerPort, string data);
        Task<PrintResult> PrintUsbAsync(string usbPrinterName, string data);
    }
}
