/*
 * Constructs the view and builds the element tree declared in its XAML markup.
 */
using Brimera.CarreWebComponents.uhbutton;
using Brimera.CarreWebComponents.utext;

namespace SelvoLio.Views;

public partial class KioskItemUpSellOverlayView : ContentView
{
	public KioskItemUpSellOverlayView()
	{
		InitializeComponent();
	}
}
