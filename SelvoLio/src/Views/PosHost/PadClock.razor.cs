using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost;

/// <summary>L'heure du pad, sous l'entête en vue <b>Menus</b> : une ligne d'état discrète, sans cadre, sur toute la largeur — date en toutes lettres et heure qui défile au centre.</summary>
public partial class PadClock : IDisposable
{
    /// <summary>
    /// One second matches the seconds shown by Now.
    /// </summary>
    private readonly PeriodicTimer _Ticks = new(TimeSpan.FromSeconds(1));

    protected override void OnInitialized() => _ = TickAsync();

    public void Dispose() => _Ticks.Dispose();

    private async Task TickAsync()
    {
        // Disposing the timer makes WaitForNextTickAsync return false, which ends this loop.
        while (await _Ticks.WaitForNextTickAsync())
            await InvokeAsync(StateHasChanged);
    }

    /// <summary>« dimanche 24 mai 2026 · 09:47:12 » : le mois en toutes lettres.</summary>
    private static string Now => DateTime.Now.ToString("dddd d MMMM yyyy · HH:mm:ss");
}
