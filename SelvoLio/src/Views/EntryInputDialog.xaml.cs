/*
 * Shows a single text entry for a view model: the constructor gives it the callback, runs Loaded,
 * then binds it. On first appearance it picks the keyboard from KeyboardType and focuses the
 * entry. Pressing return awaits the model's Valid, and leaving the page hides the keyboard.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core.Platform;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Input;

namespace SelvoLio.Views;

public partial class EntryInputDialog : ContentPage
{
    /// <summary>
    /// Stops the keyboard from being reopened when the page appears again.
    /// </summary>
    bool _FirstAppearing = true;
    public EntryInputDialog(EntryInputDialogModel viewModel, Action<bool?, string> callback)
    {
        viewModel.Callback = callback;
        viewModel.Loaded();

        InitializeComponent();
        BindingContext = viewModel;
    }

    private async void HideKeyboard()
    {
        await EntryInput.HideKeyboardAsync();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (_FirstAppearing)
        {
            OpenKeyboard();
            _FirstAppearing = false;
        }
    }

    private async void OpenKeyboard()
    {
        var viewModel = (EntryInputDialogModel)BindingContext;
        switch (viewModel.KeyboardType)
        {
            case ESystemKeyboardType.Numeric:
                EntryInput.Keyboard = Keyboard.Numeric;
                break;

            case ESystemKeyboardType.Mail:
                EntryInput.Keyboard = Keyboard.Email;
                break;

            case ESystemKeyboardType.Phone:
                EntryInput.Keyboard = Keyboard.Telephone;
                break;

            default:
                EntryInput.Keyboard = Keyboard.Text;
                break;
        }
        // Focus can fail while the page is still showing, so this retries every 300 ms until the
        // entry reports focus, each time moving the cursor past any preset text.
        do
        {
            await Task.Delay(300);
            EntryInput.Focus();
            if (EntryInput.Text != null)
            {
                EntryInput.CursorPosition = EntryInput.Text.Length;
            }
        } while (!EntryInput.IsFocused);
    }

    protected override void OnDisappearing()
    {
        // Not awaited, so the page goes on closing while the keyboard hides.
        HideKeyboard();
        base.OnDisappearing();
    }

    private async void EntryInput_Completed(object sender, EventArgs e)
    {
        var viewModel = (EntryInputDialogModel)BindingContext;
        await viewModel.Valid();
    }
}
