/*
 * Loads the view's XAML layout and gives tapped items a quick shrink-and-rebound animation as
 * touch feedback.
 */
namespace SelvoLio.Views;

public partial class KioskCheckoutUpSellOverlayView : ContentView
{

    public KioskCheckoutUpSellOverlayView()
    {

        InitializeComponent();
    }

    

    private async void OnItemTapped(object? sender, TappedEventArgs e)
    {
        if (sender is View view)
        {
            // Awaiting each scale runs them in sequence: down to 82% in 100 ms, then back over 200
            // ms.
            await view.ScaleToAsync(0.82, 100, Easing.CubicIn);
            await view.ScaleToAsync(1, 200, Easing.CubicOut);
        }
    }
}
