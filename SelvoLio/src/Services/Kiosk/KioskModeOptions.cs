using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
#if WINDOWS
using WinRT.Interop;
using Windows.Graphics;
#endif


namespace SelvoLio.Services.Kiosk;

/// <summary>
/// Options pour le mode kiosque
/// </summary>
public class KioskModeOptions
{
    /// <summary>
    /// Forcer l'application en plein écran
    /// </summary>
    public bool ForceFullScreen { get; set; } = false;
    
    /// <summary>
    /// Bloquer Alt+Tab
    /// </summary>
    public bool BlockAltTab { get; set; } = true;
    
    /// <summary>
    /// Bloquer Alt+F4
    /// </summary>
    public bool BlockAltF4 { get; set; } = true;
    
    /// <summary>
    /// Bloquer la touche Windows
    /// </summary>
    public bool BlockWindowsKey { get; set; } = true;
    
    /// <summary>
    /// Bloquer Ctrl+Esc
    /// </summary>
    public bool BlockCtrlEsc { get; set; } = true;
    
    /// <summary>
    /// Cacher la barre des tâches
    /// </summary>
    public bool HideTaskbar { get; set; } = true;
    
    /// <summary>
    /// Rester au premier plan
    /// </summary>
    public bool MaintainFocus { get; set; } = true;
    
    /// <summary>
    /// Bloquer les gestes de bords
    /// </summary>
    public bool BlockEdgeGestures { get; set; } = false;
}
