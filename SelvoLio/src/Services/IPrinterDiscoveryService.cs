/*
 * Returns the names of available printers asynchronously.
 */
namespace SelvoLio.Services;

public interface IPrinterDiscoveryService
{
    Task<List<string>> GetAvailablePrintersAsync();
}
