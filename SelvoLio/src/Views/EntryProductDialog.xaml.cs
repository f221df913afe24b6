/*
 * Shows a product-entry page bound to its view model, passes the caller's callback to that view
 * model, and has it recount selections whenever a checkbox changes.
 */
using SelvoLio.ViewModels;


namespace SelvoLio.Views;

public partial class EntryProductDialog : ContentPage
{
    public EntryProductDialog(EntryProductDialogModel viewModel,Action<bool?, List<Brimera.Objects.Product>> callback)
    {
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Callback = callback;
        viewModel.Loaded();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    /// <summary>
    /// Casts BindingContext back to the view model set in the constructor.
    /// </summary>
    private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        ((EntryProductDialogModel)BindingContext).RefreshSelectedCount();
    }
}
