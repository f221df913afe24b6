using Microsoft.Maui.Controls;
using SelvoLio.Services;

namespace SelvoLio.Views;

/// <summary>
/// Vue du gestionnaire de kiosque
/// </summary>
public partial class KioskManagerView : ContentView
{
}
