using Brimera.Objects.Kiosk;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;
using Brimera.Objects.UIConfig;

public partial class KioskDetailModifierOverlayView : ContentView
{

    /// <summary>
    /// Tap handler for one extra; ignores taps whose sender is not a Grid bound to a
    /// KioskModifierSalesOrderDetailModel.
    /// </summary>
    private void OnMenuModifierTapGestureRecognizerTapped(object sender, TappedEventArgs e)
    {
        if (sender is Grid grid && grid.BindingContext is KioskModifierSalesOrderDetailModel model)
        {
            if (model.IsSelected)
            {
                model.IsSelected = false;
                // Quantity returns to one on deselect, so reselecting always starts at one.
                model.Qty = 1;
            }
            else
            {
                // On sélectionne et on marque comme interagi pour étendre les sélecteurs
                model.IsSelected = true;
                // HasInteracted is never reset here, only set.
                model.HasInteracted = true; // Garde les sélecteurs visibles même si on décoche
                model.Qty = 1;
            }
            // Runs on both select and deselect, so the order receives each change; skipped when no
            // command is bound.
            model.AddToCartCommand?.Execute(model);
        }
    }
}
