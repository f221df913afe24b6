/*
 * Page that receives its view model through the constructor, binds to it, and starts its loading
 * immediately.
 */
namespace SelvoLio.Views;

using Microsoft.Maui.Controls;

using SelvoLio.ViewModels;

public partial class CashRegisterListView : ContentPage
{
    public CashRegisterListView(CashRegisterListViewModel viewModel)
    {
        InitializeComponent();
        this.BindingContext = viewModel;
        // Runs once per page instance, not on each appearance.
        viewModel.Loaded();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
