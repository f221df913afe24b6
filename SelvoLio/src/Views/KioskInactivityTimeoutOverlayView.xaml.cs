/*
 * Code-behind for a MAUI content view whose content comes from XAML.
 */
namespace SelvoLio.Views;

public partial class KioskInactivityTimeoutOverlayView : global::Microsoft.Maui.Controls.ContentView
{
	public KioskInactivityTimeoutOverlayView()
	{
		// Builds the XAML-declared elements, so named children exist only after this call.
		this.InitializeComponent();
	}
}
