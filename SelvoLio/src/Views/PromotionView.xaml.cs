/*
 * Code-behind for the promotion view; it only loads its XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class PromotionView : ContentView
{
    public PromotionView()
    {
        InitializeComponent();
    }
}
