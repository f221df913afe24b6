namespace SelvoLio.Views;

public partial class KioskDetailAdjectiveOverlayView : Microsoft.Maui.Controls.ContentView {
}
