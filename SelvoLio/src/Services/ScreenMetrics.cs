using Microsoft.Maui.Devices;

namespace SelvoLio.Services;

/// <summary>
/// Mesures d'écran CÔTÉ HÔTE : plafonnent à l'écran les overlays — leur liste défile alors
/// seule entre les bannières bornées.
/// MAUI : MainDisplayInfo.Height EST en pixels physiques, la densité ramène en
/// unités indépendantes (DIP).
/// </summary>
public static class ScreenMetrics
{
    /// <summary>Hauteur écran en DIP — 0 si la densité est invalide.</summary>
    private static double DisplayHeight
    {
        get
        {
            var display = DeviceDisplay.MainDisplayInfo;
            // Example: 2400 px at density 3 gives 800 DIP; a zero or negative density yields 0,
            // which triggers the 500 fallback below.
            return display.Density > 0 ? display.Height / display.Density : 0;
        }
    }

    /// <summary>Hauteur max des overlays escamotables : 88 % de l'écran (repli 500).</summary>
    public static double OverlayMaxHeight => DisplayHeight > 0
        ? DisplayHeight * 0.88
        : 500; // retour arrière : plafond codé d'origine

    /// <summary>Hauteur propre de la LISTE des overlays : hauteur max moins 170 fixes, au moins 200.</summary>
    public static double OverlayListMaxHeight => System.Math.Max(200, OverlayMaxHeight - 170);
}
