/*
 * Collects installed printer names from System.Drawing's printer settings and returns them in an
 * already completed task.
 */
using System.Drawing.Printing;

namespace SelvoLio.Services;

public sealed class PrinterDiscoveryService : IPrinterDiscoveryService
{
    public Task<List<string>> GetAvailablePrintersAsync()
    {
        var list = new List<string>();
        foreach (var p in PrinterSettings.InstalledPrinters) list.Add(p.ToString());
        return Task.FromResult(list);
    }
}
