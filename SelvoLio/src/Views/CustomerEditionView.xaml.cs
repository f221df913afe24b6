using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour EditCustomerView
/// </summary>
public partial class CustomerEditionView : ContentView
{
}
