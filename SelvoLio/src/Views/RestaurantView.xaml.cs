using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour RestaurantView
/// </summary>
public partial class RestaurantView : ContentView
{
}
