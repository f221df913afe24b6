using Microsoft.Maui.Controls;
using SelvoLio.Services;

namespace SelvoLio.Views;

/// <summary>
/// Vue du gestionnaire de kiosque avec clavier virtuel
/// </summary>
public partial class KioskManagerWithKeyboardView : ContentView
{
}
