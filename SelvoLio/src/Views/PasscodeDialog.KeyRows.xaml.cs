/*
 * Builds the passcode page's keyboard rows in code, wiring each button by binding paths that
 * resolve against the inherited binding context rather than by direct references. Character keys
 * bind both their text and command parameter to a key's Value and share CharCommand, so a press
 * passes the shown character. Mode keys toggle their visibility on IsUperCase and IsSymbol. Each
 * Add method appends buttons, left to right, to a row the caller supplies.
 */
using SelvoLio.AdjectiveEditors;
using SelvoLio.Dialogs;
using SelvoLio.ViewModels;
using Brimera.DataType.AdjectivesDefinition;
using CommunityToolkit.Maui.Converters;

namespace SelvoLio.Views;

public partial class PasscodeDialog : ContentPage
{
    /// <summary>
    /// For keyPath "R2C3" the path becomes "R2C3.Value". Text and parameter read the same property,
    /// so the character sent always matches the label.
    /// </summary>
    private static Button CreateKeyButton(string keyPath)
    {
        var button = new Button();
        button.SetBinding(Button.TextProperty, $"{keyPath}.{nameof(KeyItem.Value)}");
        button.SetBinding(Button.CommandParameterProperty, $"{keyPath}.{nameof(KeyItem.Value)}");
        button.SetBinding(Button.CommandProperty, nameof(PasscodeDialogModel.CharCommand));
        return button;
    }

    /// <summary>
    /// The second row starts at column 3 and appends eight keys, C3 through C10, in column order.
    /// </summary>
    private void AddSecondRowKeys(Layout row)
    {
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C3)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C4)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C5)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C6)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C7)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C8)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C9)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R2C10)));
    }

    private void AddModeKeys(Layout row)
    {
        var upperCaseButton = new Button();
        upperCaseButton.SetBinding(Button.CommandProperty, nameof(PasscodeDialogModel.ShowUpercaseCommand));
        // The converter inverts the flag, so this key shows only while IsUperCase is false. The
        // lower-case key below uses the raw flag, so exactly one of the two is visible.
        upperCaseButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(PasscodeDialogModel.IsUperCase), converter: new InvertedBoolConverter()));
        row.Children.Add(upperCaseButton);

        var lowerCaseButton = new Button();
        lowerCaseButton.SetBinding(Button.CommandProperty, nameof(PasscodeDialogModel.ShowLowercaseCommand));
        lowerCaseButton.SetBinding(VisualElement.IsVisibleProperty, nameof(PasscodeDialogModel.IsUperCase));
        row.Children.Add(lowerCaseButton);

        var symbolButton = new Button();
        symbolButton.SetBinding(Button.CommandProperty, nameof(PasscodeDialogModel.HideSymbolCommand));
        // The symbol key is visible only while IsSymbol is true.
        symbolButton.SetBinding(VisualElement.IsVisibleProperty, nameof(PasscodeDialogModel.IsSymbol));
        row.Children.Add(symbolButton);

        // Only the command is bound, so CharCommand receives the button's default parameter.
        var charButton = new Button();
        charButton.SetBinding(Button.CommandProperty, nameof(PasscodeDialogModel.CharCommand));
        row.Children.Add(charButton);
    }

    /// <summary>
    /// The third row appends only columns 1 to 3.
    /// </summary>
    private void AddThirdRowKeys(Layout row)
    {
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R3C1)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R3C2)));
        row.Children.Add(CreateKeyButton(nameof(PasscodeDialogModel.R3C3)));
    }
}
