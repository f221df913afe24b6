namespace RenriLia.Kiosk.Services;

/// <summary>
/// Service to control external cash drawer connected to receipt printer.
/// </summary>
public interface ICashDrawerService
{
    /// <summary>
    /// Opens the cash drawer connected to the printer.
    /// </summary>
    /// <returns>True if the command was sent successfully.</returns>
    Task<bool> OpenAsync();

    /// <summary>
    /// Configures the printer IP address for cash drawer control.
    /// </summary>
    /// <param name="ipAddress">The IP address of the printer.</param>
    void Configure(string ipAddress);
}
