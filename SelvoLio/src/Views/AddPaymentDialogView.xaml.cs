using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Dialog d'ajout de paiement (Quick Payment, Cheque, Voucher, Kadeaucarre, SCV, Customer Balance).
/// </summary>
public partial class AddPaymentDialogView : ContentView
{
}
