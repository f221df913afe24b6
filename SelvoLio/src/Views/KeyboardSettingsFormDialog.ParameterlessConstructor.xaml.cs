/*
 * Gives this partial page a parameterless constructor that only loads its compiled XAML layout.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class KeyboardSettingsFormDialog : ContentPage
{
	public KeyboardSettingsFormDialog()
	{
	    // Named XAML elements stay null until this call creates them.
	    InitializeComponent();
	}
}
