/*
 * Content view whose constructor only loads the layout declared in its XAML.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ChoiceOverlayView : ContentView
{
	public ChoiceOverlayView()
	{
		// Builds the elements declared in the XAML.
		InitializeComponent();
	}
}
