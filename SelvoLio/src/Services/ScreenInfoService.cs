using System.Linq;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Microsoft.Maui.Devices;

namespace SelvoLio.Services;

/// <summary>
/// Implémentation MAUI du port d'informations écran consommé par les briques BackOffice :
/// dimensions et orientation de l'écran et de la fenêtre de l'équipement porteur.
/// </summary>
public sealed class ScreenInfoService : IScreenInfoService
{
    /// <summary>
    /// Physical display size as MAUI reports it, not scaled to DIP.
    /// </summary>
    public double DisplayWidth => DeviceDisplay.MainDisplayInfo.Width;
    public double DisplayHeight => DeviceDisplay.MainDisplayInfo.Height;

    // Fenêtre : plus fine que l'écran physique sur les PC — les garde-fous de hauteur
    // doivent raisonner en dimension utilisable ; repli écran sans fenêtre.
    public double WindowWidth => Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Width ?? DisplayWidth;
    /// <summary>
    /// Falls back to the display size when there is no application or window yet, e.g. very early
    /// at startup.
    /// </summary>
    public double WindowHeight => Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Height ?? DisplayHeight;
    public DisplayOrientation Orientation => DeviceDisplay.MainDisplayInfo.Orientation;

    /// <summary>
    /// Exposes the whole snapshot so callers read width, height and density from one consistent
    /// value.
    /// </summary>
    public DisplayInfo CurrentDisplayInfo => DeviceDisplay.MainDisplayInfo;
}
