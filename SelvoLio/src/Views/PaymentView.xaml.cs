using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour PaymentView
/// </summary>
public partial class PaymentView : ContentView
{
}
