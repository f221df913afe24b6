/*
 * Dialog code-behind that only loads its XAML and sets no binding context.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TakeOrderPrepareDialog : ContentView
{
    public TakeOrderPrepareDialog()
    {
        InitializeComponent();
    }
}
