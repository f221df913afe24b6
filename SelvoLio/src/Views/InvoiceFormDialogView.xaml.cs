/*
 * Code-behind for the invoice form dialog; it only loads its XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Input;

namespace SelvoLio.Views;

public partial class InvoiceFormDialogView : ContentView
{
    public InvoiceFormDialogView()
    {
        InitializeComponent();
    }
}
