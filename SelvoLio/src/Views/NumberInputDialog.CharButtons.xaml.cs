/*
 * Builds the dialog page and creates character buttons whose command and colors come from bindings
 * on the inherited binding context.
 */
using SelvoLio.Services;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui;

namespace SelvoLio.Views;

public partial class NumberInputDialog : ContentPage
{
    private static readonly string[] DigitKeys = { "1", "2", "3", "4", "5", "6", "7", "8", "9" };

    public NumberInputDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The character is passed as CommandParameter, so one shared command handles every key.
    /// </summary>
    private static Button CreateCharButton(string character)
    {
        var button = new Button
        {
            Text = character,
            FontSize = 22,
            CommandParameter = character
        };
        // These paths resolve only after the button joins a tree whose binding context exposes
        // them.
        button.SetBinding(VisualElement.BackgroundColorProperty, "ColorPalette.Secondary");
        button.SetBinding(Button.CommandProperty, nameof(NumberInputDialogModel.CharCommand));
        button.SetBinding(Button.TextColorProperty, "ColorPalette.OnSecondary");
        return button;
    }
}
