/*
 * Builds the dialog page's XAML-defined controls, then makes the supplied view model their binding
 * source.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class SelectProductDialog : ContentPage
{
	public SelectProductDialog(SelectProductDialogModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}

}
