namespace RenriLia.Kiosk.Services;

/// <summary>
/// Provides external printer capabilities such as cash drawer control.
/// </summary>
public interface IExternalPrinter
{
    /// <summary>
    /// Sends a command to open the cash drawer connected to the printer.
    /// </summary>
    /// <param name="printerIp">IP address of the printer.</param>
    /// <param name="drawerPin">Drawer pin (0 for drawer 1, 1 for drawer 2).</param>
    /// <returns>True if command was sent successfully.</returns>
    Task<bool> PopCashDrawerAsync(string printerIp, int drawerPin = 0);

    /// <summary>
    /// Prints text to the external printer.
    /// </summary>
    /// <param name="printerIp">IP address of the printer.</param>
    /// <param name="text">Text to print.</param>
    /// <returns>True if printing was successful.</returns>
    Task<bool> PrintTextAsync(string printerIp, string text);
}
