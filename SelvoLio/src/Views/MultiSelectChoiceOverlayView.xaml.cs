/*
 * Code-behind for a MAUI content view whose layout is defined in XAML compiled at build time.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System.Diagnostics.CodeAnalysis;

namespace SelvoLio.Views;
[XamlCompilation (XamlCompilationOptions.Compile)]
public partial class MultiSelectChoiceOverlayView: global::Microsoft.Maui.Controls.ContentView {
	public MultiSelectChoiceOverlayView()
	{
		// Builds the XAML-defined children; named elements stay null until this runs.
		InitializeComponent ();
	}
}
