/*
 * Partial ContentView whose XAML markup is compiled at build time and loaded by its constructor.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UINumericEntryView : ContentView
{

	public UINumericEntryView()
	{
		// Builds the XAML-defined content; any x:Name fields stay null before this call.
		InitializeComponent();
	}

}
