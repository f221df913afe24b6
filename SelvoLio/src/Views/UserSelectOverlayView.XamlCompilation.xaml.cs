#nullable disable
namespace SelvoLio.Views;

/// <summary>
/// Complete user selection overlay view with responsive grid layout and pagination support.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UserSelectOverlayView : ContentView
{
}
