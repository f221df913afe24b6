/*
 * Sends a data string to a network printer by IP and port, or to a USB printer by name, and
 * returns a PrintResult.
 */
namespace Brimera.TechnicalServices;

public interface IPrinterService
{
    Task<PrintResult> PrintAsync(string printerIP, int printerPort, string data);
    Task<PrintResult> PrintUsbAsync(string usbPrinterName, string data);
}
