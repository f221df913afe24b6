/*
 * Binds a fixed list of keypad buttons to the dialog's view model by name, with the button lookup
 * supplied by the caller. Each found button shows its key's Value, passes that Value as its
 * command parameter and invokes the shared CharCommand.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class PasscodeDialog : ContentPage
{
    /// <summary>
    /// Each entry serves both as the name passed to the lookup and as the first segment of the
    /// binding path.
    /// </summary>
    private static readonly string[] CharacterKeys =
    {
        nameof(PasscodeDialogModel.D0),
        nameof(PasscodeDialogModel.R1C1),
        nameof(PasscodeDialogModel.R1C2),
        nameof(PasscodeDialogModel.R1C3),
        nameof(PasscodeDialogModel.R1C4),
        nameof(PasscodeDialogModel.R1C5),
        nameof(PasscodeDialogModel.R1C6),
        nameof(PasscodeDialogModel.R1C7),
        nameof(PasscodeDialogModel.R1C8),
        nameof(PasscodeDialogModel.R1C9),
        nameof(PasscodeDialogModel.R1C10),
        nameof(PasscodeDialogModel.R2C1),
        nameof(PasscodeDialogModel.R2C2),
    };

    private static void BindCharacterKeys(Func<string, Button?> findKey)
    {
        foreach (var key in CharacterKeys)
        {
            // Names the lookup cannot resolve, or that resolve to something other than a Button,
            // are skipped without error.
            if (findKey(key) is Button button)
            {
                BindCharacterKey(button, key);
            }
        }
    }

    private static void BindCharacterKey(Button button, string key)
    {
        // For example "R1C1.Value", resolved against the button's binding context, so the text and
        // the parameter follow the same property.
        var valuePath = $"{key}.{nameof(KeyItem.Value)}";
        button.SetBinding(Button.TextProperty, new Binding(valuePath));
        button.SetBinding(Button.CommandParameterProperty, new Binding(valuePath));
        // All keys share one command, so a press is told apart only by its CommandParameter.
        button.SetBinding(Button.CommandProperty, new Binding(nameof(PasscodeDialogModel.CharCommand)));
    }
}
