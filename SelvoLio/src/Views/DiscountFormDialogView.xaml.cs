using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour DiscountFormDialogView
/// </summary>
public partial class DiscountFormDialogView : ContentView
{
}
