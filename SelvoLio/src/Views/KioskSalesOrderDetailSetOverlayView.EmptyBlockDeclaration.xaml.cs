using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
  public partial class KioskSalesOrderDetailSetOverlayView : ContentView
  {
  }
}
