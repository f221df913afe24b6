/*
 * Builds the page's XAML-declared controls, then makes the given view model their binding source.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class SupportHomeView : ContentPage
{
    public SupportHomeView(KioskMainViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }
}
