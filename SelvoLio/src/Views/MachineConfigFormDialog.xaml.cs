/*
 * Builds the licence section of the machine configuration dialog in code, as a vertical stack of
 * entries and buttons whose texts and commands are bound by path to the view model. No binding
 * names an explicit source, so each one resolves against whatever binding context the returned
 * view inherits from where it is placed.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;
/// <summary>
/// Boîte de dialogue pour la configuration de la machine
/// </summary>
public partial class MachineConfigFormDialog : ContentPage
{
	private View CreateLicenceLayout()
	{
		var endLicenceEntry = new Entry();
		// nameof only supplies the property name as a path string, and TwoWay lets text typed in
		// the entry flow back into EndLicence.
		endLicenceEntry.SetBinding(Entry.TextProperty, new Binding(nameof(MachineConfigFormDialogModel.EndLicence), BindingMode.TwoWay));

		var inputLicenseButton = new Button();
		inputLicenseButton.SetBinding(Button.CommandProperty, new Binding(nameof(MachineConfigFormDialogModel.InputLicenseCommand)));

		var licenceKeyEntry = new Entry();
		// The dotted path reads LicenceKey from the context's PosMachine object.
		licenceKeyEntry.SetBinding(Entry.TextProperty, new Binding("PosMachine.LicenceKey", BindingMode.TwoWay));

		var endLicenceExtensionEntry = new Entry();
		endLicenceExtensionEntry.SetBinding(Entry.TextProperty, new Binding(nameof(MachineConfigFormDialogModel.EndLicenceExtension), BindingMode.TwoWay));

		var licenceKeyExtensionEntry = new Entry();
		licenceKeyExtensionEntry.SetBinding(Entry.TextProperty, new Binding("PosMachine.LicenceKeyExtension", BindingMode.TwoWay));

		var requestLicenseButton = new Button();
		requestLicenseButton.SetBinding(Button.CommandProperty, new Binding(nameof(MachineConfigFormDialogModel.RequestLicenseCommand)));

		var obtainLicenseButton = new Button();
		obtainLicenseButton.SetBinding(Button.CommandProperty, new Binding(nameof(MachineConfigFormDialogModel.ObtainLicenseCommand)));

		var optionsLayout = new VerticalStackLayout();
		optionsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(MachineConfigFormDialogModel.OptionsVisible), BindingMode.TwoWay));

		var showOptionsButton = new Button();
		showOptionsButton.SetBinding(Button.CommandProperty, new Binding(nameof(MachineConfigFormDialogModel.ShowOptionsCommand)));

		// The path "." binds the block's BindingContext to the source object itself rather than to
		// one of its properties.
		optionsLayout.SetBinding(BindableObject.BindingContextProperty, new Binding(Binding.SelfPath));

		// Children are shown top to bottom in this order, so the options block sits directly under
		// the button bound to ShowOptionsCommand.
		return new VerticalStackLayout
		{
			Children =
			{
				endLicenceEntry,
				inputLicenseButton,
				licenceKeyEntry,
				endLicenceExtensionEntry,
				licenceKeyExtensionEntry,
				requestLicenseButton,
				obtainLicenseButton,
				showOptionsButton,
				optionsLayout
			}
		};
	}
}
