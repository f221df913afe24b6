/*
 * Opens the aux item filter dialog from the clocking view. The view model builds the filter view
 * model, and the nearest overlay host up the visual tree shows it.
 */
using Brimera.CarreKiosk.ClockingPlugin.UI.Models;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KmClockingView : ContentView
{
    public KmClockingView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Stops without showing anything when the view model returns no filter view model or no host
    /// is found.
    /// </summary>
    private async void OnAuxItemFilterTapped(object? sender, EventArgs e)
    {
        if (BindingContext is not KmClockingViewModel viewModel)
            return;

        var auxFilterViewModel = viewModel.CreateAuxItemFilterViewModel(viewModel.AuxItems);
        if (auxFilterViewModel is null)
            return;

        var dialogHost = FindDialogHost(this);
        if (dialogHost is null)
            return;

        await dialogHost.ShowAuxItemFilterDialogAsync(auxFilterViewModel);
    }

    /// <summary>
    /// Walks up the Parent chain from the given element and returns the first IKioskOverlayHost.
    /// The search ends with null at the root or at a parent that is not a VisualElement.
    /// </summary>
    private static IKioskOverlayHost? FindDialogHost(VisualElement? current)
    {
        while (current != null)
        {
            if (current is IKioskOverlayHost host)
                return host;

            current = current.Parent as VisualElement;
        }

        return null;
    }
}
