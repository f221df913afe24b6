using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;
[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute(@"Views\TimeTrackingManager\Overlays\UserTaskListOverlayView.xaml")]
public partial class UserTaskListOverlayView : ContentView
{
}
