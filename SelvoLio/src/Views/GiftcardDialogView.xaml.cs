using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour GiftcardDialogView
/// </summary>
public partial class GiftcardDialogView : ContentView
{
}
