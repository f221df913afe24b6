/*
 * Code-behind for the items list view; it only loads its XAML.
 */
using Microsoft.Maui.Controls;
using Brimera.RenriLia.Kiosk.UI.Plugins;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ItemsListView : ContentView
{
    public ItemsListView()
    {
        InitializeComponent();
    }
}
