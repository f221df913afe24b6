/*
 * Builds the keyboard's last group of keys as views whose commands and visibility bind by name to
 * KeyboardDialogModel members, so the page's binding context must expose those names. Character
 * keys come from CreateCharKey, and the special keys are plain buttons wired to dedicated
 * commands.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;

namespace SelvoLio.Views;

public partial class KeyboardDialog : ContentPage
{
    /// <summary>
    /// The iterator is lazy: views are created only while the caller enumerates, and enumerating
    /// twice builds a fresh set.
    /// </summary>
    private IEnumerable<View> CreateLastKeys()
    {
        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C3));
        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C4));
        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C5));
        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C6));
        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C7));
        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C8));
        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C10));

        var showSymbolButton = new Button();
        showSymbolButton.SetBinding(Button.CommandProperty, nameof(KeyboardDialogModel.ShowSymboleCommand));
        // Exactly one of this button and the next is visible, because they bind IsVisible to
        // IsSymbol and its inverse.
        showSymbolButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(KeyboardDialogModel.IsSymbol), converter: new InvertedBoolConverter()));
        yield return showSymbolButton;

        var hideSymbolButton = new Button();
        hideSymbolButton.SetBinding(Button.CommandProperty, nameof(KeyboardDialogModel.HideSymbolCommand));
        hideSymbolButton.SetBinding(VisualElement.IsVisibleProperty, nameof(KeyboardDialogModel.IsSymbol));
        yield return hideSymbolButton;

        // Space reuses the ordinary character command, passing a single space as its parameter.
        var spaceButton = new Button { CommandParameter = " " };
        spaceButton.SetBinding(Button.CommandProperty, nameof(KeyboardDialogModel.CharCommand));
        yield return spaceButton;

        var newLineButton = new Button();
        newLineButton.SetBinding(Button.CommandProperty, nameof(KeyboardDialogModel.AddNewLineCommand));
        yield return newLineButton;

        yield return CreateCharKey(nameof(KeyboardDialogModel.R3C9));
        yield return CreateCharKey(nameof(KeyboardDialogModel.R4C10));

        var validButton = new Button();
        validButton.SetBinding(Button.CommandProperty, nameof(KeyboardDialogModel.ValidCommand));
        yield return validButton;
    }

}
