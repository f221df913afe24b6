using SelvoLio.ViewModels;
using System.Runtime.CompilerServices;

namespace SelvoLio.Views;

public partial class KioskProductDescriptionOverlayView : ContentView
{
}
