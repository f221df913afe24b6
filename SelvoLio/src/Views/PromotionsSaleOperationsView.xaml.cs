/*
 * Code-behind for the promotions sale operations view; it only loads XAML.
 */
using Microsoft.Maui.Controls;
using SelvoLio.Services;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class PromotionsSaleOperationsView : ContentView
{
    public PromotionsSaleOperationsView()
    {
        InitializeComponent();
    }
}
