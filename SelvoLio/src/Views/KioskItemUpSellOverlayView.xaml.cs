/*
 * Gives a tapped view a quick press effect by shrinking it, then restoring its full size.
 */
namespace SelvoLio.Views;

public partial class KioskItemUpSellOverlayView : ContentView
{

    private async void OnItemTapped(object sender, TappedEventArgs e)
    {
        if (sender is not View view)
            return;

        // Shrinks to 82% in 100 ms, then returns to full size in 200 ms.
        await view.ScaleToAsync(0.82, 100, Easing.CubicIn);
        await view.ScaleToAsync(1.0, 200, Easing.CubicOut);
    }


}
