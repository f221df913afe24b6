using Microsoft.Extensions.Hosting;

namespace Brimera.CarreWebComponents.Components.Pages.Debug;

/// <summary>
/// Centralizza il controllo di accesso alle pagine di debug interne.
/// Le pagine di debug sono visibili solo in ambiente Development:
/// in qualsiasi altro ambiente vengono trattate come 404.
/// </summary>
internal static class DebugPageGate
{
    /// <summary>
    /// A missing host environment counts as not allowed, so the pages stay hidden.
    /// </summary>
    public static bool IsAllowed(IServiceProvider services)
        => services.GetService(typeof(IHostEnvironment)) is IHostEnvironment environment
           && environment.IsDevelopment();
}
