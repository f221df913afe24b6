using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Vue des paramètres d'authentification
/// </summary>
public partial class AuthSettingsView : ContentView
{
}
