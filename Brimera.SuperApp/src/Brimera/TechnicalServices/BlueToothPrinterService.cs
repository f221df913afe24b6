/*
 * Reports Bluetooth printing as unsupported. Each of its three methods throws
 * PlatformNotSupportedException, so callers get neither a device list nor a printer.
 */
namespace Brimera.TechnicalServices
{
    public class BlueToothPrinterService : IBlueToothPrinterService
    {
        /// <summary>
        /// Public and writable, so any code can change this value at run time.
        /// </summary>
        public static string Innerprinter_Address = "00:11:22:33:44:55";

        public string[] GetBlueToothDevices()
        {
            throw new PlatformNotSupportedException();
        }

        public IEmbeddedPrinter GetPrinter()
        {
            throw new PlatformNotSupportedException();
        }

        public IEmbeddedPrinter GetPrinter(GetPrinterRequest getPrinterRequest)
        {
            throw new PlatformNotSupportedException();
        }
    }
}
