using Microsoft.Maui.Controls;
using SelvoLio.Resources;
using SelvoLio.Services;
using SelvoLio.Stores;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour SideMenuView
/// </summary>
public partial class SideMenuView : ContentView
{
}
