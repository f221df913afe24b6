/*
 * Code-behind for the edition pane, which forwards a tap on the clocking time area to the view
 * model's long-press command.
 */
using Microsoft.Maui.Controls;
using BarcodeScanning;
using Brimera.CarreKiosk.ClockingPlugin.UI.Models;
using Brimera.CarreKiosk.AbsencePlugin.UI.ViewModels;
using SelvoLio.Services;
using SelvoLio.Utils;
using SelvoLio.Converters;
using SelvoLio.Stores;
using SelvoLio.Resources;
using Brimera.RenriLia.Kiosk.UI.Plugins;
using SelvoLio.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour EditionView
/// </summary>
public partial class EditionView : ContentView
{
    public EditionView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs LongPressCommand only when its CanExecute returns true. A null command or another
    /// binding context type does nothing.
    /// </summary>
    private void OnClockingTimeStackTapped(object sender, TappedEventArgs e)
    {
        if (BindingContext is not EditPaneViewModel viewModel)
            return;

        if (viewModel.LongPressCommand?.CanExecute(null) == true)
            viewModel.LongPressCommand.Execute(null);
    }
}
