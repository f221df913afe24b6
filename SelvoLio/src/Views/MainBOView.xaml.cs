/*
 * Page that sets its injected view model as binding context, then forwards load and appearing
 * events to it and hides the keyboard on disappearing and button clicks.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class MainBOView : ContentPage
{
	public MainBOView(MainBOViewModel viewModel)
	{
		InitializeComponent();

		// The view model calls below cast BindingContext, so it must be assigned first.
		BindingContext = viewModel;
		((MainBOViewModel)BindingContext).Loaded();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		((MainBOViewModel)BindingContext).OnAppearing();
	}

	protected override void OnDisappearing()
	{
		HideKeyboard();

		base.OnDisappearing();
	}

	private void HideKeyboard()
	{
	}

	private void Button_Clicked(object? sender, EventArgs e)
	{
		HideKeyboard();
	}

}
