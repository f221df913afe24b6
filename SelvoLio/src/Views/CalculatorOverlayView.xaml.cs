/*
 * Code-behind for an overlay view that copies its sheet's corner radius from the view model
 * whenever the binding context changes.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class CalculatorOverlayView : ContentView
{
    public CalculatorOverlayView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Null or other context types leave the current radius as it is.
        if (BindingContext is CalculatorOverlayViewModel vm)
        {
            SheetShape.CornerRadius = vm.SheetCornerRadius;
        }
    }
}
