/*
 * Code-behind for the order status view; it only loads its XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class OrderStatusView : ContentView
{
    public OrderStatusView()
    {
        InitializeComponent();
    }
}
