/*
 * Code-behind for the customer auto-complete control; it only loads its XAML.
 */
using Microsoft.Maui.Controls;
using Brimera.ZalneRex.Agent.Contracts.Models.Customers;

namespace SelvoLio.Views;

public partial class CustomerAutoCompleteView : ContentView
{
    public CustomerAutoCompleteView()
    {
        InitializeComponent();
    }
}
