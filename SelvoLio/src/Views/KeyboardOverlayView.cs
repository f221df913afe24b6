namespace SelvoLio.Views;

public partial class KeyboardOverlayView : ContentView
{
}
