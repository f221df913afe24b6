/*
 * Code-behind for a XAML overlay view whose constructor only loads its markup.
 */
using Microsoft.Maui.Controls.Xaml;
using Plugin.Maui.Audio;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class CarreTabLoginOverlayView : ContentView
{
	public CarreTabLoginOverlayView()
	{
		// Skipping XAML compilation means this parses the markup at runtime.
		InitializeComponent();
	}

}
