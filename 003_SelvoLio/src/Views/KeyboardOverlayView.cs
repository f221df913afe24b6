namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class KeyboardOverlayView : ContentView
{
}
