/*
 * Code-behind for the popup dialog; the constructor only loads its XAML.
 */
using Microsoft.Maui.Controls;
using SelvoLio.Services;

namespace SelvoLio.Views;

public partial class PopupDialogView : ContentView
{
    private PopupDialogService? dialogService;

    public PopupDialogView()
    {
        InitializeComponent();
    }
}
