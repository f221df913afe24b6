using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BlobDataListMinView : ContentPage
{
	public BlobDataListMinView(BlobDataListMinViewModel viewModel)
	{
        InitializeComponent();
        // The cast in OnAppearing assumes BindingContext stays this view model.
        BindingContext = viewModel;
	}
	private bool isFirstTime = true;
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // OnAppearing fires on every return to this page; the flag limits Loaded to the first
        // appearance so the list isn't reloaded each time.
        if (isFirstTime)
        {
            // Execute on very first load only
            ((BlobDataListMinViewModel)BindingContext).Loaded();
            isFirstTime = false;
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

}
