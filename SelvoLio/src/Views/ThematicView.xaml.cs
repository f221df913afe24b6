/*
 * Code-behind for the thematic view; it loads its XAML and hooks the Loaded event.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using Brimera.CarreKiosk.RestaurantPlugin.UI.Pages;
using Brimera.CarreKiosk.RestaurantPlugin.UI.ViewModels;
using SelvoLio.Resources;
using SelvoLio.ViewModels;
using SelvoLio.Services;
using SelvoLio.Stores;
using Brimera.RenriLia.Kiosk.UI.Plugins;

namespace SelvoLio.Views;

public partial class ThematicView : ContentView
{
    public ThematicView()
    {
        InitializeComponent();
        // Subscribed after InitializeComponent, so OnLoaded runs each time the view is loaded,
        // with the XAML controls already created.
        Loaded += OnLoaded;
    }
}
