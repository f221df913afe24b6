/*
 * Shows the mix-over dialog message as HTML, refreshing it whenever the binding context changes.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class MixOverElementsDialogView : ContentView
{
    public MixOverElementsDialogView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        UpdateMessageText();
    }

    private void UpdateMessageText()
    {
        if (BindingContext is MixOverElementsDialogViewModel vm)
        {
            // The text type is set to HTML before the text. A null Message or Value gives empty
            // text, and any other binding context type leaves it untouched.
            messageText.TextType = Microsoft.Maui.TextType.Html;
            messageText.Text = vm.Message?.Value ?? string.Empty;
        }
    }
}
