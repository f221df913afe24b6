/*
 * Creates the first keyboard row's buttons in code, each bound to the view model's character
 * command.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KeyboardOverlayView : ContentView
{
	#region [ Row 1 Keys ]
	private static Button CreateKeyButton(string keyName)
	{
		var button = new Button();
		button.SetBinding(Button.CommandProperty, new Binding(nameof(KeyboardOverlayViewModel.CharCommand)));
		// The key's text doubles as the command parameter; for "R1C4" both bind to the R1C4.Value
		// path on the binding context.
		button.SetBinding(Button.CommandParameterProperty, new Binding($"{keyName}.Value"));
		button.SetBinding(Button.TextProperty, new Binding($"{keyName}.Value"));
		return button;
	}

	private static Button[] CreateRow1Keys()
	{
		// Six buttons, columns R1C4 through R1C9, in that order.
		return new[]
		{
			CreateKeyButton(nameof(KeyboardOverlayViewModel.R1C4)),
			CreateKeyButton(nameof(KeyboardOverlayViewModel.R1C5)),
			CreateKeyButton(nameof(KeyboardOverlayViewModel.R1C6)),
			CreateKeyButton(nameof(KeyboardOverlayViewModel.R1C7)),
			CreateKeyButton(nameof(KeyboardOverlayViewModel.R1C8)),
			CreateKeyButton(nameof(KeyboardOverlayViewModel.R1C9)),
		};
	}
	#endregion
}
