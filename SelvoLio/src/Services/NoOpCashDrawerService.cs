using RenriLia.Kiosk.Services;

namespace SelvoLio.Services;

/// <summary>
/// No-op implementation of ICashDrawerService for platforms where cash drawer is not available.
/// </summary>
public class NoOpCashDrawerService : ICashDrawerService
{
    /// <inheritdoc />
    public Task<bool> OpenAsync() => Task.FromResult(false);

    /// <inheritdoc />
    public void Configure(string ipAddress) { }
}
