using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
#if WINDOWS
using WinRT;
#endif

namespace SelvoLio.Views;

public partial class PrintersSettingsView : ContentPage
{
    /// <summary>
    /// The view model arrives through the constructor, so the caller supplies and owns its data and
    /// commands.
    /// </summary>
    public PrintersSettingsView(PrintersSettingsViewModel viewModel)
    {
		InitializeComponent();
		// Bindings in the XAML resolve against this view model only after it is assigned here.
		BindingContext = viewModel;
	}

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
