/*
 * Builds the page from its XAML, binds it to the supplied view model, and removes Shell back
 * navigation.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
namespace SelvoLio.Views;

public partial class SecuritySettingsView : ContentPage
{
	public SecuritySettingsView(SecuritySettingsViewModel securitySettingsViewModel)
	{
		InitializeComponent();
		BindingContext = securitySettingsViewModel;
		// Both hides and disables the back button in the Shell navigation bar for this page.
		Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });
	}
}
