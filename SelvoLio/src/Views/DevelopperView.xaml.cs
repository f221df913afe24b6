/*
 * Binds the page to its injected view model and forwards its construction and each appearance to
 * that view model.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DevelopperView : ContentPage
{
    public DevelopperView(DevelopperViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Loaded();
    }

    /// <summary>
    /// Casts BindingContext back, so it must still hold the constructor's view model.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        ((DevelopperViewModel)BindingContext).OnAppearing();
    }
}
