using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

/// <summary>
/// Formate un message d'erreur serveur de dialogue de stock pour l'affichage.
/// Une route manquante est traduite en message lisible "disponible sur le POS"
/// plutôt que divulguée telle quelle.
/// </summary>
public static class StockLoadError
{
    /// <summary>
    /// A route-missing error shows the fixed "available on the POS" text in place of the raw server
    /// message. Any other error, null included, is passed through as the "Error" format argument,
    /// and null becomes an empty string.
    /// </summary>
    public static string Describe(this IStringLocalizer<StockText> localizer, string? error)
    {
        if (LoadErrors.IsRouteMissing(error))
            return localizer["NotAvailableOnPos"];
        return localizer["Error", error ?? string.Empty];
    }
}
