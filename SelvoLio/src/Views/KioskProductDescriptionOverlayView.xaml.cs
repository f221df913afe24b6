/*
 * Gives the inner content the overlay's own view model instead of the inherited binding context,
 * and reapplies it on each context change or show.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskProductDescriptionOverlayView : ContentView
{
    public KioskProductDescriptionOverlayViewModel? OverlayViewModel
    {
        get => (KioskProductDescriptionOverlayViewModel?)GetValue(OverlayViewModelProperty);
        set => SetValue(OverlayViewModelProperty, value);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Replaces the inherited context, so the content's bindings resolve against the overlay
        // view model.
        Content.BindingContext = OverlayViewModel;
    }

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // Reassigning on each show picks up whichever view model is set then.
        if (propertyName == nameof(IsVisible) && IsVisible)
        {
            Content.BindingContext = OverlayViewModel;
        }
    }
}
