/*
 * Shows a text input page for a dialog view model. The constructor gives the view model the result
 * callback and loads it before binding. On first appearance the editor gets a keyboard matching
 * the model's type and takes focus, and leaving the page hides the keyboard.
 */
using CommunityToolkit.Maui.Core.Platform;

using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class EditorInputDialog : ContentPage
{
	/// <summary>
	/// Cleared after the first appearance, so returning to the page does not refocus the editor.
	/// </summary>
	private bool _FirstAppearing = true;

	public EditorInputDialog(EditorInputDialogModel viewModel, Action<bool?, string> callback)
	{
		viewModel.Callback = callback;
		viewModel.Loaded();
		
		InitializeComponent();

		BindingContext = viewModel;
	}

	private async void HideKeyboard()
	{
		await EditorInput.HideKeyboardAsync(CancellationToken.None);
	}
	
	protected override void OnAppearing()
	{
		base.OnAppearing();

		if(_FirstAppearing)
		{
            OpenKeyboard();
			_FirstAppearing = false;
        }
    }

    private async void OpenKeyboard()
	{
		var vm = (EditorInputDialogModel)this.BindingContext;
		switch (vm.KeyboardType)
		{
			default:
				EditorInput.Keyboard = Keyboard.Text;
				break;
			case ESystemKeyboardType.Numeric:
				EditorInput.Keyboard = Keyboard.Numeric;
				break;
			case ESystemKeyboardType.Mail:
				EditorInput.Keyboard = Keyboard.Email;
				break;
			case ESystemKeyboardType.Phone:
				EditorInput.Keyboard = Keyboard.Telephone;
				break;
		}

		// Retries focus every 300 ms until the editor holds it, and puts the cursor after any
		// existing text.
		do
		{
			await Task.Delay(300);

			EditorInput.Focus();
            EditorInput.CursorPosition = EditorInput.Text.Length;

		} while (EditorInput.IsFocused == false);
    }
			
	protected override void OnDisappearing()
	{
		HideKeyboard();
        base.OnDisappearing();
    }

}
