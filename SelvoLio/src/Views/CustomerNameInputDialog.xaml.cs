namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core.Platform;
using SelvoLio.Resources.Languages;

public partial class CustomerNameInputDialog : ContentPage
{
    bool _FirstAppearing = true;

    public CustomerNameInputDialog(CustomerNameInputDialogModel viewModel, Action<bool?, string, string> callback)
	{
        // The callback must be set before Loaded and before binding, so the view model has it from
        // the start.
        viewModel.Callback = callback;
        viewModel.Loaded();

        InitializeComponent();
        BindingContext = viewModel;
    }

    private async void HideKeyboard()
    {
        await EntryInput.HideKeyboardAsync(CancellationToken.None);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // OnAppearing can fire again when the page returns to view; the keyboard is opened only
        // the first time.
        if (_FirstAppearing)
        {
            OpenKeyboard();
            _FirstAppearing = false;
        }
     }

    private async void OpenKeyboard()
    {
        // Unknown keyboard types fall back to the text keyboard.
        switch (((CustomerNameInputDialogModel)BindingContext).KeyboardType)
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

        // J'attends 300ms (généralement suffisant) afin que le clavier ait le temps de s'initialiser correctement
        // Sinon il n'est pas actif par défaut mais le focus est quand même bien positionné
        // Il semble en fait que le temps que le clavier s'initialise dépend de l'appareil

        do
        {
            // Waits before each focus attempt so the on-screen keyboard has time to start; the
            // loop repeats until the entry actually holds focus, so a device that never grants
            // focus keeps this retrying.
            await Task.Delay(300);
            EntryInput.Focus();
            // Puts the caret after any prefilled name, e.g. "Anna" gives position 4; a null Text
            // gives 0.
            EntryInput.CursorPosition = EntryInput.Text?.Length ?? 0;
        }
        while (!EntryInput.IsFocused);
    }

    protected override void OnDisappearing()
    {
        HideKeyboard();
        base.OnDisappearing();
    }

    private async void EntryInput_Completed(object sender, EventArgs e)
    {
        await ((CustomerNameInputDialogModel)BindingContext).Valid();
    }
}
