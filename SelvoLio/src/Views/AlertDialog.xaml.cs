/*
 * Page that passes the caller's callback to its view model, runs the model's Loaded step, then
 * binds to the model.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ColorChoiceDialog : ContentPage
{
    public ColorChoiceDialog(ColorChoiceDialogModel viewModel, Action<bool?, Color> callback)
    {
        InitializeComponent();

        viewModel.Callback = callback;
        viewModel.Loaded();
        // Binding comes last, so the page first reads the model as Loaded left it.
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

}
