/*
 * Creates character key buttons from a fixed list of view-model property paths, binding each one's
 * text and command parameter to that key's Value and its command to CharCommand.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KeyboardDialog : ContentPage
{
	private static readonly string[] CharKeyPaths =
	{
		nameof(KeyboardDialogModel.D0),
		nameof(KeyboardDialogModel.R1C1),
		nameof(KeyboardDialogModel.R1C2),
		nameof(KeyboardDialogModel.R1C3),
		nameof(KeyboardDialogModel.R1C4),
		nameof(KeyboardDialogModel.R1C5),
		nameof(KeyboardDialogModel.R1C6),
		nameof(KeyboardDialogModel.R1C7),
		nameof(KeyboardDialogModel.R1C8),
		nameof(KeyboardDialogModel.R1C9),
		nameof(KeyboardDialogModel.R1C10),
		nameof(KeyboardDialogModel.R2C1),
		nameof(KeyboardDialogModel.R2C2),
	};

	private static IEnumerable<Button> CreateCharKeys()
	{
		foreach (string keyPath in CharKeyPaths)
		{
			// Lazy: every enumeration builds fresh buttons, in array order.
			yield return CreateCharKey(keyPath);
		}
	}

	private static Button CreateCharKey(string keyPath)
	{
		// R1C1 gives R1C1.Value, so a pressed key passes the same text it shows.
		string valuePath = $"{keyPath}.{nameof(KeyItem.Value)}";
		Button key = new Button();
		key.SetBinding(Button.CommandProperty, nameof(KeyboardDialogModel.CharCommand));
		key.SetBinding(Button.TextProperty, valuePath);
		key.SetBinding(Button.CommandParameterProperty, valuePath);
		return key;
	}
}
