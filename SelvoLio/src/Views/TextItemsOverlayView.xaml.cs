/*
 * Code-behind for a MAUI ContentView whose layout comes from compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

[XamlCompilation (XamlCompilationOptions.Compile)]
public partial class TextItemsOverlayView : ContentView
{
	public TextItemsOverlayView()
	{
		// Builds the XAML-declared children; named elements stay null until this runs.
		InitializeComponent();
	}
}
