/*
 * Bluetooth printer access: a permission request, a list of device names and two ways to obtain an
 * IEmbeddedPrinter.
 */
namespace Brimera.TechnicalServices;

public interface IBlueToothPrinterService
{
    Task<bool> RequestPermissionAsync();
    string[] GetBlueToothDevices();
    IEmbeddedPrinter GetPrinter();
    IEmbeddedPrinter GetPrinter(GetPrinterRequest getPrinterRequest);
}
