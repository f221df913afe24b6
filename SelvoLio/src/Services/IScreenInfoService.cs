using Microsoft.Maui.Devices;

namespace SelvoLio.Services;

/// <summary>
/// Service exposant les dimensions courantes de la fenêtre/écran pour permettre
/// aux ViewModels et vues de réagir aux changements de taille en temps réel.
/// </summary>
public interface IScreenInfoService
{
    /// <summary>
    /// Gives both display and window sizes, because the app window can be smaller than the screen.
    /// </summary>
    double DisplayWidth { get; }
    double DisplayHeight { get; }
    double WindowWidth { get; }
    double WindowHeight { get; }
    DisplayOrientation Orientation { get; }
    DisplayInfo CurrentDisplayInfo { get; }
}
