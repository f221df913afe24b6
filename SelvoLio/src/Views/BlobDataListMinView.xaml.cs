/*
 * Takes a view model from the caller and makes it the page's binding context.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BlobDataListMinView : ContentPage
{
	/// <summary>
	/// Because BindingContext already holds a view model here, OnAppearing skips BuildView and goes
	/// straight to wiring the bindings.
	/// </summary>
	public BlobDataListMinView(BlobDataListMinViewModel viewModel)
	{
        InitializeComponent();
        // The cast in OnAppearing assumes BindingContext stays this view model.
        BindingContext = viewModel;
	}
	private bool isFirstTime = true;
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

}
