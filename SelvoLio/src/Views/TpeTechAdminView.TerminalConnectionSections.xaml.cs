/*
 * Builds the terminal connection part of the admin page in code by appending controls to a given
 * layout, with no text or styling set here. Buttons bind to view model commands and radio buttons
 * bind to view model flags, all by member name resolved against the page's BindingContext at
 * runtime.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class TpeTechAdminView : ContentPage
{
	/// <summary>
	/// Controls appear in the order they are added, so each peripheral option is followed by the
	/// buttons that configure it.
	/// </summary>
	private void AddTerminalConnectionSections(Layout layout)
	{
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectParityCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectStopBitsCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectConcertProtocolCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.TestCommand)));

		layout.Add(CreatePeripheralOption(nameof(TpeTechAdminViewModel.IsTcpIpPeripheric)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectIpCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectTcpIpPortCommand)));
		// This reuses the same command path as the earlier button, so both buttons run the same
		// command.
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectConcertProtocolCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.TestCommand)));

		layout.Add(CreatePeripheralOption(nameof(TpeTechAdminViewModel.IsYavinPeripheric)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.TestCommand)));

		layout.Add(CreatePeripheralOption(nameof(TpeTechAdminViewModel.IsBelorderPeripheric)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectBelorderLocalIpCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectBelorderMerchantAccountCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectBelorderPOOIDCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectBelorderIdentifierCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.SelectBelorderPasswordCommand)));
		layout.Add(CreateCommandButton(nameof(TpeTechAdminViewModel.TestCommand)));

		layout.Add(CreatePeripheralOption(nameof(TpeTechAdminViewModel.IsNeptingPeripheric)));
	}

	private static Button CreateCommandButton(string commandPath)
	{
		var button = new Button();
		// The nameof path fails to compile if the member is renamed.
		button.SetBinding(Button.CommandProperty, commandPath);
		return button;
	}

	private static RadioButton CreatePeripheralOption(string isSelectedPath)
	{
		var option = new RadioButton();
		// TwoWay binding lets a user's tap write the checked state back to the view model flag.
		option.SetBinding(RadioButton.IsCheckedProperty, isSelectedPath, BindingMode.TwoWay);
		return option;
	}
}
